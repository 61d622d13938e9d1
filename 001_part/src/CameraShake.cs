/*
 * Shakes the camera's local position on x and y while EffectCategory reports earthquake time left,
 * and returns it to the parent's origin otherwise.
 */
using UnityEngine;


public class CameraShake : MonoBehaviour
{
	[Range(0f, 1f)] public float shakeAmount;
    public float shakeRange = 0.6f;
    private Camera battle3DCamera;
    
    
    void Awake()
    {
        battle3DCamera = GetComponent<Camera>();
    }
    

    void Update()
	{
        if (EffectCategory.GetEarthquakeRemainingTime() <= 0)
        {
            transform.localPosition = Vector3.zero;
            return;
        }
        
        Vector3 offset = Vector3.zero;
        offset.x += Random.Range(-shakeRange, shakeRange);
        offset.y += Random.Range(-shakeRange, shakeRange);
        // Lerp from zero scales the random offset by shakeAmount: with shakeRange 0.6 and
        // shakeAmount 0.5, each axis moves at most 0.3.
        transform.localPosition = Vector3.Lerp(Vector3.zero, offset, shakeAmount);
    }
}
