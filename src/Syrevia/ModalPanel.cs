using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Syrevia
{
	/// <summary>
	/// The scene's message dialog. Each button closes it, then runs its action, if any.
	/// </summary>
	public class ModalPanel : MonoBehaviour
	{
		public Text txtTitle;
		public Text txtMessage;
		public Button btnOk;
		public Button btnCancel;
		public Text txtOk;
		public Text txtCancel;

		private static ModalPanel modalPanel;

		void Awake()
		{
			modalPanel = this;
			gameObject.SetActive(false);
		}

		public static ModalPanel Instance()
		{
			return modalPanel;
		}

		public void Show(string message)
		{
			Show(message, "Thông báo", true, "OK", string.Empty, null, null);
		}

		/// <summary>
		/// With okOnly the cancel button is hidden.
		/// </summary>
		public void Show(string message, string title, bool okOnly, string okText, string cancelText, UnityAction onOk, UnityAction onCancel)
		{
			txtMessage.text = message;
			txtTitle.text = title;
			txtOk.text = okText;
			txtCancel.text = cancelText;
			Bind(btnOk, onOk);
			Bind(btnCancel, onCancel);
			btnCancel.gameObject.SetActive(!okOnly);
			gameObject.SetActive(true);
		}

		private void Bind(Button button, UnityAction action)
		{
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() => gameObject.SetActive(false));
			if (action != null)
				button.onClick.AddListener(action);
		}
	}
}
