/*
 * Base menu screen whose Show and Hide activate and deactivate the GameObject; subclasses can
 * override them to use the menu type and whether the menu was reached by popping.
 */
using UnityEngine;

public class UIMenu : MonoBehaviour
{
    public virtual void Show (MenuManager.Type type, bool comesFromPopMenu)
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide ()
    {
        gameObject.SetActive(false);
    }
}
