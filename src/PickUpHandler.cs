/*
 * One-shot pickup trigger. The first collider tagged Player to enter shows finalSpot, hides
 * mapPoint and the renderer on child 1, then raises OnPickingPosition. Later entries do nothing,
 * because once is never reset.
 */
using UnityEngine;
using SWS;
using UnityEngine.SceneManagement;

public class PickUpHandler : MonoBehaviour
{
    public delegate void PickUpPerson();
    public static event PickUpPerson OnPickingPosition;
    public GameObject finalSpot,mapPoint;
    bool once;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            if (!once)
            {
                once = true;
                finalSpot.SetActive(true);
                transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
                mapPoint.SetActive(false);
                if (OnPickingPosition != null)
                {
                    OnPickingPosition();
                }
            }
        }
    }

}
