/*
 * Gives every object on the one-way platform layer a trigger volume, once, in Awake. Each trigger
 * is a prefab copy placed just under its platform. It is sized from the platform's first child
 * BoxCollider, parented to the platform, and handed that collider so OneWayPlatformTrigger can
 * switch collisions off while a character passes through.
 */
using UnityEngine;

public class CreateOneWayPlatformTriggers : MonoBehaviour
{
    [SerializeField]
    private OneWayPlatformTrigger oneWayPlatformTriggerPrefab;
    [SerializeField]
    private float distanceY = 0.1f;
    [SerializeField]
    private float additionalSize = .5f;

    void Awake()
    {
        // Shadows the field: x is the added width (both sides) and y the added height minus the
        // gap. The defaults 0.5 and 0.1 give (1.0, 0.4).
        var additionalSize = new Vector2(this.additionalSize * 2, this.additionalSize - distanceY);

        var layer = SingletonMonoBehaviour<Constants>.Instance.OneWayPlatformLayer;
        GameObject[] platforms = UnityHelper.FindGameObjectsWithLayer(layer);

        foreach (GameObject platform in platforms)
        {
            var originalCollider = platform.GetComponentInChildren<BoxCollider>();
            var size = originalCollider.size;

            var scale = platform.transform.lossyScale;
            // Absolute values keep mirrored platforms from producing negative or flipped trigger
            // sizes.
            scale.x = Mathf.Abs(scale.x);
            scale.y = Mathf.Abs(scale.y);

            // Offset along the platform's own down axis by distanceY plus half the added height,
            // 0.3 units with the defaults.
            var platformBounds = (GameObject)Instantiate(oneWayPlatformTriggerPrefab.gameObject, (platform.transform.position) + platform.transform.up * -(distanceY + additionalSize.y / 2), platform.transform.rotation);
            var platformBoundsCollider = platformBounds.GetComponent<BoxCollider>();

            platformBoundsCollider.size = size;

            platformBounds.transform.parent = platform.transform;
            // Set after parenting, so it is relative to the platform. Lossy x scale 2 gives 1 +
            // 1/2 = 1.5, and a collider of size 1 then ends up one unit wider than the platform.
            platformBounds.transform.localScale = new Vector3(1 + additionalSize.x / scale.x, 1 + additionalSize.y / scale.y, 1);

            platformBounds.GetComponent<OneWayPlatformTrigger>().PlatformCollider = originalCollider;
        }
    }
}
