/*
 * Badge that shows either the new image or the upgrade image, chosen by isUpgrade; both the setter
 * and OnEnable reapply the choice, so it holds after reactivation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotification : MonoBehaviour
{
    public Image imageGlow;
    public Image imageNew;
    public Image imageUpgrade;

    private bool _isUpgrade = false;

    public bool isUpgrade
    {
        get
        {
            return _isUpgrade;
        }
        set
        {
            _isUpgrade = value;
            UpdateInfo();
        }
    }
    
    void OnEnable()
    {
        UpdateInfo();
    }

    void UpdateInfo()
    {
        imageNew.gameObject.SetActive(!_isUpgrade);
        imageUpgrade.gameObject.SetActive(_isUpgrade);
    }
}
