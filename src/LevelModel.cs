/*
 * Per-level data that LevelHandler reads: kind flags, objective text, start and pickup points,
 * enemy count.
 */
using UnityEngine;

public class LevelModel : MonoBehaviour {

    public bool isShootingLevel;
    public bool isRescueLevel;
    public string objectiveText;
    public Transform startPosition;
    public Transform pickingPosition;
    public int criminalCount;
    public bool isDualLevel;

}
