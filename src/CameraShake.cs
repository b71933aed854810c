using UnityEngine;

/// <summary>
/// Shakes the camera around where it rests, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float mixerStrength = 0.5f;
    public float mixerDuration = 1.5f;
    public float enemyJuicedStrength = 0.1f;
    public float enemyJuicedDuration = 0.2f;

    private Vector3 restPosition;
    private float strength;
    private float timeLeft;

    public void MixerShake()
    {
        Shake(mixerStrength, mixerDuration);
    }

    public void EnemyJuicedShake()
    {
        Shake(enemyJuicedStrength, enemyJuicedDuration);
    }

    private void Shake(float strength, float duration)
    {
        if (timeLeft <= 0)
        {
            restPosition = transform.position;
        }
        this.strength = Mathf.Max(strength, timeLeft > 0 ? this.strength : 0);
        timeLeft = Mathf.Max(duration, timeLeft);
    }

    void Update()
    {
        if (timeLeft <= 0)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft > 0)
        {
            transform.position = restPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0);
        }
        else
        {
            transform.position = restPosition;
        }
    }
}
