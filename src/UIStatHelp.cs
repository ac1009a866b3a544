/*
 * A single shared tooltip, reached through MenuManager.instance.statHelp by the static helpers. It
 * shows the icon and description of a stat or a skill, placing its icon over the icon that was
 * tapped. The next click or touch anywhere hides it. CheckSize narrows the text box when it would
 * run past the left edge of the screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIStatHelp : MonoBehaviour
{
    public Image statIcon;
    public Text text;
    public RectTransform textContainer;
    public CanvasAnimation canvasAnimation;

    private bool _initialized;
    /// <summary>
    /// The fallback size is replaced on the first enable with the container's real size, and every
    /// later show resets to that size.
    /// </summary>
    private Vector2 _textContainerOrigSize = new Vector2(320f, 140f);

    private void OnEnable()
    {
        if (!_initialized)
        {
            _textContainerOrigSize = textContainer.rect.size;
            _initialized = true;
        }
    }

    public static void ShowStatHelp(StatData.Type statType, RectTransform container)
    {
        MenuManager.instance.statHelp.ShowStat(statType, container);
    }

    public static void ShowSkillHelp(SkillData skill, RectTransform container)
    {
        MenuManager.instance.statHelp.ShowSkill(skill, container);
    }

    private void CopyIconRectTransform(RectTransform source)
    {
        statIcon.rectTransform.anchoredPosition = source.anchoredPosition;
        statIcon.rectTransform.sizeDelta = source.sizeDelta;
        statIcon.rectTransform.eulerAngles = source.eulerAngles;
        // position is copied last, so the world position wins over the anchoredPosition set above.
        statIcon.rectTransform.position = source.position;
    }

    public void ShowStat(StatData.Type statType, RectTransform container)
    {
        StatData data = InventoryData.instance.GetStatByType(statType);
        statIcon.sprite = data.icon;
        text.text = data.GetLocalizedDescription();
        gameObject.SetActive(true);
        CopyIconRectTransform(container);
        // The animation stays off while the size is worked out, and CheckSize turns it back on
        // afterwards.
        canvasAnimation.enabled = false;
        StartCoroutine(CheckSize());
    }

    public void ShowSkill(SkillData skill, RectTransform container)
    {
        statIcon.sprite = skill.icon;
        text.text = skill.GetLocalizedDescription();
        gameObject.SetActive(true);
        CopyIconRectTransform(container);
        canvasAnimation.enabled = false;
        StartCoroutine(CheckSize());
    }

    private void Update()
    {
        // touchCount stays above zero for as long as a finger is down, so any touch closes the
        // tooltip.
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            gameObject.SetActive(false);
        }
    }

    private IEnumerator CheckSize()
    {
        textContainer.localScale = Vector3.one;
        textContainer.sizeDelta = _textContainerOrigSize;
        Transform parentTransform = textContainer.parent;
        textContainer.SetParent(textContainer.root);
        Vector3[] corners = new Vector3[4];
        // Corner 0 is bottom-left and corner 2 is top-right. Comparing x with 0 treats world x as
        // screen x.
        textContainer.GetWorldCorners(corners);
        if (corners[0].x < 0) // if the leftmost corner is off the screen
        {
            Vector2 origSize = textContainer.rect.size;
            float width = corners[2].x - corners[0].x;

            // The width shrinks to the part that is on screen, converted to local units. For
            // example, corners at -50 and 270 with a local width of 320 give 270*(320/320) = 270.
            textContainer.sizeDelta = new Vector2(corners[2].x * (origSize.x / width), _textContainerOrigSize.y);
        }
        else
        {
            textContainer.sizeDelta = _textContainerOrigSize;
        }
        textContainer.SetParent(parentTransform);
        canvasAnimation.enabled = true;
        yield return null;
    }
}
