/*
 * Cycles the sprite's color through the colors list in order, tintDuration per color, repeating
 * forever. An empty list gives an empty looping sequence.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class TweenTint : MonoBehaviour
{
    public List<Color> colors = new List<Color>();
    public float tintDuration = 0.1f;

    void Start()
    {
        var _image = GetComponent<SpriteRenderer>();

        var s = DOTween.Sequence();

        for (int i = 0; i < colors.Count; i++)
        {
            s.Append(_image.DOColor(colors[i], tintDuration));
        }
        
        s.SetLoops(-1);
    }
}
