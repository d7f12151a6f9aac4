/*
 * On start, spawns 100 copies of prefab at random points within ±499 on x and z, all at height 30,
 * unrotated.
 */
using UnityEngine;

public class AlienMaker : MonoBehaviour
{

    public Transform prefab;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < 100; i++) //Makes the aliens
        {
            Instantiate(prefab, new Vector3(Random.Range(-499f, 499f), 30f, Random.Range(-499f, 499f)), Quaternion.identity);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
