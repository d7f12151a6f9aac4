/*
 * Turns this object 0.1 degrees about y every frame, so 60 frames per second gives 6 degrees a
 * second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RotateScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0f, 0.1f, 0f); //Rotate the model slowly
    }
}
