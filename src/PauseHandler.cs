/*
 * Handles the pause panel buttons. Resume restores time, shows jetmap, hides the panel and raises
 * ShowGameControls with it. Home and Restart both raise OnRestartPressed. Restart first sets
 * GameConstants.PlayLevel, which is the only thing in this code that tells the two apart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseHandler : MonoBehaviour
{

    public delegate void RestartButtonPressed();
    public static event RestartButtonPressed OnRestartPressed;
    public delegate void ShowControls(GameObject dialogueReference);
    public static event ShowControls ShowGameControls;
    public GameObject jetmap;
    public void ResumeClicked()
    {
        // Time scale is reset to 1 in every handler before anything else runs.
        Time.timeScale = 1;
         jetmap.SetActive(true);
        SoundManager.instance.PlayButtonClickSound();
       
        this.gameObject.SetActive(false);
        if (ShowGameControls != null)
        {
            ShowGameControls(this.gameObject);
        }
    }

    public void HomeClicked()
    {
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();

        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }

    }

    public void RestartClicked()
    {
        GameConstants.PlayLevel = true;
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();

      

        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }

    }




}
