/*
 * Reports that the iOS native prompt can't be shown and makes review requests do nothing.
 */
using UnityEngine;

public class NativeReviewRequest
{
	public static bool CanShowIOSNativePrompt()
	{
		return false;
	}

	public static void RequestReview()
	{
	}
}
