using UnityEngine;

public class EnemyTutorialTruck : Enemy
{
    protected override void OnDestroyByHits()
    {
        // The base destruction runs before the tutorial listeners are told.
        base.OnDestroyByHits();
        EventManager.instance.onEnemyTutorialTruckDestroyed.Invoke();
    }
}
