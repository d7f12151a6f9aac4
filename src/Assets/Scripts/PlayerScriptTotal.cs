/*
 * Runs the player each frame: keyboard movement and turning through the Rigidbody, a repel blast,
 * a parachute, a battery-powered hover-stop, throwable bombs, and toolbox pickup and spaceship
 * repair that end the level. The parachute and hover-stop both write rb.drag, so the last one to
 * write it wins. Gauges are sized straight from the raw values, so a value of 290 fills 290 units
 * of width. Alien contact costs health and can freeze the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerScriptTotal : MonoBehaviour
{

    public Rigidbody rb; //Player Physics
    public float thrust = 10f; //How fast the player can move on the X,Y,&Z
    public float turnSpeed = 45f; //How fast the player can turn towards a certain axis
    public float radius = 5f; //Radius of repel ball
    /// <summary>
    /// Per-frame force, set to thrust or to double thrust while Left Shift is held.
    /// </summary>
    private float useThrust; //Thrust used
    public Collider[] hitColliders; //Shape for repel ball
    public ParticleSystem effect; //Particleeffect for repel ball
    /// <summary>
    /// Cycles Ready, Deployed, Cut, then back to Ready on each P release.
    /// </summary>
    public string state = "Ready"; //Parachute state
    public GameObject player; //The player gameobject
    public Text killCounter; //Kill counter
    /// <summary>
    /// Raised by AlienScript when an alien dies and shown every frame.
    /// </summary>
    public int kills; //How many kills the player has
    public Text parchuteState; //Parachute state
    /// <summary>
    /// Drained while hover-stop is on and recharged each frame up to about 290; its value is also
    /// the gauge width.
    /// </summary>
    public float battery = 290f; //How much battery the player has for stop
    public bool stopped; //If player is stopped or not
    public Text stopState; //Stop state - on or off
    public float chargeSpeed = 1f; //How quickly the battery recharges
    public float drainSpeed = 1.5f; //How quickly the battery discharges
    public RectTransform hoverGauge; //Hoverstop gauge
    public int playerHealth = 290; //Player Health
    public RectTransform healthGauge; //Player Health gauge
    public GameObject gameOver; //You died
    public string bombState = "Pocket"; //Pocket or Armed
    /// <summary>
    /// Counts ten per bomb, so 490 is 49 bombs; the text divides by ten.
    /// </summary>
    public int demiseOBombsLeft = 490; //How many Demise-O-Bombs are left
    public GameObject demiseOBomb; //Demise-O-Bomb prefab
    /// <summary>
    /// The bomb held in front of the player between the arming and throwing presses of G.
    /// </summary>
    public Transform armedBomb; //The Demise-O-Bomb the player has
    public ParticleSystem explosion; //The Demise-O-Bomb explosion
    public RectTransform demiseOBombGauge; //The Demise-O-Bomb gauge
    public Text demiseOBombText; //How many Demise-O-Bombs left
    public Transform toolBox; //Toolbox
    public Transform saucer; //Spaceship
    public Text instructions; //Instructions
    public bool hasToolbox; //If the player has a toolbox or not

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Time scale is global and a game over sets it to 0, so it is restored whenever this scene
        // starts.
        Time.timeScale = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        {
            if (Input.GetKey(KeyCode.LeftShift)) //If you are pressing shift, you go twice as fast.
            {
                useThrust = thrust * 2;
            }
            else
            {
                useThrust = thrust;
            }
            if (Input.GetKey(KeyCode.W)) //Move forward
            {
                rb.AddForce(transform.forward * useThrust);
            }
            if (Input.GetKey(KeyCode.S)) //Move backward
            {
                rb.AddForce(-transform.forward * useThrust);
            }
            if (Input.GetKey(KeyCode.A)) //Move left
            {
                rb.AddForce(-transform.right * useThrust);
            }
            if (Input.GetKey(KeyCode.D)) //Move right
            {
                rb.AddForce(transform.right * useThrust);
            }
            if (Input.GetKey(KeyCode.Space)) //Move up
            {
                // Climbing moves the transform directly rather than adding force, at thrust units
                // per second; Shift does not affect it, and it still works during hover-stop.
                transform.position = new Vector3(transform.position.x, transform.position.y + (thrust * Time.deltaTime), transform.position.z);
            }
            if (Input.GetKey(KeyCode.LeftArrow)) //Turn left
            {
                // Turns are in degrees per second, and Scope lowers turnSpeed to 10 while zoomed.
                transform.Rotate(0f, (Time.deltaTime * -turnSpeed), 0f);
            }
            if (Input.GetKey(KeyCode.RightArrow)) //Turn right
            {
                transform.Rotate(0f, (Time.deltaTime * turnSpeed), 0f);
            }
            if (Input.GetKey(KeyCode.UpArrow)) //Turn up
            {
                transform.Rotate((Time.deltaTime * -turnSpeed), 0f, 0f);
            }
            if (Input.GetKey(KeyCode.DownArrow)) //Turn down
            {
                transform.Rotate((Time.deltaTime * turnSpeed), 0f, 0f);
            }
            if (Input.GetKey(KeyCode.F)) //Reset rotation
            {
                transform.rotation = Quaternion.identity;
            }
            if (Input.GetKeyUp(KeyCode.U)) //Explode repel ball
            {
                effect.Play(); //Particle Effect
                //Collider Check
                hitColliders = Physics.OverlapSphere(transform.position, radius);
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    if (hitColliders[i].gameObject.tag == "Alien")
                    {
                        //Push any alien within the radius of exposion away
                        hitColliders[i].gameObject.GetComponent<Rigidbody>().AddForce(-hitColliders[i].gameObject.transform.forward * 500f);
                    }
                }
            }
            killCounter.text = "<b>Kills: " + kills + "</b>"; //Kill counter
            if (Input.GetKeyUp(KeyCode.P)) //Parachute states
            {
                if (state == "Ready")
                {
                    //If ready, deploy
                    state = "Deployed";
                    // Deployment sets drag to 3, but toggling hover-stop off later resets drag to
                    // 0 even while the parachute is out.
                    rb.drag = 3.0f;
                }
                else if (state == "Deployed")
                {
                    //If deployed, cut
                    state = "Cut";
                    rb.drag = 0f;
                }
                else if (state == "Cut")
                {
                    //If cut, reset
                    state = "Ready";
                    rb.drag = 0f;
                }
                parchuteState.text = "<b>Parachute: " + state + "</b>";
            }
            if (Input.GetKeyUp(KeyCode.O)) //Toggle hoverstop
            {
                // Turning it on with an empty battery flips stopped straight back to false and
                // leaves the label unchanged.
                stopped = !stopped;
                if (stopped)
                {
                    if (battery > 0f) //If you have battery, turn it on.
                    {
                        // Infinite drag holds the body in place against forces.
                        rb.drag = float.PositiveInfinity;
                        stopState.text = "<b>Hover-Stop: On</b>";
                    }
                    else if (battery <= 0f) //If not turn it off.
                    {
                        stopped = false;
                    }
                }
                else
                {
                    rb.drag = 0f;
                    stopState.text = "<b>Hover-Stop: Off</b>";
                }
            }
            // Per frame the drain of 1.5 and the recharge of 1 both apply, so while stopped the
            // battery falls 0.5 a frame: from 290 it empties in about 580 frames.
            if (stopped && battery >= 0f)
            {
                battery -= drainSpeed; //If hoverstop is activated, the battery will drain
            }
            // Recharge adds 1 while at or below 289, so the battery tops out near 290.
            if (battery <= 289f)
            {
                battery += chargeSpeed; //Recharge battery over time
            }
            // Reaching zero forces hover-stop off, whatever the key state.
            if (battery <= 0f)
            {
                //If you have no battery, hoverstop shuts off.
                stopped = false;
                rb.drag = 0f;
                stopState.text = "<b>Hover-Stop: Off</b>";
            }
            hoverGauge.sizeDelta = new Vector2(battery, 65f); //Updates battery gauge
            hoverGauge.anchoredPosition = new Vector2((battery / 2) + 5, -37.5f);
            if (Input.GetKeyUp(KeyCode.G) && demiseOBombsLeft > 0) //If you press G and have bomb left
            {
                // Arming creates a bomb, gives its GrenadeScript this player and the shared
                // explosion effect, and parents it one unit in front.
                if (bombState == "Pocket")
                {
                    //If it's not out, then bring it out
                    bombState = "Armed";
                    armedBomb = Instantiate(demiseOBomb, Vector3.zero, Quaternion.identity).transform;
                    armedBomb.GetComponent<GrenadeScript>().player = transform;
                    armedBomb.GetComponent<GrenadeScript>().effect = explosion;
                    armedBomb.parent = this.gameObject.transform;
                    armedBomb.localPosition = new Vector3(0f, 0f, 1f);
                    armedBomb.localRotation = Quaternion.identity;
                }
                else if (bombState == "Armed")
                {
                    //If it is out, throw it
                    armedBomb.parent = null;
                    // The bomb's mesh collider is turned on only here, at release.
                    armedBomb.GetComponent<MeshCollider>().enabled = true;
                    armedBomb.GetComponent<Rigidbody>().AddForce(transform.forward * 100f);
                    bombState = "Pocket";
                    // One throw costs 10, so 490 becomes 480 and the text reads 48; the gauge and
                    // text update only on a throw.
                    demiseOBombsLeft = demiseOBombsLeft - 10;
                    demiseOBombGauge.sizeDelta = new Vector2(demiseOBombsLeft, 65f);
                    demiseOBombGauge.anchoredPosition = new Vector2((demiseOBombsLeft / 2) + 5, -37.5f);
                    demiseOBombText.text = "<b>Demise-O-Bombs Left: " + (demiseOBombsLeft / 10) + "</b>"; //Updates bomb text
                }
            }
            // Prompts are written only into an empty line, so a timed alert is not overwritten
            // until it clears.
            if (Vector3.Distance(transform.position, toolBox.position) <= 2f && !hasToolbox && instructions.text == "") //If you are near the toolbox, and don't have it yet, show instructions.
            {
                instructions.text = "<b>Press Tab to pick up toolbox</b>";
            }
            else if (Vector3.Distance(transform.position, saucer.position) <= 5f && instructions.text == "") //If you are near the spaceship, show instructions
            {
                instructions.text = "<b>Press Tab to repair spaceship</b>";
            }
            else if (((Vector3.Distance(transform.position, toolBox.position) >= 2f && Vector3.Distance(transform.position, saucer.position) >= 5f) && (instructions.text == "<b>Press Tab to pick up toolbox</b>" || instructions.text == "<b>Press Tab to repair spaceship</b>")) || (Vector3.Distance(transform.position, toolBox.position) <= 2f && hasToolbox && instructions.text == "<b>Press Tab to pick up toolbox</b>")) //If you go away from spaceship or picked up the toolbox, clear call
            {
                // Clears the prompt after walking away from both spots, or once the toolbox is
                // picked up while still near it.
                clear();
            }
            if (Input.GetKeyUp(KeyCode.Tab))
            {
                if (Vector3.Distance(transform.position, toolBox.position) <= 2f && !hasToolbox) //If near the toobox and don't have it, put it on your back
                {
                    // Parenting makes the toolbox travel with the player.
                    toolBox.parent = transform;
                    hasToolbox = true;
                }
                else if (Vector3.Distance(transform.position, saucer.position) <= 5f) //If near spacehsip
                {
                    if (hasToolbox) //If you have the toolbox, go next.
                    {
                        instructions.text = "<b>Next Scene Now</b>";
                        // A repair with the toolbox loads the scene named "Main Menu".
                        SceneManager.LoadScene("Main Menu");
                    }

                    else //If not, alert you.
                    {
                        instructions.text = "<b>You do not have a toolbox</b>";
                        // Invoke finds clear by its name string, so renaming that method breaks
                        // these timed clears; the 2 seconds run on scaled time.
                        Invoke("clear", 2f);
                    }


                }
                else //If you are not near either, alert you that there is nothing to pick up and repair.
                {
                    instructions.text = "<b>Nothing to pick up/repair</b>";
                    Invoke("clear", 2f);

                }
            }
        }
    }
    void OnCollisionEnter(Collision collision) //Check collision
    {
        if (collision.gameObject.tag == "Alien") //Check if it's an alien
        {
            // Each alien contact costs 10, so the default 290 survives 28 hits and the 29th ends
            // the game.
            playerHealth = playerHealth - 10; //Subtract Health
            healthGauge.sizeDelta = new Vector2(playerHealth, 65f); //Update visual gauge
            healthGauge.anchoredPosition = new Vector2((playerHealth / 2) + 5, -37.5f);
            if (playerHealth <= 0) //If you have no health, game over.
            {
                gameOver.SetActive(true);
                // Freezing time halts physics and movement; this Start or SwitchScene on the main
                // menu restores it.
                Time.timeScale = 0f;
            }
        }
    }

    /// <summary>
    /// Empties the instruction line; called directly and by the timed Invoke.
    /// </summary>
    void clear() //Clear instructions
    {
        instructions.text = "";
    }
}
