/*
 * Message entry with a text and a preview container; clicking calls ReplaceAll with
 * menuRedirection unless it is Home, which does nothing. UIMessageImage only adds an Image field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessage : MonoBehaviour
{
    public Text textMessage;
    public Transform previewContainer;

    /// <summary>
    /// Home doubles as "no redirection", so a message cannot send the player to Home.
    /// </summary>
    public MenuManager.Type menuRedirection = MenuManager.Type.Home;

    public void OnButtonClicked()
    {
        if (menuRedirection != MenuManager.Type.Home)
            MenuManager.instance.ReplaceAll(menuRedirection);
    }
}

public class UIMessageImage : UIMessage
{
    public Image image;
}
