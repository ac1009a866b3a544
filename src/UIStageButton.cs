/*
 * A campaign stage button. In Start it labels itself "region-order", shows the region background
 * and the stage icon, and lights up to three stars for the missions completed. When locked it
 * hides the stars, shows a lock and disables interaction. stage and locked must be set before
 * Start runs. A click raises onStageSelected with the stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageButton : MonoBehaviour
{
    public StageData stage;

    public bool locked;

    public Button button;
    public Text buttonText;
    public Image regionBackground;
    public Image stageIcon;
    public Image star1;
    public Image star2;
    public Image star3;
    public Image lockImage;
    public Sprite starOn;
    public Sprite starOff;

    public CanvasGroup canvasGroup;

    private void Start()
    {
        buttonText.text = string.Format("{0}-{1}", stage.campaign.region, stage.campaign.order);
        regionBackground.sprite = InventoryData.instance.GetRegionByOrder(stage.campaign.region).previewBackground;
        stageIcon.sprite = stage.GetSmallIcon();
        PlayerStats.StageCampaignProgress progress = stage.GetCampaignProgress();

        // Stars count completed missions, not which ones are done. With missions 1 and 3 complete,
        // starsCompleted is 2, so star1 and star2 show starOn and star3 shows starOff.
        int starsCompleted = 0;
        if (progress.mission1Completed) starsCompleted++;
        if (progress.mission2Completed) starsCompleted++;
        if (progress.mission3Completed) starsCompleted++;
        
        star1.sprite = starsCompleted >= 1 ? starOn : starOff;
        star2.sprite = starsCompleted >= 2 ? starOn : starOff;
        star3.sprite = starsCompleted >= 3 ? starOn : starOff;

        // Locking works through the CanvasGroup rather than the Button.
        canvasGroup.interactable = !locked;
        star1.gameObject.SetActive(!locked);
        star2.gameObject.SetActive(!locked);
        star3.gameObject.SetActive(!locked);
        lockImage.gameObject.SetActive(locked);
        
        regionBackground.material.mainTextureOffset = new Vector2(.4f, .4f);
    }
    
    public void OnClick()
    {
        // Only stages of region 1 send the analytics level-select call, with the stage's order,
        // before the selection event is raised.
        if(stage.campaign.region == 1) { DeltaDNAManager.SendFTUELevelSelect(stage.campaign.order); }
        EventManager.instance.onStageSelected.Invoke(stage);
    }
}
