/*
 * Spins the object about its z axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class Sunburst : MonoBehaviour
{
    public int rotationSpeed;

    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(rotationSpeed * Vector3.forward * Time.deltaTime);
    }
}
