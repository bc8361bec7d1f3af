using UnityEngine;
using UnityEngine.UI;

namespace HouseScene
{
    /// <summary>
    /// One digit of the safe combination, shown in its Text component.
    /// </summary>
    public class SafeBoxCode : MonoBehaviour
    {
        public int currentValue;
        public int secretValue;
        public bool correct;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void SetValue(int value)
        {
            currentValue = value;

            // correct is refreshed only through SetValue, so setting the fields directly leaves it
            // stale.
            correct = currentValue == secretValue;

            GetComponent<Text>().text = value.ToString();
        }
    }
}
