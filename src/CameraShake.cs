using System.Collections;
using UnityEngine;

/// <summary>
/// Secoue la caméra principale pendant un court instant, puis la remet en place
/// </summary>
public class CameraShake : MonoBehaviour
{
    [SerializeField]
    private float shakeDuration = 0.3f;
    [SerializeField]
    private float shakeMagnitude = 0.2f;

    public void TriggerShake()
    {
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        Transform cam = Camera.main.transform;
        Vector3 originalPosition = cam.position;
        for (float t = 0; t < shakeDuration; t += Time.deltaTime)
        {
            cam.position = originalPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeMagnitude;
            yield return null;
        }
        cam.position = originalPosition;
    }
}
