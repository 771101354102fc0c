using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

namespace Syrevia
{
	/// <summary>
	/// Row of the trade history: date, what was traded, its price and its code.
	/// </summary>
	public class MobileCardListEntity : MonoBehaviour
	{
		public Text txtDate;
		public Text txtName;
		public Text txtCash;
		public Text txtCode;

		public void SetInfo(JSONNode item)
		{
			txtDate.text = item["createdDate"].Value;
			txtName.text = item["title"].Value;
			txtCash.text = Commons.GetFriendlyNumber(item["amount"].AsDouble) + " KRAO";
			txtCode.text = item["code"].Value;
		}

		public void SetInfoNone()
		{
			txtDate.text = string.Empty;
			txtName.text = string.Empty;
			txtCash.text = string.Empty;
			txtCode.text = string.Empty;
		}
	}
}
