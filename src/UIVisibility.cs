using UnityEngine;

/// <summary>
/// Required on UIBlackMarket's object. Nothing in the game reads it, so it holds nothing.
/// </summary>
public class UIVisibility : MonoBehaviour
{
}
