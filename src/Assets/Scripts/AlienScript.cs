/*
 * Drives one alien: each frame it checks for death, then moves toward the player and turns to face
 * them. Grenades and the laser lower health from outside, and a death raises the player's kill
 * count here.
 */
using UnityEngine;

public class AlienScript : MonoBehaviour
{

    public float health = 5f; //How much health the alien should have
    public bool follow = true; //If yes, then the alien attacks the player
    public bool makeCopies = true; //If yes, then the killed alien will respawn
    public Transform player; //The player

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //Death
        if (health <= 0f)
        {
            if (makeCopies)
            {
                // Health is reset before cloning, so the copy made next starts with 5 health
                // instead of the dead value.
                health = 5f;
                Instantiate(this.gameObject, new Vector3(Random.Range(-499f, 499f), 30f, Random.Range(-499f, 499f)), Quaternion.identity);
            }

            //Despawn
            player.GetComponent<PlayerScriptTotal>().kills++;
            // Destroy takes effect after this frame, so the follow code below still runs once.
            Destroy(this.gameObject);
        }

        if (follow) //Follow the player
        {
            //Forward
            transform.position = transform.position + (player.position - transform.position).normalized * 1f * Time.deltaTime;
            //Keep inside the bounds
            if (transform.position.x > 500 || transform.position.x < -500 || transform.position.z > 500 || transform.position.z < -500 || transform.position.y < 0)
            {
                // Outside the ±500 square or below ground, the alien moves to a fresh random spot
                // at height 30.
                transform.position = new Vector3(Random.Range(-499f, 499f), 30f, Random.Range(-499f, 499f));
            }
            //Face the player
            transform.LookAt(player, transform.up);
        }
    }
}
