using UnityEngine.UI;

/// <summary>
/// Gradient effect on a text; UIFormButton switches it on or off for featured buttons. Nothing is
/// drawn here, so it holds only its enabled state.
/// </summary>
public class UIGradient : BaseMeshEffect
{
}
