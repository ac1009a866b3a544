/*
 * Fade raises EventManager's onFadeIn, then onFadeOut 0.1 s of scaled time later. The image itself
 * is only hidden on Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeScreen : MonoBehaviour
{
    public Image fadeImage;
    private Coroutine _fadeCoroutine;
    public float fadeDuration = 0.3f;

    public void Start()
    {
        fadeImage.gameObject.SetActive(false);
    }

    public void Fade()
    {
        // Stopping the running coroutine makes a repeated call restart the pair, so onFadeOut
        // fires once, 0.1 s after the latest call.
        if (_fadeCoroutine != null)
        {
            StopCoroutine(_fadeCoroutine);
        }

        _fadeCoroutine = StartCoroutine(FadeCoroutine());
    }

    IEnumerator FadeCoroutine()
    {
        EventManager.instance.onFadeIn.Invoke();

        yield return new WaitForSeconds(.1f);

        EventManager.instance.onFadeOut.Invoke();
    }
}
