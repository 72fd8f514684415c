/*
 * Shows the level objective text sent by LevelHandler and, when OK is pressed, resumes time and
 * brings up the controls. It listens to SetLevelObjectiveText only while enabled, so it must be
 * active when that delayed event fires.
 */
using UnityEngine;
using UnityEngine.UI;
using ConsoliDLL;

public class ObjectiveDialogueHandler : MonoBehaviour
{

    string objectiveText;
    public Text objectiveTextField;
    public GameObject[] commoncontrols;
    public GameObject jetmap, citymap;
    public delegate void ShowGamePlayControls(GameObject dialogueReference);
    public static event ShowGamePlayControls ShowControls;
    void OnEnable()
    {
        LevelHandler.SetLevelObjectiveText += SetObjectiveText;
    }

    void OnDisable()
    {
        LevelHandler.SetLevelObjectiveText -= SetObjectiveText;
    }

    void Start()
    {
        SoundManager.instance.PlayDialogueBoxSound();
    }

    public void SetObjectiveText(string text)
    {
        objectiveText = text;
        objectiveTextField.text = objectiveText;
    }

    public void OkButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        // Time scale is restored before ShowControls is raised with this dialogue as the
        // reference, and then each common control is turned on.
        Time.timeScale = 1;
        if (ShowControls != null)
        {
            ShowControls(this.gameObject);
        }
        for (int i = 0; i < commoncontrols.Length; i++)
        {
            commoncontrols[i].SetActive(true);
        }

    }
}
