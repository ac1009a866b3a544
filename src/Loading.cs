/*
 * Moves between scenes behind a loading canvas. LoadNextScene stores the target scene name in a
 * static field and spawns the canvas, which survives loads. The Loading component survives loads
 * too: it stops the music, waits 0.3 s, unloads unused assets and loads the target asynchronously.
 * On each active-scene change the canvas moves into the new scene. When that scene is the target,
 * the canvas opens and destroys itself and the component removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Loading : MonoBehaviour
{
	private static string _nextSceneName = string.Empty;
	private static CanvasLoading _canvas;

	public static void LoadNextScene(string sceneName)
	{
		_nextSceneName = sceneName;

		_canvas = Instantiate(InventoryData.instance.canvasLoadingPrefab);
		_canvas.CloseDoorsAndGoLoadingScene();
		DontDestroyOnLoad(_canvas.gameObject);
	}

	private void Start()
	{
		DontDestroyOnLoad(gameObject);

		AudioManager.instance.musicSource.Stop();
		AudioManager.instance.musicSource.clip = null;

        StartCoroutine("UnloadAndLoadAssets");
	}

	private void OnEnable()
	{
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChanged;
	}

	private void OnDisable()
	{
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= OnActiveSceneChanged;
	}

    private IEnumerator UnloadAndLoadAssets()
    {
        yield return new WaitForSeconds(0.3f);

        Resources.UnloadUnusedAssets();

        AsyncOperation op = SceneManager.LoadSceneAsync(_nextSceneName);
        op.allowSceneActivation = true;
    }

	private void OnActiveSceneChanged(Scene previous, Scene current)
	{
		// The target is recognised by scene name alone.
		bool sceneInCollider = current.name.Equals(_nextSceneName);

		if (_canvas != null)
		{
			SceneManager.MoveGameObjectToScene(_canvas.gameObject, current); // Let canvas be managed by destination scene from now on

			if (sceneInCollider) // We are where we want, ungrab the canvas (which will handle its own destruction)
			{
				_canvas.OpenAndDestroy();
                _canvas = null;
			}
			else // There's more loadings
			{
				// Moving the canvas into a scene drops its DontDestroyOnLoad status, so it is
				// marked again to survive the next load.
				DontDestroyOnLoad(_canvas.gameObject);
			}
		}

		if (sceneInCollider)
		{
			Destroy(gameObject);
		}
	}
}
