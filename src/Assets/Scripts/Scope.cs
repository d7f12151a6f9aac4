/*
 * Toggles a zoom scope on T. Zooming in plays the ScopeOut animation forward and applies the
 * zoomed settings only once it stops, while zooming out restores normal settings at once and plays
 * the clip backward. The zoom narrows the main camera to 10, lengthens the laser to 200 and cuts
 * the player's turn speed to 10.
 */
using UnityEngine;

public class Scope : MonoBehaviour
{

    Animation ScopeAnimation; //Scopeanimation
    public bool ScopeOut; //If the scope is out or not
    public Camera player; //Player camera
    public Transform laser; //Laser position
    public LaserBeam laserBeam; //Laser beam script
    public PlayerScriptTotal rotation; //Player rotation script
    public GameObject Panel; //Scope panel
    public GameObject Panel2; //Part 2 of panel

    // Use this for initialization
    void Start()
    {
        ScopeAnimation = GetComponent<Animation>(); //Inti the animation
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T)) //Scope On and off
        {
            if (ScopeOut)
            {
                //Scope off
                Camera.main.fieldOfView = 60;
                transform.localPosition = new Vector3(0.0f, -0.2f, 0.3f);
                laser.transform.localPosition = new Vector3(-0.33f, -0.21f, 1f);
                laserBeam.maxLength = 50;
                rotation.turnSpeed = 45;
                Panel.SetActive(false);
                Panel2.SetActive(false);
                // Speed -1 with time set to the clip length plays the same clip in reverse from
                // its end.
                ScopeAnimation["ScopeOut"].speed = -1;
                ScopeAnimation["ScopeOut"].time = ScopeAnimation["ScopeOut"].length;
                ScopeAnimation.Play("ScopeOut");
                ScopeOut = false;
            }
            else
            {
                //Scope on
                ScopeAnimation["ScopeOut"].speed = 1;
                ScopeAnimation["ScopeOut"].time = 0;
                ScopeAnimation.Play("ScopeOut");
                ScopeOut = true;
            }
        }
        //If the animation for out finishes, set up the position for the scope.
        if (!ScopeAnimation.IsPlaying("ScopeOut") && ScopeOut)
        {
            // These settings are rewritten every frame while zoomed, so changing them elsewhere
            // has no lasting effect until zoom-out.
            Camera.main.fieldOfView = 10;
            transform.localPosition = new Vector3(0.339f, -0.2f, -1f);
            laser.transform.localPosition = Vector3.zero;
            laserBeam.maxLength = 200;
            rotation.turnSpeed = 10;
            Panel.SetActive(true);
            Panel2.SetActive(true);
        }
    }
}
