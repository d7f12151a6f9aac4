/*
 * Explodes a thrown bomb on its first contact with an alien or untagged object. It plays the
 * shared explosion effect at its position and takes 5 health from each alien-tagged collider
 * within radius; PlayerScriptTotal sets player and effect when it creates the bomb.
 */
using UnityEngine;

public class GrenadeScript : MonoBehaviour
{
    public ParticleSystem effect; //Explosion effect
    public Transform player; //The player
    public float radius = 25f; //The radius of the explsion
    public Collider[] hitColliders; //Explosion shape

    // Use this for initialization
    void Start()
    {

    }

    void OnCollisionEnter(Collision collision) //Check if there's a collision
    {
        // Contacts with any other tag are ignored and the grenade stays alive.
        if (collision.gameObject.tag == "Alien" || collision.gameObject.tag == "Untagged") //Check if it's an alien or untagged
        {
            effect.transform.position = transform.position; //Move the explosion to the grenade
            effect.Play(); //Do the explosion
            effect.Play();
            //Collision check
            hitColliders = Physics.OverlapSphere(transform.position, radius);
            for (int i = 0; i < hitColliders.Length; i++)
            {
                // An alien with several colliders in range loses 5 for each, and one hit takes
                // default health 5 to zero.
                if (hitColliders[i].gameObject.tag == "Alien")
                {
                    //Do damage to any alien in the vicinity
                    hitColliders[i].gameObject.GetComponent<AlienScript>().health -= 5f;
                }
            }
            //Destroy the grenade
            Destroy(this.gameObject);

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
