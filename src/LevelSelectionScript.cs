/*
 * Runs the level-select screen. Cards show as locked or unlocked based on the saved LevelsUnlocked
 * count. Picking an unlocked card or finishing a rewarded video writes GameConstants.currentLevel
 * and isWatchVideoLevel, then swaps this object for robotSelection. Buying the unlock-all product
 * raises the saved count and redraws the cards.
 */
using System;
using UnityEngine;
using ConsoliDLL;

public class LevelSelectionScript : MonoBehaviour, IGSSInAppPurchases
{
     
    public Transform levelCards;
    int levelNo;
    public GameObject levelSelectionCam;
    public GameObject realLoading;
    public GameObject simpleLevels;
    public GameObject robotSelection;
    public GameObject unlockAllButton;


    /// <summary>
    /// Product ID that is passed to the store and compared in PurchaseSuccessful; both places must
    /// use this same string.
    /// </summary>
    private String unlockAllLevels = "com.ixvorio.robot.transform.robot.airhero.unlock_all_levels";


    void OnEnable()
    {
        // Hands this instance to the ads singleton each time the screen is enabled.
        ConsoliAds.Instance.levelSelectionScript = this;   
    }

    void Awake()
    {
        unlockLevels();
    }

    void unlockLevels()
    {
        // A card is open when its index is at most LevelsUnlocked. For example, with a stored 2,
        // cards 0 to 2 hide their first two children and card 3 onward shows them. With nothing
        // saved, only card 0 is open.
        for (int i = 0; i < levelCards.childCount; i++)
        {
            if (i <= PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0))
            {
                levelCards.GetChild(i).GetChild(0).gameObject.SetActive(false);
                levelCards.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                levelCards.GetChild(i).GetChild(0).gameObject.SetActive(true);
                levelCards.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
        }

    }

    public void backButtonPressed()
    {

        SoundManager.instance.PlayButtonClickSound();
        Application.LoadLevel("GamePlay");

    }

    /// <summary>
    /// The level is stored here because startWatchVideoLevel takes no argument and reads levelNo
    /// later.
    /// </summary>
    public void watchVideoToPlay(int value)
    {
        SoundManager.instance.PlayButtonClickSound();
        this.levelNo = value;
        ConsoliGSSUtills.showRewardedVideo();
    }

    public void startWatchVideoLevel()
    {
        GameConstants.isWatchVideoLevel = true;
        GameConstants.currentLevel = this.levelNo;
        robotSelection.SetActive(true);
        gameObject.SetActive(false);
    }

    public void unloackAllButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        String sUniqueProductID = unlockAllLevels; 
        Debug.Log("Going to Purchase " + sUniqueProductID);
        GSSInAppPurchases.PurchaseItem(sUniqueProductID, this);
    }
    public void PurchaseSuccessful(string id)
    {
        if (id.Equals(unlockAllLevels))
        {
            {
                // Setting the count to TotalLevels makes every card index up to TotalLevels pass
                // the check in unlockLevels.
                PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels);
                unlockAllButton.SetActive(false);
                unlockLevels();
                ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName +" => Store => Unlock All Levels Purchased"); //store screen
                Debug.Log("Unlock All Levels Purchased");

            }
        }
    }

    public void PurchaseFailed(string id)
    {
 
    }//implemented interface method

    public void LockClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
    }

    public void LevelCardClicked(int levelNumber)
    {
        levelNo = levelNumber;   

        SoundManager.instance.PlayButtonClickSound();

        // Numbers above TotalLevels skip the lock check. For example, with 3 unlocked, level 3
        // opens, while level 4 only plays the click sound.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) >= levelNo || levelNumber>(GameConstants.TotalLevels))
        {
            GameConstants.isWatchVideoLevel = false;
            GameConstants.currentLevel = levelNo;
            robotSelection.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    public void ContractsButtonUp()
    {
        SoundManager.instance.PlayButtonClickSound();
        ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Contracts button pressed."); //screen
        simpleLevels.SetActive(false);
    }

    public void ContractsButtonDown()
    {

    }

    public void BackToSimpleLevelsPressed()
    {
        SoundManager.instance.PlayButtonClickSound();
        simpleLevels.SetActive(true);
    }
}
