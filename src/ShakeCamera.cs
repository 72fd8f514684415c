using System.Collections;
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    public float shakeIntensity;
    public float shakeDuration = 0.2f;
    public bool isShakeRunning;

    public void DoShake()
    {
        StartCoroutine(Shake());
    }

    /// <summary>
    /// Moves the camera back and forth by shakeIntensity each frame, then puts it back.
    /// </summary>
    IEnumerator Shake()
    {
        isShakeRunning = true;
        Vector3 originalPosition = transform.position;
        for (float elapsed = 0; elapsed < shakeDuration; elapsed += Time.deltaTime)
        {
            shakeIntensity = -shakeIntensity;
            transform.position = originalPosition + new Vector3(shakeIntensity, shakeIntensity, 0);
            yield return null;
        }
        transform.position = originalPosition;
        isShakeRunning = false;
    }
}
