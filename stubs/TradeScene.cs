// Stand-in for the Unity scene and prefabs of the trade screen, which are editor files: it builds the
// screen's GameObjects in code, wired to King7DoiThuong as the editor would, with the ModalPanel and
// Waiting objects, and registers the three prefabs for Resources.Load. Read lists what is on screen.
using System.Collections.Generic;
using Syrevia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class TradeScene
{
	/// <summary>Builds the scene; its root holds King7DoiThuong. Log in first: its Awake asks for the config.</summary>
	public static GameObject Load()
	{
		Resources.prefabs["Prefaps/DoiThuong/MobileCardEntity"] = () =>
		{
			GameObject go = Row("MobileCard", true);
			MobileCardEntity e = go.AddComponent<MobileCardEntity>();
			e.txtProvider = Label(go, "");
			e.txtVndCash = Label(go, "");
			e.txtKmkCash = Label(go, "");
			return go;
		};
		Resources.prefabs["Prefaps/DoiThuong/ProductEntity"] = () =>
		{
			GameObject go = Row("Product", true);
			ProductEntity e = go.AddComponent<ProductEntity>();
			e.txtName = Label(go, "");
			e.txtCash = Label(go, "");
			e.imgAvatar = Node("Avatar", go).AddComponent<Image>();
			return go;
		};
		Resources.prefabs["Prefaps/DoiThuong/TradeHistoryItem"] = () =>
		{
			GameObject go = Row("TradeHistoryItem", false);
			MobileCardListEntity e = go.AddComponent<MobileCardListEntity>();
			e.txtDate = Label(go, "");
			e.txtName = Label(go, "");
			e.txtCash = Label(go, "");
			e.txtCode = Label(go, "");
			return go;
		};

		GameObject root = new GameObject("Canvas");
		King7DoiThuong k = null;

		GameObject main = Node("MainPanel", root);
		main.SetActive(false);
		GameObject mainBackground = Node("MainBackground", main);
		Label(mainBackground, "ĐỔI THƯỞNG");
		Button[] tab = { Tab(mainBackground, "Đổi thẻ", () => k.OnTabChange(0)), Tab(mainBackground, "Đổi quà", () => k.OnTabChange(1)), Tab(mainBackground, "Lịch sử", () => k.OnTabChange(2)) };
		Btn(mainBackground, "Đóng", () => k.Close());
		GameObject noItem = Node("NoItem", mainBackground);
		Label(noItem, "Chưa có vật phẩm nào");
		GameObject doiThe = Node("DoiThe", mainBackground);
		Button[] tabDoiThe = { Tab(doiThe, "MB", () => k.OnDoiTheChangeTab("MB")), Tab(doiThe, "VT", () => k.OnDoiTheChangeTab("VT")), Tab(doiThe, "VN", () => k.OnDoiTheChangeTab("VN")), Tab(doiThe, "BIT", () => k.OnDoiTheChangeTab("BIT")) };
		GameObject cardList = Node("CardList", doiThe);
		GameObject doiQua = Node("DoiQua", mainBackground);
		GameObject productList = Node("ProductList", doiQua);
		GameObject lichSu = Node("LichSu", mainBackground);
		GameObject tradeList = Node("TradeList", lichSu);

		GameObject cardPanel = Node("MobileCardPanel", root);
		cardPanel.SetActive(false);
		GameObject cardBackground = Node("MobileCardBackground", cardPanel);
		Text[] cardTexts = { Label(cardBackground, ""), Label(cardBackground, ""), Label(cardBackground, ""), Label(cardBackground, "") };
		Image cardProvider = Node("Provider", cardBackground).AddComponent<Image>();
		Btn(cardBackground, "Đóng", () => k.MobileCard_Close());

		GameObject productPanel = Node("ProductPanel", root);
		productPanel.SetActive(false);
		GameObject productBackground = Node("ProductBackground", productPanel);
		Text productName = Label(productBackground, "");
		Image productAvatar = Node("Avatar", productBackground).AddComponent<Image>();
		Text productCode = Label(productBackground, "");
		Btn(productBackground, "Đóng", () => k.Product_Close());

		GameObject modal = Node("ModalPanel", root);
		ModalPanel m = modal.AddComponent<ModalPanel>();
		m.txtTitle = Label(modal, "");
		m.txtMessage = Label(modal, "");
		m.btnOk = Btn(modal, "", null);
		m.txtOk = m.btnOk.GetComponent<Text>();
		m.btnCancel = Btn(modal, "", null);
		m.txtCancel = m.btnCancel.GetComponent<Text>();

		Label(root, "Đang xử lý...").gameObject.AddComponent<Waiting>();

		k = root.AddComponent<King7DoiThuong>();
		k.goMainPanel = main;
		k.goMainBackground = mainBackground;
		k.tab = tab;
		k.cntNoItem = noItem;
		k.cntDoiThe = doiThe;
		k.cntDoiQua = doiQua;
		k.cntLichSu = lichSu;
		k.cntDoiThe_CardListHolder = cardList;
		k.cntDoiQua_ProductListHolder = productList;
		k.cntLichSu_TradeListHolder = tradeList;
		k.tabDoiThe = tabDoiThe;
		k.goMobileCardPanel = cardPanel;
		k.goMobileCardBackground = cardBackground;
		k.txtMC_Cash = cardTexts[0];
		k.txtMC_Serial = cardTexts[1];
		k.txtMC_Code = cardTexts[2];
		k.txtMC_Expire = cardTexts[3];
		k.imgMC_Provider = cardProvider;
		k.goProductPanel = productPanel;
		k.goProductBackground = productBackground;
		k.txtPName = productName;
		k.imgPAvatar = productAvatar;
		k.txtPCode = productCode;
		return root;
	}

	/// <summary>
	/// The active texts in scene order; an active button is one line "[N] its texts", N counting from 1.
	/// </summary>
	public static List<string> Read(GameObject root, out List<Button> buttons)
	{
		List<string> lines = new List<string>();
		buttons = new List<Button>();
		Walk(root.transform, lines, buttons);
		return lines;
	}

	static void Walk(Transform t, List<string> lines, List<Button> buttons)
	{
		if (!t.gameObject.activeSelf)
			return;
		Button button = t.GetComponent<Button>();
		List<string> into = button == null ? lines : new List<string>();
		Text text = t.GetComponent<Text>();
		if (!string.IsNullOrEmpty(text?.text))
			into.Add(text.text);
		for (int i = 0; i < t.childCount; i++)
			Walk(t.GetChild(i), into, buttons);
		if (button != null)
		{
			buttons.Add(button);
			lines.Add("[" + buttons.Count + "] " + string.Join(" | ", into));
		}
	}

	static GameObject Node(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	static Text Label(GameObject parent, string text)
	{
		Text t = Node("Text", parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject Row(string name, bool button)
	{
		GameObject go = new GameObject(name);
		if (button)
			go.AddComponent<Button>();
		return go;
	}

	static Button Btn(GameObject parent, string text, UnityAction onClick)
	{
		GameObject go = Node(text, parent);
		go.AddComponent<Text>().text = text;
		Button b = go.AddComponent<Button>();
		if (onClick != null)
			b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>A tab button; its first child is the selected marker.</summary>
	static Button Tab(GameObject parent, string text, UnityAction onClick)
	{
		Button b = Btn(parent, text, onClick);
		Label(b.gameObject, "✓").gameObject.SetActive(false);
		return b;
	}
}
