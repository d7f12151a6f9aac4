/*
 * Keeps a screen marker over every alien that is in the camera view and within 200 units of the
 * player body, showing its health and distance. aliens and panels are parallel lists, with
 * panels[i] marking aliens[i], so every add and remove is done to both together. Each frame it
 * first drops destroyed aliens, then scans all alien-tagged objects to add, move or remove
 * markers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//Goes over aliens and creates a marker on their chest
public class Pointer : MonoBehaviour
{
    public List<GameObject> aliens; //Stores all aliens seen
    public List<RectTransform> panels; //Markers
    public RectTransform panelPrefab; // Marker prefab
    public Camera player; //Player's camera
    public Transform playerBody; //Player gameobject
    public RectTransform canvas; //Canvas

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //Drop killed aliens and their markers
        for (int i = aliens.Count - 1; i >= 0; i--)
        {
            // A destroyed alien tests false, and walking backward keeps unvisited indices valid as
            // entries are removed.
            if (!aliens[i])
            {
                Destroy(panels[i].gameObject);
                panels.RemoveAt(i);
                aliens.RemoveAt(i);
            }
        }
        //Find all aliens that are seen
        foreach (GameObject alien in GameObject.FindGameObjectsWithTag("Alien"))
        {
            if (IsInView(player, alien.transform) && Vector3.Distance(alien.transform.position, playerBody.position) < 200f)
            {
                //If they are, store them.
                if (!aliens.Contains(alien))
                {
                    // A newly added alien sits at the end, so the count check below creates its
                    // marker at the matching index.
                    aliens.Add(alien);
                }

                //Array math.
                if (panels.Count < aliens.Count)
                {
                    // Viewport coordinates are scaled to pixels, and the marker is placed 79
                    // pixels left of the alien's screen point.
                    RectTransform panelInstance = Instantiate(panelPrefab, new Vector2((player.WorldToViewportPoint(alien.transform.position).x * Screen.width) - 79f, (player.WorldToViewportPoint(alien.transform.position).y * Screen.height)), Quaternion.identity);
                    panelInstance.transform.Rotate(180f, 180f, 0f);
                    panelInstance.transform.SetParent(canvas);
                    // Health is rounded up and distance rounded down, so 4.95 and 37.8 read 5 and
                    // 37.
                    panelInstance.GetComponentInChildren<Text>().text = "Health: " + Mathf.Ceil(alien.GetComponent<AlienScript>().health).ToString() + "\nDistance: " + Mathf.Floor(Vector3.Distance(alien.transform.position, playerBody.position));
                    panels.Add(panelInstance);
                }
                else if (panels.Count == aliens.Count)
                {
                    panels[aliens.IndexOf(alien)].anchoredPosition = new Vector2((player.WorldToViewportPoint(alien.transform.position).x * Screen.width) - 79f, (player.WorldToViewportPoint(alien.transform.position).y * Screen.height));
                    panels[aliens.IndexOf(alien)].GetComponentInChildren<Text>().text = "Health: " + Mathf.Ceil(alien.GetComponent<AlienScript>().health).ToString() + "\nDistance: " + Mathf.Floor(Vector3.Distance(alien.transform.position, playerBody.position));
                }
                else
                {
                    //Destroy a marker if there are more markers than aliens.
                    Destroy(panels[aliens.IndexOf(alien)].gameObject);
                    panels.Remove(panels[aliens.IndexOf(alien)]);
                }
            }
            else if (aliens.Contains(alien))
            {
                //Drop the marker with the alien out of view
                Destroy(panels[aliens.IndexOf(alien)].gameObject);
                // The panel is removed by index before the alien is removed, since IndexOf needs
                // the alien still in the list.
                panels.RemoveAt(aliens.IndexOf(alien));
                aliens.Remove(alien);
            }
        }
    }
    //Check if x is 0<=x<=1, y is 0<=x<=1, and z>0 - z is the depth gradient.
    private bool IsInView(Camera playerHead, Transform targetPoint)
    {
        Vector3 targetPos;
        // A point behind the camera can still map inside 0 to 1 on x and y, so the z test rejects
        // it; the edges themselves count as out of view.
        targetPos = playerHead.WorldToViewportPoint(targetPoint.position);
        return targetPos.z > 0 && targetPos.x > 0 && targetPos.x < 1 && targetPos.y > 0 && targetPos.y < 1;
    }
}
