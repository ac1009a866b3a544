/*
 * Spawns a bullseye target at a terrain-relative height and a screen-edge horizontal position,
 * then advances when the bullseye destroyed event fires. A static counter numbers each started
 * instance, so the first screen touch in the first and second such steps sends distinct FTUE
 * events.
 */
using UnityEngine;
public class TutorialStepBullseye : TutorialStep
{
	public enum OffsetVerticalType
	{
		TerrainMax
	}

	public enum OffsetHorizontalType
	{
		ScreenLeft,
		ScreenRight
	}

	public EnemyTutorialBullseye bullseyePrefab;

	public OffsetVerticalType verticalOffsetType;

	public OffsetHorizontalType horizontalOffsetType;

	public Vector2 offset = Vector2.zero;

	private static int _tutorialCount;

	private bool _deltaDNASent;

	private void Start()
	{
		_tutorialCount++;
		EnemyTutorialBullseye enemyTutorialBullseye = UnityEngine.Object.Instantiate<EnemyTutorialBullseye>(bullseyePrefab);
		float x = 0f;
		float y = 0f;
		if (verticalOffsetType == OffsetVerticalType.TerrainMax)
		{
			y = Terrain2D.GetTerrain2D().terrainMaxHeight + offset.y;
		}
		switch (horizontalOffsetType)
		{
		case OffsetHorizontalType.ScreenLeft:
			x = offset.x;
			break;
		case OffsetHorizontalType.ScreenRight:
			// For ScreenRight, x is measured inward from twice GetOrtographicSizeWidth: width 10
			// and offset 3 give 17.
			x = GameCamera.instance.GetCamera().GetOrtographicSizeWidth() * 2f - offset.x;
			break;
		}
		enemyTutorialBullseye.transform.position = new Vector3(x, y, 0f);
	}

	private void Update()
	{
		if (!_deltaDNASent)
		{
			if (ScreenTouchManager.instance.IsTouchingScreen())
			{
				// Counts above 2 send nothing but still set the flag, so the touch check stops.
				switch (_tutorialCount)
				{
				case 1:
					DeltaDNAManager.SendFTUE("Tutorial_Shoot_1");
					break;
				case 2:
					DeltaDNAManager.SendFTUE("Tutorial_Shoot_2");
					break;
				}
				_deltaDNASent = true;
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		EventManager.instance.onEnemyTutorialBullseyeDestroyed.AddListener(OnEnemyTutorialBullseyeDestroyed);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		EventManager.instance.onEnemyTutorialBullseyeDestroyed.RemoveListener(OnEnemyTutorialBullseyeDestroyed);
	}

	private void OnEnemyTutorialBullseyeDestroyed()
	{
		NextStep();
	}
}
