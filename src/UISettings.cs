/*
 * Settings form that shows the app version and a user id label, and offers purchase restore, cloud
 * sync and a contact mail. The developer button is shown only in development builds. Cloud sync
 * shows the loading screen, logs in if needed, then loads player stats, waits until they are
 * initialised, saves them to the cloud, hides loading and reloads the Menu scene.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UISettings : UIForm
{
    public Button buttonDeveloper;
    public Transform panelDeveloper;
    public Text textVersion;
    public Text textUserId;

    //  GAMEOBJECT

    void Start()
    {
        textVersion.text = Application.version;
        string userId = "Unknown";
        if (userId == null || userId.Length == 0)
        {
            userId = "Unknown";
        }
        textUserId.text = "User ID" + "\n" + userId;
    }

    void OnEnable()
    {
        // The developer panel starts hidden on every enable and opens only through
        // OnDeveloperButtonClicked.
        panelDeveloper.gameObject.SetActive(false);
        if (PlayerPrefsHelper.IsDevelopmentBuild())
        {
            buttonDeveloper.gameObject.SetActive(true);
        }
        else
        {
            buttonDeveloper.gameObject.SetActive(false);
        }
        EventManager.instance.onIAPPurchaseEvent.AddListener(OnIAPPurchaseEvent);
    }

    void OnDisable()
    {
        EventManager.instance.onIAPPurchaseEvent.RemoveListener(OnIAPPurchaseEvent);
    }

    //  CALLBACKS

    public void OnDeveloperButtonClicked()
    {
        panelDeveloper.gameObject.SetActive(true);
    }

    public void OnRestorePurchasesButtonClicked()
    {
        // A prompt appears only when RestorePurchases returns false. A successful start gives no
        // feedback here.
        if (!IAPManager.instance.RestorePurchases())
        {
            MenuManager.instance.ShowPrompt(LanguageManager.Instance.GetTextValue("RestorePurchases"), LanguageManager.Instance.GetTextValue("RestorePurchasesUnavailable"));
        }
    }

    private void OnIAPPurchaseEvent(IAPManager.IAPPurchase purchase)
    {

    }

    public void OnSyncCloudDataButtonClicked()
    {
        // Loading is shown before either path. A failed login hides it directly, and a successful
        // one leaves hiding to the coroutine.
        LoadingScreenManager.instance.ShowLoading();
        if (CloudLogin.IsLogged())
        {
            StartCoroutine(SyncClodLoadDataCoroutine());
        }
        else
        {
            CloudLogin.Login((result) =>
            {
                if (result)
                {
                    StartCoroutine(SyncClodLoadDataCoroutine());
                }
                else
                {
                    LoadingScreenManager.instance.HideLoading();
                }
            });
        }
    }

    public void OnCopyUserIdToClipboardButtonClicked()
    {
    }

    public void OnContactUsButtonClicked()
    {
        string email = "support@mail.example";
        string subject = MyEscapeURL("[Ramboat 2] FEEDBACK/SUGGESTION");
        string body = MyEscapeURL("Please Enter your message here" + "\n\n\n\n" + "________" + "\n" + "Build version: " + Application.version + "\n" + "________");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+', which mailto clients show literally. For example,
        // "Build version" becomes "Build+version" and then "Build%20version". A '+' in the input
        // is already escaped to %2B, so the replace only affects spaces.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    IEnumerator SyncClodLoadDataCoroutine()
    {
        // Load runs asynchronously, so the loop yields once per frame until isInitialized turns
        // true before saving.
        PlayerStats.instance.Load();
        while (!PlayerStats.instance.isInitialized)
        {
            yield return null;
        }

        //  Need to save immediately to cloud.
        PlayerStats.instance.Save(true);
        LoadingScreenManager.instance.HideLoading();

        // After the sync, the Menu scene is reloaded and no longer waits on this form.
        Loading.LoadNextScene("Menu");
    }
}
