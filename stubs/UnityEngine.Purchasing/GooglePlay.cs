// Stands in for Unity IAP's GooglePlay: the store's name.
namespace UnityEngine.Purchasing
{
	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}
}
