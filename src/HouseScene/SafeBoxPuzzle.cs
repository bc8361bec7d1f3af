/*
 * Runs the safe-combination minigame. Each SafeBoxCode child gets a random digit, and a Wheel
 * child is turned to dial the digits one code at a time. The Wheel sends each new digit to
 * SetCodeValue. It calls LockCodeValue when the turning direction reverses, or on release at the
 * last code, which moves the highlight to the next code. After the last code, correct digits open
 * the safe and close the puzzle, while any wrong digit resets every code and the wheel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HouseScene
{
    public class SafeBoxPuzzle : MonoBehaviour
    {
        /// <summary>
        /// Digits per wheel. Wheel uses it to turn a rotation angle into a value from 0 to 9.
        /// </summary>
        public static readonly int UNITS_PER_WHEEL = 10;

        public SafeBox safeBox;

        private SafeBoxCode[] codes;

        /// <summary>
        /// Index of the code the wheel is currently setting. LockCodeValue moves it forward and
        /// returns it to 0 after the last code.
        /// </summary>
        private int index;

        /// <summary>
        /// Cleared once the combination is solved, so wheel movement during the opening delay
        /// changes no digits.
        /// </summary>
        private bool interactable = true;

        void Start()
        {
            codes = GetComponentsInChildren<SafeBoxCode>();
            for (int i = 0; i < codes.Length; i++)
            {
                // Random.Range with ints excludes the upper bound, so each secret is 0 to 9.
                codes[i].secretValue = Random.Range(0, UNITS_PER_WHEEL);
                // Re-rolls until this code differs from the previous one, so neighbouring codes
                // are never equal. With ten digits there is always another choice.
                while (i > 0 && codes[i].secretValue == codes[i - 1].secretValue)
                {
                    codes[i].secretValue = Random.Range(0, UNITS_PER_WHEEL);
                }

                // Only the first code starts highlighted. The rest are greyed until they are
                // reached.
                if (i != 0)
                {
                    codes[i].transform.parent.GetComponent<Image>().color = Color.gray;
                }
            }

            if (!safeBox)
            {
                Debug.LogError("No safe box asigned to the puzzle");
            }
            SoundManager.Instance.PreLoad("error");
            SoundManager.Instance.PreLoad("metallic_tick");
            SoundManager.Instance.PreLoad("metallic_click");
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void OnEnable()
        {
            if(Persistence.GameData.neighborhood == Persistence.Neighborhood.TUTORIAL || !Persistence.GameData.safeBoxTipShown)
            {
                Persistence.GameData.safeBoxTipShown = true;
                Hud.Instance.ShowDialog(Local.Instance.Value("safe_box_help"));
            }
        }

        public void SetCodeValue(int value)
        {
            if (interactable)
            {
                // SetValue also recomputes the code's correct flag, and IsSolved later reads that
                // flag.
                codes[index].SetValue(value);

                if (codes[index].correct)
                {
                    SoundManager.Instance.PlayFx("metallic_click");
                    Utils.Vibrate(50);
                }
                else
                {
                    SoundManager.Instance.PlayFx("metallic_tick");
                }
            }    
        }

        public void LockCodeValue()
        {
            codes[index].transform.parent.GetComponent<Image>().color = Color.gray;
            index++;

            // Every code has now been confirmed, so the whole combination is judged at once.
            if (index >= codes.Length)
            {
                if (IsSolved())
                {
                    Debug.Log("Solved");
                    interactable = false;
                    StartCoroutine(OpenAfterDelay(0.5f));
                    
                }
                else
                {
                    Debug.Log("Wrong codes");
                    Utils.Vibrate(200);
                    SoundManager.Instance.PlayFx("error");
                    // SetValue(0) inside Reset recomputes correct, so any code whose secret is 0
                    // counts as correct afterwards.
                    Reset();
                }
                // Wraps the index in both branches, which keeps codes[index] in range for later
                // SetCodeValue calls.
                index = 0;
            }
            else
            {
                codes[index].transform.parent.GetComponent<Image>().color = Color.white;
            }
        }

        public void Reset()
        {
            index = 0;

            foreach (SafeBoxCode code in codes)
            {
                code.SetValue(0);
                code.transform.parent.GetComponent<Image>().color = Color.grey;
            }

            codes[0].transform.parent.GetComponent<Image>().color = Color.white;
            // Also returns the wheel to zero rotation, so its displayed value matches the codes
            // that were just reset to 0.
            GetComponentInChildren<Wheel>().Reset();
        }

        public bool IsSolved()
        {
            foreach (SafeBoxCode code in codes)
            {
                if (!code.correct)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsLastCode()
        {
            // Wheel checks this on mouse release so that letting go confirms the final code
            // without a reversal.
            return index == codes.Length - 1;
        }

        public void Exit()
        {
            Debug.Log("Exit puzzle");
            Hud.Instance.SwitchToHouseHud();
            Persistence.GameData.gameState = Persistence.State.HEIST;
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        public void Open()
        {
            safeBox.Open();
            Exit();
        }

        IEnumerator OpenAfterDelay(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            safeBox.Open();
            Exit();
        }

    }
}
