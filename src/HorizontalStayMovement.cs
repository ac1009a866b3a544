using UnityEngine;

/// <summary>
/// Brings an enemy in from beyond the right edge of the screen to movementX, holds it there for a
/// time that depends on difficulty, then sends it back out and destroys it. It moves in Update, so
/// disabling the component hands the enemy over to its own behaviour at once.
/// </summary>
public class HorizontalStayMovement : MonoBehaviour
{
    private enum Step
    {
        MovingIn,
        Staying,
        MovingOut,
        Finished
    }

    /// <summary>
    /// Distance past the right edge of the screen where the enemy starts and to which it leaves.
    /// </summary>
    public float marginX;

    /// <summary>
    /// World x where the enemy stays.
    /// </summary>
    public float movementX;

    public float speed;

    [RangeFloatAttribute]
    public RangeFloat stayTime;

    public AudioClip audioClipOnEnter;

    public AudioClip audioClipOnExit;

    public bool destroyOnFinish = true;

    private float _fromX;

    private float _seconds;

    private float _elapsed;

    private Step _step = Step.MovingIn;

    /// <summary>
    /// True once the entry has finished.
    /// </summary>
    public bool IsMovedIn
    {
        get { return _step != Step.MovingIn; }
    }

    void Start()
    {
        _fromX = CameraExtension.GetOrtographicSizeWidth(Camera.main) * 2f + marginX;

        SetX(_fromX);

        // speed must be non-zero. The same duration is used for the entry and the exit.
        _seconds = Mathf.Abs(_fromX - movementX) / speed;

        if (audioClipOnEnter)
        {
            AudioManager.instance.gameSource.PlayOneShot(audioClipOnEnter);
        }
    }

    void Update()
    {
        _elapsed += Time.deltaTime;

        switch (_step)
        {
            case Step.MovingIn:
                {
                    float t = Mathf.Clamp01(_elapsed / _seconds);
                    SetX(Mathf.Lerp(_fromX, movementX, Easing.Cubic.Out(t)));
                    if (t >= 1f)
                    {
                        _step = Step.Staying;
                        _elapsed = 0f;
                    }
                }
                break;
            case Step.Staying:
                // Read every frame, so a stay time changed after Start still applies.
                if (_elapsed >= stayTime.LerpByGameDifficulty())
                {
                    _step = Step.MovingOut;
                    _elapsed = 0f;
                    if (audioClipOnExit)
                    {
                        AudioManager.instance.gameSource.PlayOneShot(audioClipOnExit);
                    }
                }
                break;
            case Step.MovingOut:
                {
                    float t = Mathf.Clamp01(_elapsed / _seconds);
                    SetX(Mathf.Lerp(movementX, _fromX, Easing.Cubic.In(t)));
                    if (t >= 1f)
                    {
                        _step = Step.Finished;
                        if (destroyOnFinish)
                        {
                            Destroy(gameObject);
                        }
                    }
                }
                break;
        }
    }

    private void SetX(float x)
    {
        Vector3 position = transform.position;
        position.x = x;
        transform.position = position;
    }
}
