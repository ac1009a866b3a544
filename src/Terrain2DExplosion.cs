/*
 * Applies one impact to the terrain from Start. It optionally sinks the ground at this x and adds
 * a mark of the chosen kind. It then spawns effect objects at the impact height and, if a prefab
 * is set, ten shrapnel pieces. Finally it plays a random clip and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Terrain2DExplosion : MonoBehaviour
{
	public enum Terrain2DExplosionMark
	{
		None,
		Bullet,
		Bomb,
		BigBomb
	}

	public float subsidance;
	public Terrain2DExplosionMark mark;
	public AudioManager.AudioGroup audioGroup;
	public List<Transform> sfx = new List<Transform>();
	public List<AudioClip> audioClips = new List<AudioClip>();
	public TerrainParticle terrainShrapnelPrefab;

	private void Start()
	{
		Terrain2D terrain2d = Terrain2D.GetTerrain2D();

		float height;
		if (subsidance > 0f)
		{
			// With subsidence, the effect height is halfway between the heights before and after
			// sinking; it is then jittered by up to ±0.1, and the same jitter is passed to bullet
			// marks.
			float originalHeight = terrain2d.GetHeight(this.transform.position.x);
			terrain2d.addSubsidance(this.transform.position.x, subsidance);
			float subsidancedHeight = terrain2d.GetHeight(this.transform.position.x);
			height = Mathf.Lerp(originalHeight, subsidancedHeight, 0.5f);
		}
		else
		{
			height = terrain2d.GetHeight(this.transform.position.x);
		}

		float randomHeight = Random.Range(-0.10f, 0.10f);
		height += randomHeight;

		switch (mark)
		{
		case Terrain2DExplosionMark.Bullet:
			terrain2d.terrainMarkMesh.AddBulletHole(this.transform.position.x, randomHeight);
			break;
		case Terrain2DExplosionMark.Bomb:
			terrain2d.terrainMarkMesh.AddBombHole(this.transform.position.x, 0f);
			break;
		case Terrain2DExplosionMark.BigBomb:
			terrain2d.terrainMarkMesh.AddBigBombHole(this.transform.position.x, 0f);
			break;
		default:
			break;
		}

		Vector3 vEndSfx = new Vector3(transform.position.x, height, 0f);
		// Effects slide left by terrainSpeed × 5 over 5 seconds, the same distance the terrain
		// scrolls in that time, so they keep to the same ground spot.
		Vector3 vEndSfx2 = vEndSfx - new Vector3(terrain2d.terrainSpeed * 5f, 0f, 0f);

		for (int i = 0; i < sfx.Count; ++i)
		{
			Transform newSfx = Instantiate(sfx[i]);
			newSfx.position = vEndSfx;
			newSfx.DOMove(vEndSfx2, 5f).SetEase(Ease.Linear);
		}

		if (terrainShrapnelPrefab)
		{
			for (int i = 0; i < 10; ++i)
			{
				Instantiate(terrainShrapnelPrefab, this.transform.position, Quaternion.identity);
			}
		}

		AudioManager.PlayOneShotRandom(audioClips, audioGroup);
		Destroy(gameObject);
	}
}
