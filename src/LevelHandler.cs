/*
 * Sets up the level whose number is in GameConstants.currentLevel. On enable it takes the child of
 * this object at that index as the LevelModel, copies its settings and sends them to listeners
 * through static events. Three delayed paths start from OnEnable. AddDelay sends the level type
 * and then the pickup point or enemy count after 2 s. SetObjectiveText is invoked after 1, 15 or
 * 23 s. StartGamePlay leads to SetGame, which shows weapons, activates the level, plays timed
 * child toggles on some levels and finally sends the start position. A listener that subscribes
 * after an event has fired does not get it.
 */
using System.Collections;
using UnityEngine;

public class LevelHandler : MonoBehaviour
{
    public LevelModel levelModel;
    public LevelModel robotBattleLevelModel;
    int currentLevel;
    bool isShootingLevel;
    bool isRescueLevel;
    bool isDualLevel;
    string objectiveText;
    Transform startPosition;
    Transform pickUpPosition;
    /// <summary>
    /// AddDelay sends these codes: 1 for shooting, 2 for rescue and 3 for dual. A model with
    /// several flags set sends several codes, in that order.
    /// </summary>
    public delegate void LevelType(int type);
    public static event LevelType SetLevelType;

    public delegate void LevelObjectiveText(string text);
    public static event LevelObjectiveText SetLevelObjectiveText;

    public delegate void RobotWeapons();
    public static event RobotWeapons ShowWeaponary;

    public delegate void StartPosition(Transform startPoint);
    public static event StartPosition SetStartPosition;

    public delegate void PickingUpPosition(Transform pickPoint);
    public static event PickingUpPosition SetPickUpPosition;

    public delegate void EnemiesToKill(int enemyToKill);
    public static event EnemiesToKill SetEnemiesToKill;


    public GameObject jetMap;
    int criminalsToKill;
    void OnEnable()
    {
        currentLevel = GameConstants.currentLevel;
        Debug.Log("currentLevel "+ currentLevel);
        // Numbers above TotalLevels log the robot-war screen and skip SetPickingPosition in
        // AddDelay.
        if (GameConstants.currentLevel <= GameConstants.TotalLevels)
        { //level screen
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName+ "Level "+ currentLevel +" Started.");
        }
        else
        {
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Robots War Level Started. ");
        }

        // The child index equals the level number, so children must be ordered by level.
        levelModel = transform.GetChild(currentLevel).GetComponent<LevelModel>();
        startPosition = levelModel.startPosition;
        isShootingLevel = levelModel.isShootingLevel;
        isRescueLevel = levelModel.isRescueLevel;
        isDualLevel = levelModel.isDualLevel;
        objectiveText = levelModel.objectiveText;
        StartCoroutine(AddDelay());
        // These delays match SetGame. Level 0 waits 2 + 21 = 23 s before swapping child 1 for
        // child 2, and levels 3, 4, 5, 10, 11 and 12 wait 2 + 13 = 15 s, so the objective shows as
        // that sequence ends. Invoke finds the method by its name string, so renaming
        // SetObjectiveText breaks this without a compile error.
        if (GameConstants.currentLevel == 0)
            Invoke("SetObjectiveText", 23f);
        else if (currentLevel == 3 || currentLevel == 4 || currentLevel == 5 || currentLevel == 10 || currentLevel == 11 || currentLevel == 12)
            Invoke("SetObjectiveText", 15f);
        else
        Invoke("SetObjectiveText", 1f);


        

        StartCoroutine(StartGamePlay());
    }
    /// <summary>
    /// Even a zero-second wait resumes on a later frame, so SetGame runs after OnEnable returns.
    /// </summary>
    IEnumerator StartGamePlay()
    {
        yield return new WaitForSeconds(0f);
        StartCoroutine(SetGame());
    }

    IEnumerator AddDelay()
    {
        yield return new WaitForSeconds(2f);
        if (SetLevelType != null)
        {
            if (isShootingLevel)
            {
                SetLevelType(1);
            }

            if (isRescueLevel)
            {
                SetLevelType(2);
            }

            if (isDualLevel)
            {
                SetLevelType(3);
            }
        }
        if (GameConstants.currentLevel <=GameConstants.TotalLevels)
        SetPickingPosition();

    }

    /// <summary>
    /// Rescue levels send only the pickup point. Dual levels send the pickup point and then the
    /// criminal count, and shooting levels send only the count. A model flagged both rescue and
    /// dual takes the rescue branch.
    /// </summary>
    void SetPickingPosition()
    {
        if (isRescueLevel)
        {
            pickUpPosition = levelModel.pickingPosition;
            if (SetPickUpPosition != null)
            {
                SetPickUpPosition(pickUpPosition);
            }
        }
        else
        {
            if (isShootingLevel || isDualLevel)
            {
                criminalsToKill = levelModel.criminalCount;
                if (isDualLevel)
                {
                    pickUpPosition = levelModel.pickingPosition;
                    if (SetPickUpPosition != null)
                    {
                        SetPickUpPosition(pickUpPosition);
                    }
                }

                if (SetEnemiesToKill != null)
                {
                    SetEnemiesToKill(criminalsToKill);
                }

            }

        }
    }

    IEnumerator SetGame()
    {
        yield return new WaitForSeconds(0f);
        // Weapons are shown before the level object is activated.
        if (isShootingLevel || isDualLevel)
        {
            if (ShowWeaponary != null)
            {
                ShowWeaponary();
            }
        }

        levelModel = transform.GetChild(currentLevel).GetComponent<LevelModel>();
        levelModel.gameObject.SetActive(true);

        if (GameConstants.currentLevel == 0)
        {
            yield return new WaitForSeconds(2f);
            // Child 1 of the level object stays on for 21 s and is then replaced by child 2.
            transform.GetChild(currentLevel).GetChild(1).gameObject.SetActive(true);
            yield return new WaitForSeconds(21f);
            transform.GetChild(currentLevel).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(currentLevel).GetChild(2).gameObject.SetActive(true);
        }

        else if (GameConstants.currentLevel == 3 || currentLevel == 4 || currentLevel == 5 || currentLevel == 10 || currentLevel == 11 || currentLevel == 12)
        {
            yield return new WaitForSeconds(2f);
            transform.GetChild(currentLevel).GetChild(1).gameObject.SetActive(true);
            yield return new WaitForSeconds(13f);
            transform.GetChild(currentLevel).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(currentLevel).GetChild(2).gameObject.SetActive(true);
        }


        // The coroutine is started by its name string, so renaming spawn breaks this without a
        // compile error. spawn sends SetStartPosition one frame or more later.
        StartCoroutine("spawn");
    }

    public void SetObjectiveText()
    {


        if (SetLevelObjectiveText != null)
        {
            SetLevelObjectiveText(objectiveText);

        }

        // jetMap is turned on together with the objective text, whether or not anyone listens.
        jetMap.SetActive(true);
    }


    void SpawnAtStartPosition()
    {
        if (SetStartPosition != null)
        {
            SetStartPosition(startPosition);
        }
    }

    IEnumerator spawn()
    {
        yield return new WaitForSeconds(0f);
        SpawnAtStartPosition();
    }
}
