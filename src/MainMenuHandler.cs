/*
 * Runs the main menu. On start it may open the rate-us dialogue, starts the menu music and shows
 * the panel view. Its buttons open dialogues or switch to level selection. Holding Escape shows an
 * exit ad at most once per second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MonoBehaviour
{
    public GameObject aboutUsDialogue;
    public GameObject settingsDialogue;
    public GameObject levelSelection;
    public GameObject rateUsDialogue;
    public GameObject storeDialogue;
    bool once;
    void Start()
    {
        ShowRateUsDialogue();
        SoundManager.instance.SetMainMenuMusic(true);
        ConsoliGSSUtills.showPanelView(3);
    }

    void Update()
    {
        // GetKey is true on every frame the key is held. once, cleared by EnableExitAd after 1 s,
        // limits showExitAd to one call per second.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (!once)
            {
                once = true;
                ConsoliGSSUtills.showExitAd();
                StartCoroutine("EnableExitAd");
            }
        }
    }

    IEnumerator EnableExitAd()
    {
        yield return new WaitForSeconds(1.0f);
        once = false;
    }

    public void AboutUsClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        aboutUsDialogue.SetActive(true);
        ConsoliGSSUtills.hidePanelView();
    }

    public void StoreClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        storeDialogue.SetActive(true);
    }

    public void SettingsClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        settingsDialogue.SetActive(true);
        ConsoliGSSUtills.hidePanelView();
    }

    public void PlayButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        SoundManager.instance.SetMainMenuMusic(false);
        SoundManager.instance.SetSelectionScreenMusic(true);
        levelSelection.SetActive(true);
        // The menu hides itself after level selection is turned on. The panel view is hidden here
        // and for the about and settings dialogues, but not for the store.
        this.gameObject.SetActive(false);

        ConsoliGSSUtills.hidePanelView();
    }

    void ShowRateUsDialogue()
    {

        // RateIt starts at 1 and grows on every menu start, so the dialogue shows on the 3rd, 6th,
        // 9th start and so on, until RateUs is set to a non-zero value.
        if (PlayerPrefs.GetInt("RateUs", 0) == 0 && PlayerPrefs.GetInt("RateIt", 1) % 3 == 0)
        {
            rateUsDialogue.SetActive(true);
        }
        // The counter goes up on every start, even after RateUs is set.
        PlayerPrefs.SetInt("RateIt", PlayerPrefs.GetInt("RateIt", 1) + 1);

    }
}
