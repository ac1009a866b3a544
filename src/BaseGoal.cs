using UnityEngine;

/// <summary>
/// The stage's goal. It waits beyond the right edge of the screen until the main mission is
/// complete (or failed, for missions that show it then), then scrolls in with the terrain; the
/// player touching its victory trigger wins the stage.
/// </summary>
public class BaseGoal : MonoBehaviour
{
	public Collider2D victoryTrigger;

	/// <summary>
	/// How far beyond the right edge of the screen the goal waits.
	/// </summary>
	public float waitingOffsetX = 5f;

	private bool _comingIn;
	private bool _reached;

	private void Start()
	{
		Vector3 position = transform.position;
		position.x = CameraExtension.GetOrtographicSizeWidth(Camera.main) * 2f + waitingOffsetX;
		transform.position = position;
	}

	private void Update()
	{
		Mission mission = GameManager.instance.mainMission;
		if (!_comingIn && (mission.isComplete || (mission.isFailed && mission.showBaseGoalOnFail)))
		{
			_comingIn = true;
		}

		if (_comingIn)
		{
			Vector3 position = transform.position;
			position.x -= Terrain2D.GetTerrain2D().terrainSpeed * Time.deltaTime;
			transform.position = position;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Only while playing, and once: a dead player or a won stage is not won again.
		if (!_reached && victoryTrigger.enabled && other.gameObject.layer == LayerMask.NameToLayer("Player") && GameManager.instance.GetCurrentState() == GameManager.State.Play)
		{
			_reached = true;
			Mambo.GetPlayer().onGoalBase = true;
			GameManager.instance.Victory();
		}
	}
}
