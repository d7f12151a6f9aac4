/*
 * Shows the parent alien's health on this TextMesh every frame, rounded up, so 4.95 after one
 * laser tick still reads 5.
 */
using UnityEngine;

public class HealthText : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<TextMesh>().text = Mathf.Ceil(transform.parent.gameObject.GetComponent<AlienScript>().health).ToString(); //Display the health of the alien
    }
}
