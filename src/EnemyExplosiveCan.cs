using UnityEngine;

public class EnemyExplosiveCan : Enemy
{
    protected override void OnDestroyByHits()
    {
        //player weapon-type explosion
        var gunExplosion = Instantiate(GunManager.instance.gunExplosionBig);
        gunExplosion.transform.position = transform.position;
        var gunExplosionScript = gunExplosion.GetComponent<Gun>();
        gunExplosionScript.firePower = Mathf.RoundToInt(GameManager.instance.stage.GetEnemyHealthMultiplier(PlayerStats.instance.GetEquippedDPS()) * 5.0f);
        gunExplosionScript.enemyGun = false;
        return;
    }
}
