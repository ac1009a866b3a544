/*
 * Runs the tank boss. From Start, a coroutine sends waves of jetpack enemies, and destruction by
 * hits stops it.
 */
using UnityEngine;

public class EnemyBossTank : Enemy {

	#region variables
	[Header("Boss Tank")]
	public Transform aimRoot;
	public EnemyWeaponSource weaponMissileSource;

	private Coroutine _spawnEnemiesCoroutine;
	#endregion

	protected override void Start()
	{
		base.Start();

		_spawnEnemiesCoroutine = StartCoroutine(SpawnEnemiesCoroutines());
	}

	protected override void OnDestroyByHits()
	{
		base.OnDestroyByHits();

		if(_spawnEnemiesCoroutine != null)
			StopCoroutine(_spawnEnemiesCoroutine);
		_spawnEnemiesCoroutine = null;
	}

	private System.Collections.IEnumerator SpawnEnemiesCoroutines()
	{
		yield return new WaitForSeconds(8f);

		while(true)
		{
			float waitTime = Random.Range(6f,13f);
			yield return new WaitForSeconds(waitTime);

			if(healthBar.health <= 0)
				break;

			// Waves grow from 3 to 6 as health falls. If the percentage is 0.5, the lerp gives 4.5
			// and RoundToInt gives 4.
			int numJetpacks = Mathf.RoundToInt(Mathf.Lerp(3f,6f,1f-healthBar.GetHealthPercentage()));

			for(int i=0; i<numJetpacks; i++)
			{
				EnemyManager.instance.InstantiateEnemy(Enemy.Type.JetpackBasic);
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
}
