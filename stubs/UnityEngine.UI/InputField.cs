// Stands in for Unity UI's InputField: holds its text; no typing.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public string text = "";
	}
}
