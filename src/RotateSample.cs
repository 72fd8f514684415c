/*
 * Rocks this object a quarter turn about x and back, looping, after 0.4 s, since iTween RotateBy
 * counts in full turns.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour
{
	void Start ()
	{
	    iTween.RotateBy(gameObject,iTween.Hash("x", 0.25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay",.4));
    }
}
