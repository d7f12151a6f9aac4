/*
 * Toggles the Light on this object each time Backspace is released.
 */
using UnityEngine;

public class HeadLamp : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Backspace)) //Toggle lights
        {
            GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
        }
    }
}
