/*
 * Plays a hit cutscene. The person waits walkingDelay, walks for hitDelay, then stops, cries out
 * and stumbles while the wheel animations halt. After 6 s the camera and objects switch to the
 * injured person and pickup spot, ShowLevelObjective is raised and traffic returns. For example,
 * with delays of 1 and 3, the hit comes at 4 s and the objective at 10 s.
 */
using UnityEngine;
using System.Collections;
using SWS;

public class PersonHitHandler : MonoBehaviour
{

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    public GameObject walkingPerson;
    public GameObject pickingSpot, cutSceneCam;
    public Animation[] wheelAnims;
    public float hitDelay, walkingDelay;
    Animator walk;
    splineMove walkingPersonMovement;

    public GameObject realInjuredPerson;
    public GameObject trafficCar;
    /// <summary>
    /// Awake runs before Start, so the traffic car is hidden before the cutscene begins.
    /// </summary>
    void Awake()
    {
        trafficCar.SetActive(false);
    }
    void Start()
    {
        walkingPersonMovement = walkingPerson.GetComponent<splineMove>();
        walk = walkingPerson.GetComponent<Animator>();
        StartCoroutine(PersonHit());
    }

    IEnumerator PersonHit()
    {
        SoundManager.instance.SetCutScene4(true);
        yield return new WaitForSeconds(walkingDelay);
        walkingPersonMovement.StartMove();
        yield return new WaitForSeconds(hitDelay);
        walkingPersonMovement.Stop();
        SoundManager.instance.PlayOuchSound();
        walk.SetBool("Stumble", true);
        for (int i = 0; i < wheelAnims.Length; i++)
        {
            wheelAnims[i].Stop();
        }
        yield return new WaitForSeconds(6f);
        cutSceneCam.SetActive(false);
        pickingSpot.SetActive(true);
        realInjuredPerson.SetActive(true);
        walkingPerson.SetActive(false);
        SoundManager.instance.SetCutScene4(false);
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }

        trafficCar.SetActive(true);
    }




}
