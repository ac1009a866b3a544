// Stands in for DOTween's DOTweenComponent: the hidden object whose Update runs the tweens.
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>Made on demand by the first tween (DontDestroyOnLoad); advances the tweens with Time.deltaTime.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			TweenManager.Update(Time.deltaTime);
		}

		void OnDestroy()
		{
			TweenManager.Clear(this);
		}
	}
}
