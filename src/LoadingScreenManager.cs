/*
 * A static access point that shows or hides a loading panel; the most recently awakened instance
 * wins.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadingScreenManager : MonoBehaviour
{
    public static LoadingScreenManager instance = null;

    public Transform panel;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // Clears the reference only if it still points here, so destroying an older copy doesn't
        // remove a newer one.
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShowLoading()
    {
        panel.gameObject.SetActive(true);
    }

    public void HideLoading()
    {
        panel.gameObject.SetActive(false);
    }
}
