/*
 * Registers this object's transform with EventManager as a back-button inhibitor while enabled,
 * and removes it when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AndroidBackButtonInhibitor : MonoBehaviour
{
    void OnEnable()
    {
        EventManager.instance.AddAndroidBackButtonInhibitor(transform);
    }

    void OnDisable()
    {
        EventManager.instance.RemoveAndroidBackButtonInhibitor(transform);
    }
}
