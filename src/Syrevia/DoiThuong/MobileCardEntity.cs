using UnityEngine;
using UnityEngine.UI;

namespace Syrevia
{
	/// <summary>
	/// Row of a phone card on the trade screen.
	/// </summary>
	public class MobileCardEntity : MonoBehaviour
	{
		public Text txtProvider;
		public Text txtVndCash;
		public Text txtKmkCash;

		private string provider;

		public void SetInfo(string provider, double vndCash, double kmkCash, string commodityCode)
		{
			this.provider = provider;
			txtProvider.text = provider;
			txtVndCash.text = Commons.GetFriendlyNumber(vndCash) + " VND";
			txtKmkCash.text = Commons.GetFriendlyNumber(kmkCash) + " KRAO";
		}

		/// <summary>
		/// Shows the row only when the chosen provider is its own.
		/// </summary>
		public void SetActive(string provider)
		{
			gameObject.SetActive(this.provider == provider);
		}
	}
}
