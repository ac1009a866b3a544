/*
 * At Start, replaces the Image's sprite with a cropped copy whose aspect ratio matches the Image's
 * rect.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ImageCrop : MonoBehaviour
{
    public Image image;

    void Start()
    {
        var img = image.sprite;
        if (img != null)
        {
            var rt = image.GetComponent<RectTransform>();

            if (rt.rect.width > 0)
            {
                if (rt.rect.height > 0)
                {
                    float ratioImageRect = rt.rect.width / rt.rect.height;
                    float ratioImage = img.rect.width / img.rect.height;

                    // The crop keeps the rect's x and y, so it starts at the sprite's lower-left
                    // corner. Example: a 200x100 rect on a 100x100 sprite gives ratios 2 and 1, so
                    // the height becomes 50.
                    Rect newRect = new Rect(img.rect);
                    if (ratioImageRect < ratioImage)
                        newRect.width *= ratioImageRect / ratioImage;
                    else
                        newRect.height *= ratioImage / ratioImageRect;

                    Sprite newImg = Sprite.Create(img.texture, newRect, img.pivot);
                    image.sprite = newImg;
                }
            }
        }
    }
}
