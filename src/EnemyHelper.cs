/*
 * Shows one of two hint objects on its parent enemy each frame. The squeeze hint appears while a
 * player holds the enemy, and the pick-up hint once the enemy is defeated and nobody holds it. The
 * helper removes itself after any juicing.
 */
using UnityEngine;
public class EnemyHelper : MonoBehaviourBase
{
    public GameObject pickUpHelper;
    public GameObject squeezeHimHelper;

    void Awake() { }

    void Update()
    {
        // Once anything has been juiced the hints are removed, but Destroy only takes effect at
        // frame end, so the rest of this Update still runs.
        if (RecipeManager.Instance.WasSomethingJuicedAlready)
        {
            Destroy(gameObject);
        }

        PlatformingEntity entity = transform.parent.GetComponent<PlatformingEntity>();
        PlatformingEntity playerHoldingThisEntity = entity.playerHoldingThisEntity;
        Enemy enemy = transform.parent.GetComponent<Enemy>();
        bool enemyBusted = enemy != null && !(enemy.Alive);

        // The held-by reference converts implicitly to bool, so the hint is on exactly when some
        // player holds the entity.
        squeezeHimHelper.SetActive(playerHoldingThisEntity);
        pickUpHelper.SetActive(!playerHoldingThisEntity && enemyBusted);
    }
}
