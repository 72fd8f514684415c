/*
 * Fades LoadingLayer out: every 0.05 s its alpha drops by alphaDecreaseAmount until it is no
 * longer above zero, so 0.1 takes ten steps, about 0.5 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingHandler : MonoBehaviour
{

    public Image LoadingLayer;
    public float alphaDecreaseAmount;
    void Start()
    {
        StartCoroutine(LoadIt());
    }
    IEnumerator LoadIt()
    {
        // The loop ends only if alphaDecreaseAmount is positive.
        while (LoadingLayer.color.a > 0)
        {
            Color temp = LoadingLayer.color;
            temp.a -= alphaDecreaseAmount;
            LoadingLayer.color = temp;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
