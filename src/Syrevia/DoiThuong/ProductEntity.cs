using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Syrevia
{
	/// <summary>
	/// Row of a gift product on the trade screen.
	/// </summary>
	public class ProductEntity : MonoBehaviour
	{
		public Text txtName;
		public Text txtCash;
		public Image imgAvatar;

		public string CommodityCode { get; private set; }

		/// <summary>
		/// Fills the row, then downloads the avatar; a failed download leaves the image as it is.
		/// </summary>
		public IEnumerator SetInfo(string name, double price, string avatarUrl, string commodityCode)
		{
			CommodityCode = commodityCode;
			txtName.text = name;
			txtCash.text = Commons.GetFriendlyNumber(price) + " KRAO";

			WWW www = new WWW(avatarUrl);
			yield return www;

			if (www.error == null)
			{
				Texture2D texture = www.texture;
				imgAvatar.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
		}
	}
}
