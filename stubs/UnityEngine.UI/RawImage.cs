// Stands in for Unity UI's RawImage: holds its texture.
namespace UnityEngine.UI
{
	public class RawImage : Graphic
	{
		public Texture texture;
	}
}
