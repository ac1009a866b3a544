/*
 * Keeps a layered character preview in sync with the player's equipped items and with the item or
 * skin being browsed. Event handlers and UpdateAllEquipmentSet never touch the images. They only
 * store a pending PlayerEquipment per slot through SetEquipment and the Set* helpers. LateUpdate
 * then applies each pending slot whose image is active in the hierarchy: it swaps the sprite and
 * material, aligns the layer to the base image, rebuilds the glow child and clears the pending
 * value. A slot whose image is inactive keeps its pending value until the image becomes active,
 * and the 3D ribbon is looked up by tag and repositioned every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using DG.Tweening;

/// <summary>
/// This component is found within the display area within all equipment collections within MENU.
/// It tracks the user's current equipment selection data and displays it correctly.
/// You can toggle `glowOnUnequipped` to true to make unlocked but unequipped equipment glow.
/// </summary>

public class UIPreview : MonoBehaviour 
{
    /// <summary>
    /// Material given to the glow copy that CheckEquipAlert creates for unlocked but unequipped
    /// items.
    /// </summary>
    public Material unequippedMaterial;

    /// <summary>
    /// Reference layer: FitPreviewImage scales, places and anchors every other layer against this
    /// image's rect and sprite, so its sprite must not be null.
    /// </summary>
    public Image baseImage;
    /// <summary>
    /// Flat ribbon whose color comes from the bandana skin and is copied to the 3D ribbon; it is
    /// hidden when useRibbon3D is set.
    /// </summary>
    public Image ribbonImage;
    public Image weaponPreviewImage;
    public Image bandanaPreviewImage;
    public Image glassesPreviewImage;
    public Image trunkPreviewImage;
    public Image armorPreviewImage;
    public Image legsPreviewImage;
    public Image bootsPreviewImage;
    public Image headPreviewImage;
    public bool glowOnUnequipped = false;
    /// <summary>
    /// When true, the flat ribbon is hidden and a Ribbon3D found by tag is placed and colored
    /// instead.
    /// </summary>
    public bool useRibbon3D = false;
    /// <summary>
    /// UI transform whose position is passed to ScreenToWorldPoint as a screen point to place the
    /// 3D ribbon.
    /// </summary>
    public Transform ribbon3DDummy;
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Assigned only while useRibbon3D is true and stays null otherwise, so the ribbon color and
    /// disable calls are skipped.
    /// </summary>
    private Ribbon3D _ribbon3D;

    /// <summary>
    /// When false, OnEnable subscribes to nothing and the preview only changes through the public
    /// methods.
    /// </summary>
    public bool listenToScroll = true;
    /// <summary>
    /// Pending slot changes: a non-null value means LateUpdate still has to draw it, and null means
    /// nothing is pending.
    /// </summary>
    private PlayerStats.PlayerEquipment _weaponToUpdate;
    private PlayerStats.PlayerEquipment _bandanaToUpdate;
    private PlayerStats.PlayerEquipment _glassesToUpdate;
    private PlayerStats.PlayerEquipment _trunkToUpdate;
    private PlayerStats.PlayerEquipment _armorToUpdate;
    private PlayerStats.PlayerEquipment _legsToUpdate;
    private PlayerStats.PlayerEquipment _bootsToUpdate;
    private PlayerStats.PlayerEquipment _headToUpdate;
    /// <summary>
    /// Item and skin being browsed; UpdateEquipment combines them into a new PlayerEquipment.
    /// </summary>
    private PlayerItemData _item;
    private PlayerItemData.PlayerItemSkin _skin;
    /// <summary>
    /// When false, OnEnable leaves the slots alone, so they are filled only by SetEquipment or by
    /// events.
    /// </summary>
    public bool updateEquipmentSetOnEnable = true;

    void OnEnable () 
    {
        if (listenToScroll)
        {
            EventManager.instance.onItemScrollSelected.AddListener(OnItemScrollSelected);
            EventManager.instance.onItemSkinSelected.AddListener(OnItemSkinSelected);
            EventManager.instance.onItemSubScrollSelected.AddListener(OnItemSubScrollSelected);
            EventManager.instance.onItemEquipped.AddListener(OnItemEquipped);
            EventManager.instance.onPlayerItemUnlockedEvent.AddListener(OnPlayerItemUnlocked);
        }

        // Converts the sprite's pixel pivot into the normalized pivot a RectTransform expects,
        // e.g. pivot (64, 32) on a 128x128 sprite gives (0.5, 0.25).
        Vector2 pivot = new Vector2(baseImage.sprite.pivot.x / baseImage.sprite.rect.size.x, baseImage.sprite.pivot.y / baseImage.sprite.rect.size.y);
        baseImage.rectTransform.pivot = pivot;

        if (useRibbon3D)
        {
            ribbonImage.gameObject.SetActive(false);
        }

        UpdateRibbon3DPosition();

		if(updateEquipmentSetOnEnable)
		{
        	// Only queues the slots; the images change on the next LateUpdate.
        	UpdateAllEquipmentSet();
		}
    }
  
    void OnDisable ()
    {
        // Listeners are removed whatever listenToScroll was at enable time.
        EventManager.instance.onItemScrollSelected.RemoveListener(OnItemScrollSelected);
        EventManager.instance.onItemSkinSelected.RemoveListener(OnItemSkinSelected);
        EventManager.instance.onItemSubScrollSelected.RemoveListener(OnItemSubScrollSelected);
        EventManager.instance.onItemEquipped.RemoveListener(OnItemEquipped);
        EventManager.instance.onPlayerItemUnlockedEvent.RemoveListener(OnPlayerItemUnlocked);

        // The 3D ribbon is a separate scene object found by tag, so it is hidden explicitly when
        // this preview is disabled.
        if (_ribbon3D != null)
        {
            _ribbon3D.EnableRibbon(false);
        }
    }

    /// <summary>
    /// Queues the player's equipped item for every slot, replacing any browsed item still pending.
    /// </summary>
    public void UpdateAllEquipmentSet()
    {
        SetWeapon(PlayerStats.instance.equippedWeapon);
        SetBandana(PlayerStats.instance.equippedBandana);
        SetGlasses(PlayerStats.instance.equippedGlasses);
        SetTrunk(PlayerStats.instance.equippedTrunk);
        SetArmor(PlayerStats.instance.equippedArmor);
        SetLegs(PlayerStats.instance.equippedLegs);
        SetBoots(PlayerStats.instance.equippedBoots);
        SetHead(PlayerStats.instance.equippedHead);
    }

    public void UpdateRibbon3DPosition()
    {
        if (useRibbon3D)
        {
            // Searched on every call, including every LateUpdate; without a tagged object the 3D
            // ribbon is skipped.
            var bandanaGo = GameObject.FindGameObjectWithTag("PreviewBandana");
            _ribbon3D = bandanaGo != null ? bandanaGo.GetComponent<Ribbon3D>() : null;

            if (_ribbon3D != null)
            {
                // z is zeroed next so the ribbon sits on the z = 0 plane whatever depth the
                // conversion returns.
                Vector3 pos = Camera.main.ScreenToWorldPoint(ribbon3DDummy.position);
                pos.z = 0;
                _ribbon3D.EnableRibbon(true);
                _ribbon3D.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Routes the equipment to the slot matching its item type; a type with no case here is
    /// ignored, and equipment and its item must be non-null.
    /// </summary>
    public void SetEquipment(PlayerStats.PlayerEquipment equipment)
    {
        PlayerItemData.Type type = equipment.item.GetItemType();
        switch(type)
        {
            case PlayerItemData.Type.Armor:
            {
                SetArmor(equipment);
                break;
            }
            case PlayerItemData.Type.Bandana:
            {
                SetBandana(equipment);
                break;
            }
            case PlayerItemData.Type.Boots:
            {
                SetBoots(equipment);
                break;
            }
            case PlayerItemData.Type.Glasses:
            {
                SetGlasses(equipment);
                break;
            }
            case PlayerItemData.Type.Head:
            {
                SetHead(equipment);
                break;
            }
            case PlayerItemData.Type.Legs:
            {
                SetLegs(equipment);
                break;
            }
            case PlayerItemData.Type.Trunk:
            {
                SetTrunk(equipment);
                break;
            }
            case PlayerItemData.Type.Weapon:
            {
                SetWeapon(equipment);
                break;
            }
        }
    }

    /// <summary>
    /// The Set* helpers only store the value; drawing waits for LateUpdate.
    /// </summary>
    private void SetWeapon(PlayerStats.PlayerEquipment equipment)
    {
        _weaponToUpdate = equipment;
    }

    private void SetBandana(PlayerStats.PlayerEquipment equipment)
    {
        _bandanaToUpdate = equipment;
    }

    private void SetGlasses(PlayerStats.PlayerEquipment equipment)
    {
        _glassesToUpdate = equipment;
    }

    private void SetTrunk(PlayerStats.PlayerEquipment equipment)
    {
        _trunkToUpdate = equipment;
    }

    private void SetArmor(PlayerStats.PlayerEquipment equipment)
    {
        _armorToUpdate = equipment;
    }

    private void SetLegs(PlayerStats.PlayerEquipment equipment)
    {
        _legsToUpdate = equipment;
    }

    private void SetBoots(PlayerStats.PlayerEquipment equipment)
    {
        _bootsToUpdate = equipment;
    }

    private void SetHead(PlayerStats.PlayerEquipment equipment)
    {
        _headToUpdate = equipment;
    }

    /// <summary>
    /// Runs after every Update, so several events in one frame cause a single redraw per slot using
    /// the last value stored.
    /// </summary>
    void LateUpdate()
    {
        UpdateRibbon3DPosition();

        // An inactive image leaves the pending value in place so it is drawn once the image
        // becomes active.
        if (_weaponToUpdate != null && weaponPreviewImage.gameObject.activeInHierarchy)
        {
            weaponPreviewImage.sprite = _weaponToUpdate.item.GetPreviewSpriteBySkin(_weaponToUpdate.skin);
            weaponPreviewImage.material = _weaponToUpdate.item.GetPreviewMaterialBySkin(_weaponToUpdate.skin);
            FitPreviewImage(weaponPreviewImage);
            CheckEquipAlert(_weaponToUpdate, weaponPreviewImage);
            _weaponToUpdate = null;
        }

        if (_bandanaToUpdate != null && bandanaPreviewImage.gameObject.activeInHierarchy)
        {
            bandanaPreviewImage.sprite = _bandanaToUpdate.item.GetPreviewSpriteBySkin(_bandanaToUpdate.skin);
            bandanaPreviewImage.material = _bandanaToUpdate.item.GetPreviewMaterialBySkin(_bandanaToUpdate.skin);
            FitPreviewImage(bandanaPreviewImage);
            CheckEquipAlert(_bandanaToUpdate, bandanaPreviewImage);
            // Only the bandana slot drives the ribbon color, for both the flat and the 3D ribbon.
            ribbonImage.color = _bandanaToUpdate.item.GetRibbonColorBySkin(_bandanaToUpdate.skin);
            if (_ribbon3D != null)
            {
                _ribbon3D.SetColor(ribbonImage.color);
            }
            _bandanaToUpdate = null;
        }

        if (_glassesToUpdate != null && glassesPreviewImage.gameObject.activeInHierarchy)
        {
            glassesPreviewImage.sprite = _glassesToUpdate.item.GetPreviewSpriteBySkin(_glassesToUpdate.skin);
            glassesPreviewImage.material = _glassesToUpdate.item.GetPreviewMaterialBySkin(_glassesToUpdate.skin);
            FitPreviewImage(glassesPreviewImage);
            CheckEquipAlert(_glassesToUpdate, glassesPreviewImage);
            _glassesToUpdate = null;
        }

        if (_trunkToUpdate != null && trunkPreviewImage.gameObject.activeInHierarchy)
        {
            trunkPreviewImage.sprite = _trunkToUpdate.item.GetPreviewSpriteBySkin(_trunkToUpdate.skin);
            trunkPreviewImage.material = _trunkToUpdate.item.GetPreviewMaterialBySkin(_trunkToUpdate.skin);
            FitPreviewImage(trunkPreviewImage);
            CheckEquipAlert(_trunkToUpdate, trunkPreviewImage);
            _trunkToUpdate = null;
        }

        if (_armorToUpdate != null && armorPreviewImage.gameObject.activeInHierarchy)
        {
            armorPreviewImage.sprite = _armorToUpdate.item.GetPreviewSpriteBySkin(_armorToUpdate.skin);
            armorPreviewImage.material = _armorToUpdate.item.GetPreviewMaterialBySkin(_armorToUpdate.skin);
            FitPreviewImage(armorPreviewImage);
            CheckEquipAlert(_armorToUpdate, armorPreviewImage);
            _armorToUpdate = null;
        }

        if (_legsToUpdate != null && legsPreviewImage.gameObject.activeInHierarchy)
        {
            legsPreviewImage.sprite = _legsToUpdate.item.GetPreviewSpriteBySkin(_legsToUpdate.skin);
            legsPreviewImage.material = _legsToUpdate.item.GetPreviewMaterialBySkin(_legsToUpdate.skin);
            FitPreviewImage(legsPreviewImage);
            CheckEquipAlert(_legsToUpdate, legsPreviewImage);
            _legsToUpdate = null;
        }

        if (_bootsToUpdate != null && bootsPreviewImage.gameObject.activeInHierarchy)
        {
            bootsPreviewImage.sprite = _bootsToUpdate.item.GetPreviewSpriteBySkin(_bootsToUpdate.skin);
            bootsPreviewImage.material = _bootsToUpdate.item.GetPreviewMaterialBySkin(_bootsToUpdate.skin);
            FitPreviewImage(bootsPreviewImage);
            CheckEquipAlert(_bootsToUpdate, bootsPreviewImage);
            _bootsToUpdate = null;
        }

        if (_headToUpdate != null && headPreviewImage.gameObject.activeInHierarchy)
        {
            headPreviewImage.sprite = _headToUpdate.item.GetPreviewSpriteBySkin(_headToUpdate.skin);
            headPreviewImage.material = _headToUpdate.item.GetPreviewMaterialBySkin(_headToUpdate.skin);
            FitPreviewImage(headPreviewImage);
            CheckEquipAlert(_headToUpdate, headPreviewImage);
            _headToUpdate = null;
        }
    }

    /// <summary>
    /// Needs _item set first, because SetEquipment reads the item's type to pick the slot.
    /// </summary>
    private void UpdateEquipment()
    {
        PlayerStats.PlayerEquipment equip = new PlayerStats.PlayerEquipment(_item, _skin);
        SetEquipment(equip);
    }

    #region Events

    private void OnItemScrollSelected (PlayerItemData item)
    {
        // Shows the skin the player already has on this item if there is one, otherwise the item's
        // default skin.
        PlayerStats.PlayerEquipment ownedEquipment = PlayerStats.instance.GetEquipmentByEquippedItem(item);
        _item = item;
        if (ownedEquipment != null && ownedEquipment.skin != null)
        {
            _skin = ownedEquipment.skin;
        }
        else
        {
            _skin = _item.GetDefaultSkin();
        }
        UpdateEquipment();
    }
  
    private void OnItemSkinSelected(PlayerItemData.PlayerItemSkin skin)
    {
        _skin = skin;
        UpdateEquipment();
    }

    /// <summary>
    /// Any category change resets the preview to the equipped set, whatever the type.
    /// </summary>
    private void OnItemSubScrollSelected(PlayerItemData.Type type)
    {
        UpdateAllEquipmentSet();
    }

    /// <summary>
    /// Re-queues the browsed item so its glow is recomputed once its equip state changes.
    /// </summary>
    private void OnItemEquipped(PlayerItemData item)
    { 
        if (_item == item)
        {
            UpdateEquipment();
        }
    }

    /// <summary>
    /// Unlocking changes the locked test in CheckEquipAlert, so the browsed item is redrawn.
    /// </summary>
    private void OnPlayerItemUnlocked(PlayerItemData item)
    {
        if (_item == item)
        {
            UpdateEquipment();
        }
    }

    #endregion

    /// <summary>
    /// Hides the layer when it has no sprite. Otherwise it takes the sprite's native size and is
    /// scaled by the same factor the base image uses for its own sprite. It also gets its sprite's
    /// pivot and the base image's position, so the pivot points line up.
    /// </summary>
    private void FitPreviewImage(Image img)
    {
        Sprite previewCap = img.sprite;
        
        if (previewCap == null)
        {
            img.enabled = false;
        }
        else
        {
            img.enabled = true;
            Sprite baseCap = baseImage.sprite;

            img.preserveAspect = true;
            img.SetNativeSize();

            RectTransform baseRect = baseImage.rectTransform;
            // Example: a base rect of 256x300 showing a 512x512 sprite gives min(0.5, 0.586) =
            // 0.5, so each layer is drawn at half its native size.
            float capScaleFactor = Mathf.Min(baseRect.rect.width / baseCap.rect.width, baseRect.rect.height / baseCap.rect.height);

            img.rectTransform.localScale = Vector3.one * capScaleFactor;
            img.rectTransform.pivot = new Vector2(previewCap.pivot.x / previewCap.rect.size.x, previewCap.pivot.y / previewCap.rect.size.y);
            img.rectTransform.position = baseImage.rectTransform.position;

            UITools.AnchorsToCorners(img.rectTransform, baseRect);
        }
    }

    /// <summary>
    /// Destroys every child of the preview image, then adds a glow copy only when glowOnUnequipped
    /// is set and the item is unlocked but not equipped with this skin.
    /// </summary>
    private void CheckEquipAlert(PlayerStats.PlayerEquipment equipment, Image previewImage)
    {
        //remove self-instantiated glowImage
        previewImage.transform.DestroyChildren();
        
        //if this equipment is unlocked but unequipped
        if (glowOnUnequipped && !equipment.item.GetProgress().locked && !PlayerStats.instance.IsEquipped(equipment.item, equipment.skin))
        {
            //setup equipped feedback
            Image glowImage = GameObject.Instantiate(previewImage, previewImage.transform);
            // The clone starts with the parent's scale, so it is reset to one and the parent's
            // scale is not applied twice.
            glowImage.transform.localScale = Vector3.one;
            glowImage.rectTransform.pivot = new Vector2(0.5f, 0.5f);
            // Anchors 0 to 1 stretch the glow over its parent's rect.
            glowImage.rectTransform.anchorMax = Vector2.one;
            glowImage.rectTransform.anchorMin = Vector2.zero;
            glowImage.material = unequippedMaterial;
            // Warm tint with alpha 0, so the loop starts by fading in.
            glowImage.color = new Color(1f, 0.85f, 0.5f, 0f);
            
            //tween pulsate it
            Sequence seq = DOTween.Sequence();
            // Fades to 0.3 alpha over 0.8 seconds and back to 0 over 0.8 seconds, a 1.6 second
            // pulse.
            seq.Append(glowImage.DOFade(0.3f, 0.8f));
            seq.Append(glowImage.DOFade(0, 0.8f));
            // -1 repeats the sequence indefinitely.
            seq.SetLoops(-1);
        }
    }
}
