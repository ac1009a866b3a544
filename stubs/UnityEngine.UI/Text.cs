// Stands in for Unity UI's Text: the string and its font settings held; nothing laid out or drawn.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public bool resizeTextForBestFit;
		public int resizeTextMaxSize = 40;
	}
}
