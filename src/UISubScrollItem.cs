/*
 * A sub-menu entry. Clicking it raises EventManager's onItemSubScrollSelected with the entry's
 * itemType, so listeners know which item type was chosen.
 */
using System. Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISubScrollItem : MonoBehaviour
{
    public PlayerItemData.Type itemType;
    public Image preview;
    public Text text;

    private void SetItem(PlayerItemData item)
    {
    }

    public void OnClick()
    {
        EventManager.instance.onItemSubScrollSelected.Invoke(itemType);        
    }
}
