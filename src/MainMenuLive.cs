/*
 * Plays the menu backdrop: after 5 s the robot is swapped for the converter, and 3 s later the
 * converter and robot camera give way to the jet and its camera.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuLive : MonoBehaviour {
    public GameObject robot;
    public GameObject converter;
    public GameObject jet;
    public GameObject robocam;
    public GameObject jetcam;
    void Start () {
        StartCoroutine(SceneStart());
	}

    IEnumerator SceneStart() {
        yield return new WaitForSeconds(5f);
        robot.SetActive(false);
        converter.SetActive(true);
        yield return new WaitForSeconds(3f);
        converter.SetActive(false);
        robocam.SetActive(false);
        jet.SetActive(true);
        jetcam.SetActive(true);
    }
}
