using UnityEngine;

/// <summary>
/// Only holds private fields; no behavior yet.
/// </summary>
public class SpriteRendererCompressed : MonoBehaviour
{
    private Sprite sprite;
    private bool flipX;
    private SortingLayer sortingLayer;
    private int orderInLayer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
