/*
 * Review prompt with five star buttons: choosing a rating lights the stars up to it, enables
 * voting and hides the help arrow. Voting always marks the game as reviewed and saves, but only
 * opens the store page for ratings of 3 or more.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class UIReviewGamePanelInteractive : UIForm
{

	public Sprite spriteStarOff;
	public Sprite spriteStarOn;
	public Image imageStar1;
	public Image imageStar2;
	public Image imageStar3;
	public Image imageStar4;
	public Image imageStar5;
	public Button buttonVote;
	public Transform helpArrow;

	int _stars;

	void Start()
	{
		// Voting stays blocked until a star is chosen, since _stars starts at 0.
		buttonVote.interactable = false;
	}

	public void OnStarButtonClicked(int numStars)
	{
		// The first star is always lit; e.g. 3 lights stars 1–3 and dims 4–5.
		imageStar1.sprite = spriteStarOn;
		imageStar2.sprite = numStars >= 2 ? spriteStarOn : spriteStarOff;
		imageStar3.sprite = numStars >= 3 ? spriteStarOn : spriteStarOff;
		imageStar4.sprite = numStars >= 4 ? spriteStarOn : spriteStarOff;
		imageStar5.sprite = numStars >= 5 ? spriteStarOn : spriteStarOff;

		_stars = numStars;
		buttonVote.interactable = true;

		helpArrow.gameObject.SetActive(false);
	}


	public void OnReviewButtonClicked()
	{
		DeltaDNAManager.SendUseGUIEvent("votar_tienda");

		// redirect to store if more than 3 stars
		if (_stars >= 3)
		{
			Application.OpenURL("market://details?id=" + Application.identifier);
		}

		PlayerStats.instance.gameReviewed = true;
		PlayerStats.instance.Save();

		PopForm();
	}
}
