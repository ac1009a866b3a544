using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swatch button for one item skin; highlights itself when its skin is the selected one.
/// </summary>
public class UISkinButton : MonoBehaviour
{
    public Image colorImage;
    public Image outline;

    private PlayerItemData.PlayerItemSkin _skin;
    
    //  PUBLIC METHODS

    public PlayerItemData.PlayerItemSkin skin
    {
        set
        {
            _skin = value;
            UpdateSkin();
        }
        get { return _skin; }
    }

    //  GAMEOBJECT

    void OnEnable()
    {
        EventManager.instance.onItemSkinSelected.AddListener(OnItemSkinSelected);
        UpdateSkin();
    }

    void OnDisable()
    {
        EventManager.instance.onItemSkinSelected.RemoveListener(OnItemSkinSelected);
    }

    //  PRIVATE METHODS

    private void UpdateSkin()
    {
        if (_skin != null)
        {
            //  Colors mapped as palette results exchanged Image component references, in this case,
            // colorImage.sprite requires to be null BEFORE setting the material
            colorImage.sprite = null;

            colorImage.material = _skin.skinBox.material;
            colorImage.color = _skin.skinBox.color;
        }
    }

    //  CALLBACKS

    public void OnButtonClick()
    {
        EventManager.instance.onItemSkinSelected.Invoke(_skin);
    }

    private void OnItemSkinSelected(PlayerItemData.PlayerItemSkin skin)
    {
        SetSelected(skin == _skin);
    }

    public void SetSelected(bool selected)
    {
        // Selection is shown only by outline colour: white when selected, black otherwise.
        outline.color = selected ? Color.white : Color.black;
    }
}
