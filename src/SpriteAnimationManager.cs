using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays frame animations on the SpriteRenderer beside it, taking the frames from an atlas loaded
/// through Resources. Time runs scaled by speed and by each play's own speed.
/// </summary>
public class SpriteAnimationManager : MonoBehaviour
{
	public float speed = 1f;

	private SpriteRenderer _spriteRenderer;
	private Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();
	private Dictionary<string, SpriteAnimationData> _animations = new Dictionary<string, SpriteAnimationData>();

	private SpriteAnimationData _current;
	private string _currentName = string.Empty;
	private bool _loop;
	private bool _playing;
	private float _playSpeed = 1f;
	private float _elapsed;

	private SpriteRenderer spriteRenderer
	{
		get
		{
			if (_spriteRenderer == null)
			{
				_spriteRenderer = GetComponent<SpriteRenderer>();
			}
			return _spriteRenderer;
		}
	}

	/// <summary>
	/// Adds every sprite found under the path, by its name. Missing sprites leave their frames
	/// blank.
	/// </summary>
	public void LoadAtlas(string path)
	{
		Sprite[] sprites = Resources.LoadAll<Sprite>(path);
		for (int i = 0; i < sprites.Length; i++)
		{
			_sprites[sprites[i].name] = sprites[i];
		}
	}

	public void AddAnimation(SpriteAnimationData data, string name)
	{
		_animations[name] = data;
	}

	/// <summary>
	/// Forgets the animations and the atlas, and stops the one playing.
	/// </summary>
	public void ClearAnimations()
	{
		_animations.Clear();
		_sprites.Clear();
		StopAnimation();
	}

	/// <summary>
	/// Starts the animation from its first frame and returns how long one pass takes at this
	/// play's speed (0 when there is no animation of that name).
	/// </summary>
	public float PlayAnimation(string name, bool loop, float speed = 1.0f)
	{
		SpriteAnimationData data;
		if (!_animations.TryGetValue(name, out data) || speed <= 0f)
		{
			return 0f;
		}

		_current = data;
		_currentName = name;
		_loop = loop;
		_playSpeed = speed;
		_elapsed = 0f;
		_playing = true;
		ShowFrame(0);

		return data.duration / speed;
	}

	/// <summary>
	/// The sprite shown stays; no animation is current afterwards.
	/// </summary>
	public void StopAnimation()
	{
		_current = null;
		_currentName = string.Empty;
		_playing = false;
	}

	/// <summary>
	/// The animation last played, also once a one-pass animation has ended on its last frame;
	/// empty when stopped.
	/// </summary>
	public string GetCurrentAnimationName()
	{
		return _currentName;
	}

	private void Update()
	{
		if (!_playing || _current == null || _current.frames.Length == 0)
		{
			return;
		}

		_elapsed += Time.deltaTime * speed * _playSpeed;

		int frame = (_current.frameDelay > 0f) ? Mathf.Max(0, Mathf.FloorToInt(_elapsed / _current.frameDelay)) : 0;
		if (_loop)
		{
			frame %= _current.frames.Length;
		}
		else if (frame >= _current.frames.Length)
		{
			frame = _current.frames.Length - 1;
			_playing = false;
		}
		ShowFrame(frame);
	}

	private void ShowFrame(int frame)
	{
		if (_current.frames.Length == 0 || spriteRenderer == null)
		{
			return;
		}

		Sprite sprite;
		_sprites.TryGetValue(_current.frames[frame], out sprite);
		spriteRenderer.sprite = sprite;
	}
}
