using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// This component is exclusive to grenade slot, anywhere it is found.
/// It tracks the user's grenade selection and displays the correct preview.
/// A glow on texture will flash if the grenade is not equipped and enabled.
/// </summary>
public class UIPreviewGrenade : MonoBehaviour
{
    public Image icon;
    public bool glowOnUnequipped;
    public Material unequippedMaterial;

    private PlayerItemData _item;


    void OnEnable()
    {
        EventManager.instance.onItemScrollSelected.AddListener(OnItemScrollSelected);
        EventManager.instance.onItemEquipped.AddListener(OnItemEquipped);
        EventManager.instance.onPlayerItemUnlockedEvent.AddListener(OnPlayerItemUnlocked);
        
        // The display starts from the equipped grenade, so equippedGrenade must be non-null here.
        _item = PlayerStats.instance.equippedGrenade.item;
        UpdateInfo();
    }
    
    void OnDisable()
    {
        EventManager.instance.onItemScrollSelected.RemoveListener(OnItemScrollSelected);
        EventManager.instance.onItemEquipped.RemoveListener(OnItemEquipped);
        EventManager.instance.onPlayerItemUnlockedEvent.RemoveListener(OnPlayerItemUnlocked);
    }

    #region Events

    private void OnItemScrollSelected(PlayerItemData item)
    {
        // There is no type filter, so any scrolled item replaces the shown one.
        _item = item;
        UpdateInfo();
    }

    private void OnItemEquipped(PlayerItemData item)
    { 
        if (_item == item)
        {
            UpdateInfo();
        }
    }

    private void OnPlayerItemUnlocked(PlayerItemData item)
    {
        if (_item == item)
        {
            UpdateInfo();
        }
    }

    #endregion

    private void UpdateInfo()
    {
        // A null item leaves the icon as it was.
        if (_item != null)
        {
            icon.sprite = _item.cardSprite;
            icon.material = _item.cardMaterial;
            icon.SetNativeSize();
            
            CheckEquipAlert();
        }
    }

    private void CheckEquipAlert()
    {
        //remove self-instantiated glowImage
        icon.transform.DestroyChildren();
        
        //if this equipment is unlocked but unequipped
        if (glowOnUnequipped && !_item.GetProgress().locked && !PlayerStats.instance.IsEquipped(_item))
        {
            //setup equipped feedback
            Image glowImage = GameObject.Instantiate(icon, icon.transform);
            glowImage.transform.localScale = Vector3.one;
            glowImage.rectTransform.pivot = new Vector2(0.5f, 0.5f);
            glowImage.rectTransform.anchorMax = Vector2.one;
            glowImage.rectTransform.anchorMin = Vector2.zero;
            glowImage.material = unequippedMaterial;
            glowImage.color = new Color(1f, 0.85f, 0.5f, 0f);
            
            //tween pulsate it
            Sequence seq = DOTween.Sequence();
            // Alpha pulses 0 → 0.3 → 0 over 1.6 s and loops without end.
            seq.Append(glowImage.DOFade(0.3f, 0.8f));
            seq.Append(glowImage.DOFade(0, 0.8f));
            seq.SetLoops(-1);
        }
    }
}
