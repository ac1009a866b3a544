/*
 * Gathers the sprites the stage will need: the common stage sprites, sprites from every prefab of
 * the stage's enemy types, and, for wooden surprise boxes, the sprites of the vehicle or weapon
 * power-up they hold. Only one sprite per texture is kept. It then instantiates one renderer per
 * sprite in a grid under this object, loads the audio data of vehicle entry clips, and deactivates
 * itself on the next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreloadGameResources : MonoBehaviour
{
	public List<Sprite> commonStageSprites = new List<Sprite>();
	public SpriteRenderer preloadSpritePrefab;

	public WeaponPowerUpData weaponPowerUpFlameThrower;
	public WeaponPowerUpData weaponPowerUpRocketLauncher;

	private void Start()
	{
		var inventoryData = InventoryData.instance;
		var spriteArray = new List<Sprite>();
		var textureArray = new List<Texture2D>();
		var audioClipArray = new List<AudioClip>();
		for (int i = 0; i < commonStageSprites.Count; ++i)
		{
			var spriteItem = commonStageSprites[i];
			// Duplicates are judged by texture, so sprites that share a texture add only the first
			// one.
			if (!textureArray.Contains(spriteItem.texture))
			{
				textureArray.Add(spriteItem.texture);
				spriteArray.Add(spriteItem);
			}
		}
		// Distinct enemy types, so each type's prefabs are scanned once even when the stage lists
		// several groups of that type.
		var enemyTypes = new List<Enemy.Type>();
		var stageData = GameManager.instance.stage;
		for (int i = 0; i < stageData.enemies.Count; ++i)
        {
            var enemyStageGroup = stageData.enemies[i];
            if (!enemyTypes.Contains(enemyStageGroup.type))
            {
                enemyTypes.Add(enemyStageGroup.type);
            }
        }
		for (int i = 0; i < enemyTypes.Count; ++i)
		{
			var enemyType = enemyTypes[i];
			var enemyData = inventoryData.GetEnemyByType(enemyType);
			for (int j = 0; j < enemyData.prefabs.Length; ++j)
			{
				var enemyPrefab = enemyData.prefabs[j];
				var spriteRendererArray = enemyPrefab.GetComponentsInChildren<SpriteRenderer>();
				if (spriteRendererArray != null)
				{
				for (int k = 0; k < spriteRendererArray.Length; ++k)
				{
					var spriteRenderer = spriteRendererArray[k];
						var sprite = spriteRenderer.sprite;
						if (sprite != null && !textureArray.Contains(sprite.texture))
						{
							textureArray.Add(sprite.texture);
							spriteArray.Add(sprite);
						}
				}
				}
			}
		}
		for (int i = 0; i < stageData.enemies.Count; ++i)
		{
			var enemyStageData = stageData.enemies[i];
			// Only wooden surprise boxes that have extra data are handled; the extra data type
			// says which item they hold.
			if (enemyStageData.type == Enemy.Type.SurpriseBoxWood && enemyStageData.extraData != null)
			{
				switch (enemyStageData.extraData.type)
				{
#region Vehicle
				case Enemy.ExtraData.Type.ItemVehicle:
					int vehicleTypeInt = -1;
					int.TryParse(enemyStageData.extraData.value, out vehicleTypeInt);
					if (vehicleTypeInt >= 0)
					{
						VehicleData.Type vehicleType = (VehicleData.Type)vehicleTypeInt;
						// OnFoot is skipped, so no vehicle lookup happens for it.
						if (vehicleType != VehicleData.Type.OnFoot)
						{
						var vehicle = Mambo.GetPlayer().GetVehicle(vehicleType);
						if (vehicle != null)
						{
							var spriteRendererArray = vehicle.GetComponentsInChildren<SpriteRenderer>();
							if (spriteRendererArray != null)
							{
							for (int k = 0; k < spriteRendererArray.Length; ++k)
							{
								var spriteRenderer = spriteRendererArray[k];
								var sprite = spriteRenderer.sprite;
								if (sprite != null && !textureArray.Contains(sprite.texture))
								{
									textureArray.Add(sprite.texture);
									spriteArray.Add(sprite);
								}
							}
							}
							// The vehicle's icon is added as well, again only if its texture is
							// new.
							if (!textureArray.Contains(vehicle.data.icon.texture))
							{
								textureArray.Add(vehicle.data.icon.texture);
								spriteArray.Add(vehicle.data.icon);
							}
							// Clips are deduplicated by reference and loaded after the sprite grid
							// is built.
							if (vehicle.audioClipEntry != null && !audioClipArray.Contains(vehicle.audioClipEntry))
							{
								audioClipArray.Add(vehicle.audioClipEntry);
							}
						}
						}
					}
					break;
#endregion
				// Flame thrower and rocket launcher boxes add the card sprite from the matching
				// power-up data field.
				case Enemy.ExtraData.Type.ItemFlameThrower:
					var flameSprite = weaponPowerUpFlameThrower.cardSprite;
					if (!textureArray.Contains(flameSprite.texture))
					{
						textureArray.Add(flameSprite.texture);
						spriteArray.Add(flameSprite);
					}
					break;
				case Enemy.ExtraData.Type.ItemRocketLauncher:
					var rocketLauncherSprite = weaponPowerUpRocketLauncher.cardSprite;
					if (!textureArray.Contains(rocketLauncherSprite.texture))
					{
						textureArray.Add(rocketLauncherSprite.texture);
						spriteArray.Add(rocketLauncherSprite);
					}
					break;
				}
			}
		}
		float totalWidth = CameraExtension.GetOrtographicSizeWidth(GameCamera.instance.GetCamera()) * 2;
		// The grid starts at (3, 2) and steps 3 units across; a new row 2 units up begins once the
		// next x plus 4 passes the view width. For example, width 20 places x at 3, 6, 9, 12 and
		// 15 per row.
		var spritePositions = new Vector2(3f, 2f);
		for (int i = 0; i < spriteArray.Count; ++i)
		{
			var spriteItem = spriteArray[i];
			var preload = Instantiate(preloadSpritePrefab);
			preload.gameObject.name = spriteItem.texture.name;
			preload.sprite = spriteItem;
			preload.transform.SetParent(transform);
			preload.transform.position = new Vector3(spritePositions.x, spritePositions.y, 0f);
			spritePositions.x += 3f;
			if (totalWidth < (spritePositions.x + 4f))
			{
				spritePositions.x = 3f;
				spritePositions.y += 2f;
			}
		}
		for (int i = 0; i < audioClipArray.Count; ++i)
		{
			var audioClip = audioClipArray[i];
			// Loads the clip's sample data now instead of on first play.
			audioClip.LoadAudioData();
		}
		StartCoroutine(HideCoroutine());
	}

	private IEnumerator HideCoroutine()
	{
		// Waits one frame so the preload renderers exist for a frame before the object and its
		// children are deactivated.
		yield return null;
		gameObject.SetActive(false);
	}
}
