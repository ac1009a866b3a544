/*
 * Spawns a buoy above the camera view and swaps two indicator objects with the touch state.
 * Picking the buoy reports the outcome and advances. isTouchOk selects the expected input: when
 * true, touching shows the touching object; when false, the indicators are inverted.
 */
using UnityEngine;
public class TutorialStepTouchScreen : TutorialStep
{
	public enum OffsetHorizontalType
	{
		ScreenLeft,
		ScreenRight
	}

	public Transform touching;

	public Transform notTouching;

	public Transform buoyPrefab;

	public OffsetHorizontalType horizontalOffsetType;

	public float offsetX;

	public bool isTouchOk = true;

	private bool _deltaDNASent;

	private void Start()
	{
		float x = 0f;
		// Height is twice the ortho size plus 3, so size 5 gives y 13.
		float y = GameCamera.instance.GetCamera().orthographicSize * 2f + 3f;
		switch (horizontalOffsetType)
		{
		case OffsetHorizontalType.ScreenLeft:
			x = offsetX;
			break;
		case OffsetHorizontalType.ScreenRight:
			x = GameCamera.instance.GetCamera().GetOrtographicSizeWidth() * 2f - offsetX;
			break;
		}
		Transform buoy = UnityEngine.Object.Instantiate<Transform>(buoyPrefab);
		buoy.transform.position = new Vector3(x, y, 0f);
	}

	private void Update()
	{
		bool isTouching = ScreenTouchManager.instance.IsTouchingScreen();
		if (isTouchOk)
		{
			touching.gameObject.SetActive(isTouching);
			notTouching.gameObject.SetActive(!isTouching);
			if (!_deltaDNASent)
			{
				// Sent once per step instance, on the first update, whether or not the screen is
				// touched.
				DeltaDNAManager.SendFTUE("Tutorial_Accelerate");
				_deltaDNASent = true;
			}
		}
		else
		{
			touching.gameObject.SetActive(!isTouching);
			notTouching.gameObject.SetActive(isTouching);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		EventManager.instance.onBuoyPick.AddListener(OnBuoyPicked);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		EventManager.instance.onBuoyPick.RemoveListener(OnBuoyPicked);
	}

	private void OnBuoyPicked()
	{
		if (isTouchOk)
		{
			DeltaDNAManager.SendFTUE("Tutorial_Accelerate_OK");
		}
		else
		{
			DeltaDNAManager.SendFTUE("Tutorial_Deccelerate_OK");
		}
		NextStep();
	}
}
