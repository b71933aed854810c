using UnityEngine;

public class WhirlRotator : MonoBehaviour {

    public float whirlSpeed = 10;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // This rotates whirlSpeed degrees per frame, not per second, so the spin rate follows the
        // frame rate.
        transform.Rotate(Vector3.back, whirlSpeed);
	}
}
