/*
 * Pulses the fisheye and bloom effects on this object with one shared sine of period π seconds,
 * bloom swinging between 0.3 and 1.1.
 */
using UnityEngine;

public class CameraEffects : MonoBehaviour {

    private Fisheye fisheye;
    private Bloom bloom;

    void Start()
    {
        fisheye = GetComponent<Fisheye>();
        bloom = GetComponent<Bloom>();
    }

    void Update()
    {
        fisheye.strengthX = Mathf.Sin(Time.time * 2) * 0.015f;
        fisheye.strengthY = Mathf.Sin(Time.time * 2) * 0.03f;

        bloom.bloomIntensity = Mathf.Sin(Time.time * 2) * 0.4f + 0.7f;
    }
}
