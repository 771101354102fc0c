/*
 * Runs a reward-exchange screen where the player spends in-game currency on mobile top-up cards or
 * products, and can view past trades. Awake registers a SmartFox extension-response listener and
 * requests the DOI_THUONG config group, whose keys supply the base URL, the endpoint paths and the
 * minimum balance. Every trade or history fetch first asks the server for a token through
 * GET_TRADE_CARD_TOKEN. OnResponse routes that reply by actionType to a handler, which starts a
 * coroutine that calls base_url plus the matching path with the token as a Bearer header. Show
 * downloads the card and product lists only while isLoaded is false, and the shared _data field
 * holds whichever JSON response was parsed last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Scripts.Network;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SimpleJSON;
using System.Text;

namespace Syrevia
{
	public class King7DoiThuong : MonoBehaviour 
	{
        #region Tab
        // Tab: Mobile Card / Gift / History

        public GameObject goMainPanel;
		public GameObject goMainBackground;
        /// <summary>
        /// OnTabChange uses the position in this array as the tab index that its switch handles,
        /// and treats each button's first child as that button's selected marker.
        /// </summary>
        public Button[] tab;
        public GameObject cntNoItem;
        public GameObject cntDoiThe;
        public GameObject cntDoiQua;
        public GameObject cntLichSu;
        #endregion

        public GameObject cntDoiThe_CardListHolder;
		public GameObject cntDoiQua_ProductListHolder;
		public GameObject cntLichSu_TradeListHolder;

		/// <summary>
		/// OnDoiTheChangeTab turns a provider code into a position in this array, with MB at 0, VT
		/// at 1, VN at 2 and BIT at 3.
		/// </summary>
		public Button[] tabDoiThe; // MB/VT/VN/BIT

		#region Mobile Card Info holder

		public GameObject goMobileCardPanel;
		public GameObject goMobileCardBackground;

		public Text txtMC_Cash;
		public Text txtMC_Serial;
		public Text txtMC_Code;
		public Text txtMC_Expire;
		public Image imgMC_Provider;

		#endregion

		#region Product Info holder

		public GameObject goProductPanel;
		public GameObject goProductBackground;

		public Text txtPName;
		public Image imgPAvatar;
		public Text txtPCode;

		#endregion

		/// <summary>
		/// LoadConfig fills these fields from the server config. Each request URL is base_url
		/// followed by one of the paths, so a path that has not arrived yet produces a URL of only
		/// the base.
		/// </summary>
		private string base_url = String.Empty;
		private string card_list_url = String.Empty;
		private string trade_card_url = String.Empty;
		private string trade_list_url = String.Empty;
		private string product_list_url = String.Empty;
		private string trade_product_url = String.Empty;

		private SmartFox sfs;

		/// <summary>
		/// The list coroutines and the trade coroutines all write their parsed response here. Its
		/// content therefore depends on which request finished last.
		/// </summary>
		private JSONNode _data;
		/// <summary>
		/// Extra balance the player must keep on top of an item's price. It comes from the MIN_CASH
		/// config key and stays 0 until that config arrives.
		/// </summary>
		private double minTradeCash;
		/// <summary>
		/// Set once the product and card lists have been bound, so reopening the screen does not
		/// download them again. A failed download clears it, so reopening tries again.
		/// </summary>
		private bool isLoaded;

		/// <summary>
		/// If the connection manager is not initialized, no listener is registered and no config is
		/// requested. In that case sfs stays null and this component never receives server replies.
		/// </summary>
		private void Awake()
		{
			if(!ConnectionManager.IsInitialized)
				return;
			
			sfs = ConnectionManager.Connection;
			sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnResponse);

			// Clearing the flag makes the first Show download the product and card lists.
			isLoaded = false;
			GetConfig();
		}

		#region Tabs

        /// <summary>
        /// Hides every content panel, including the no-item panel, and marks only the chosen tab.
        /// Index 0 also filters the cards to MB, and index 2 requests a fresh history token. Any
        /// other index leaves every panel hidden.
        /// </summary>
        public void OnTabChange(int idx)
        {
            cntNoItem.SetActive(false);
            cntDoiThe.SetActive(false);
            cntLichSu.SetActive(false);
            cntDoiQua.SetActive(false);


            for (int i = 0; i < tab.Length; i++)
            {
                if (i == idx)
                {
                    tab[i].transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    tab[i].transform.GetChild(0).gameObject.SetActive(false);
                }
            }

            switch (idx)
            {
                case 0:
                    cntDoiThe.SetActive(true);
                    OnDoiTheChangeTab("MB");
                    break;
                case 1:
                    cntDoiQua.SetActive(true);
                    break;
                case 2:
                    cntLichSu.SetActive(true);
                    GetTradeList();
                    break;
            }
        }
		#endregion

		#region ON_CLICK: Chọn đổi loại thẻ

		/// <summary>
		/// The balance must be at least the price plus minTradeCash; for example, a price of 100000
		/// with MIN_CASH 50000 needs 150000. A token is requested only after the player presses OK
		/// in the confirm dialog.
		/// </summary>
		private void TradeCard_OnClick(string commodityCode, double kmkCash, string provider, double vndCash)
		{
			double kmkCashRequire = kmkCash + minTradeCash;

			if (sfs.MySelf.GetVariable("UserCash").GetDoubleValue() < kmkCashRequire)
			{
				ModalPanel.Instance().Show(String.Format("Bạn phải có tối thiểu {0:N0} Krao để đổi thẻ này!!!", kmkCashRequire));
				return;
			}

			// Any code other than these three, such as BIT, leaves the provider name blank in the
			// prompt.
			string sProvider = string.Empty;
			switch (provider) {
			case "VT":
				sProvider = "Viettel";
				break;	
			case "VN":
				sProvider = "Vinaphone";
				break;	
			case "MB":
				sProvider = "Mobifone";
				break;	
			}

			// In this format string {0} is the provider name, {1} is the face value in VND and {2}
			// is the price in the in-game currency.
			string _notice = String.Format("Bạn có chắc chắn muốn dùng {2} KRAO để đổi thẻ {0} mệnh giá {1} VND không?", sProvider, Commons.GetFriendlyNumber(vndCash), Commons.GetFriendlyNumber(kmkCash));
			ModalPanel.Instance().Show(_notice, "Thông báo", false, "OK", "Hủy", delegate() { TradeCardConfirm(commodityCode); }, null);
		}

		/// <summary>
		/// Starts the waiting indicator, which OnResponse stops when the token reply arrives. The
		/// actionType "Trade" routes that reply to TradeCardResponse.
		/// </summary>
		private void TradeCardConfirm(string commodityCode)
		{
			Waiting.Start();

			ISFSObject pars = SFSObject.NewInstance ();
			pars.PutUtfString("id", commodityCode);
			pars.PutUtfString("actionType", "Trade");
			ConnectionManager.SendRequest("GET_TRADE_CARD_TOKEN", pars);
		}
		#endregion

		#region ON_CLICK - Chọn sản phẩm đổi

		/// <summary>
		/// Applies the same balance rule as a card trade: the price plus minTradeCash.
		/// </summary>
		private void TradeProduct_OnClick(string commodityCode, double cash, string pName)
		{
			double kmkCashRequire = cash + minTradeCash;

			if (sfs.MySelf.GetVariable("UserCash").GetDoubleValue() < kmkCashRequire)
			{
				ModalPanel.Instance().Show(String.Format("Bạn phải có tối thiểu {0:N0} Krao để đổi vật phẩm này!!!", kmkCashRequire));
				return;
			}

			string _notice = String.Format("Bạn có chắc chắn muốn dùng {1} KRAO để đổi vật phẩm '{0}' không?", pName, Commons.GetFriendlyNumber(cash));
			ModalPanel.Instance().Show(_notice, "Thông báo", false, "OK", "Hủy", delegate() { TradeProductConfirm(commodityCode); }, null);
		}

		/// <summary>
		/// The actionType "Trade_Product" routes the token reply to TradeProductResponse.
		/// </summary>
		private void TradeProductConfirm(string commodityCode)
		{
			Waiting.Start();

			ISFSObject pars = SFSObject.NewInstance ();
			pars.PutUtfString("id", commodityCode);
			pars.PutUtfString("actionType", "Trade_Product");
			ConnectionManager.SendRequest("GET_TRADE_CARD_TOKEN", pars);
		}


		#endregion

		#region RESPONSE

		/// <summary>
		/// Receives every extension response on the shared connection, not only this screen's. A
		/// GET_CONFIG reply for any other config group is ignored.
		/// </summary>
		private void OnResponse(BaseEvent evt)
		{
			string cmd = evt.Params["cmd"] as string;

			Debug.Log("Received response with command: " + cmd);

			ISFSObject pars = evt.Params["params"] as SFSObject;

			switch (cmd) {
			case "GET_CONFIG":
				string configGroupKey = pars.GetUtfString ("configGroupKey");
				if ("DOI_THUONG".Equals (configGroupKey)) {
					LoadConfig (pars);
				}
				break;

			case "GET_TRADE_CARD_TOKEN":

				string actionType = pars.GetUtfString("actionType");

				if("Trade".Equals(actionType))
				{
					TradeCardResponse(pars);
				}
				else if("TradeList".Equals(actionType))
				{
					TradeListResponse(pars);
				}
				else if("Trade_Product".Equals(actionType))
				{
					TradeProductResponse(pars);
				}

				break;
			}

			// Runs after every command, including unrelated ones. The HTTP coroutines started by
			// the handlers call Waiting.Start again themselves.
			Waiting.Stop ();
		}

		private void GetConfig()
		{
			ISFSObject pars = SFSObject.NewInstance ();
			pars.PutUtfString ("configGroupKey", "DOI_THUONG");
			ConnectionManager.SendRequest ("GET_CONFIG", pars);
		}

		private void LoadConfig(ISFSObject pars)
		{
			List<string> arrConfigKey = new List<string>(pars.GetUtfStringArray ("arrConfigKey"));
			List<string> arrConfigValue = new List<string>(pars.GetUtfStringArray ("arrConfigValue"));
			for (int i = 0; i < arrConfigKey.Count; i++) {
				if ("BASE_URL".Equals (arrConfigKey [i])) {
					this.base_url = arrConfigValue [i];
				} else if ("CARD_LIST_URL".Equals (arrConfigKey [i])) {
					this.card_list_url = arrConfigValue [i];
				} else if ("TRADE_CARD_URL".Equals (arrConfigKey [i])) {
					this.trade_card_url = arrConfigValue [i];
				}  else if ("TRADE_LIST_URL".Equals (arrConfigKey [i])) {
					this.trade_list_url = arrConfigValue [i];
				} else if ("MIN_CASH".Equals (arrConfigKey [i])) {
					this.minTradeCash = Convert.ToDouble(arrConfigValue [i]);
				} else if ("PRODUCT_LIST_URL".Equals (arrConfigKey [i])) {
					this.product_list_url = arrConfigValue [i];
				} else if ("TRADE_PRODUCT_URL".Equals (arrConfigKey [i])) {
					this.trade_product_url = arrConfigValue [i];
				}
			}
		}

		/// <summary>
		/// When status is true, id echoes the commodity code and message carries the token used for
		/// the HTTP call.
		/// </summary>
		private void TradeCardResponse(ISFSObject pars)
		{
			bool _status = pars.GetBool("status");
			if (!_status)
			{
				ModalPanel.Instance().Show("Có lỗi trong quá trình giao dịch. Mời bạn thử lại sau!!!");
				return;
			}

			string commodityCode = pars.GetUtfString("id");
			string token = pars.GetUtfString("message");

			StartCoroutine(_postTradeCard(token, commodityCode));
		}

		/// <summary>
		/// Sends the card trade as a JSON POST authorized by the token, then fills the card popup
		/// from the first card in the response.
		/// </summary>
		IEnumerator _postTradeCard(string token, string commodityCode)
		{
			Waiting.Start();

			string url = this.base_url + this.trade_card_url;

			Dictionary<string,string> postHeader = new Dictionary<string, string>();
			postHeader.Add("Content-Type", "application/json");
			postHeader.Add("Authorization", "Bearer " + token);

			JSONNode postJson = new JSONClass();

			Debug.Log ("commodityCode:" + commodityCode);
			postJson.Add("commodityCode", commodityCode);
			postJson.Add("quantity", "1"); 
			postJson.Add("paidCCY", "KMK"); 
			postJson.Add("userId", sfs.MySelf.GetVariable("UserID").GetStringValue()); 
			// SimpleJSON serializes the quantity as the quoted string "1". This Replace turns that
			// into the bare JSON number 1.
			string sJson = postJson.ToString().Replace("\"1\"", "1");
			byte[] formData = Encoding.UTF8.GetBytes(sJson);

			WWW data = new WWW(url, formData, postHeader);
			yield return data;


			Debug.Log (data);

			if (data.error != null)
			{
				ModalPanel.Instance().Show("Có lỗi trong quá trình giao dịch. Mời bạn thử lại sau!!!");

				Debug.Log(data.error);
				Debug.Log("postJson: " + sJson);
				yield break;
			}
			else
			{
				this._data = JSON.Parse(data.text);

				// Only the first entry of cards is shown. A provider code other than VT, VN or MB
				// keeps whatever sprite was set before.
				JSONNode card = this._data["cards"][0];

				txtMC_Cash.text = Commons.GetFriendlyNumber(card["amount"].AsDouble) + " VND";
				txtMC_Serial.text = "Serial: " + card["serial"].Value;
				txtMC_Code.text = "Mã thẻ: " + card["code"].Value;
				txtMC_Expire.text = "Hết hạn: " + card["expired"].Value;

				string provider = card["provider"].Value;
				switch (provider) {
				case "VT":
					imgMC_Provider.sprite = Resources.Load<Sprite>("Sprites/NapTien/ppup-napkrao-viettel");
					break;
				case "VN":
					imgMC_Provider.sprite = Resources.Load<Sprite>("Sprites/NapTien/ppup-napkrao-vina");
					break;
				case "MB":
					imgMC_Provider.sprite = Resources.Load<Sprite>("Sprites/NapTien/ppup-napkrao-mobi");
					break;			
				}

				_mobileCard_Show();

				Waiting.Stop ();
			}
		}

		private void TradeProductResponse(ISFSObject pars)
		{
			bool _status = pars.GetBool("status");
			if (!_status)
			{
				ModalPanel.Instance().Show("Có lỗi trong quá trình giao dịch. Mời bạn thử lại sau!!!");
				return;
			}

			string commodityCode = pars.GetUtfString("id");
			string token = pars.GetUtfString("message");

			StartCoroutine(_postTradeProduct(token, commodityCode));
		}

		/// <summary>
		/// Unlike the card request, this body has no quantity and uses the key payingCCY. On an
		/// HTTP error, the server's response text is shown to the player as the message.
		/// </summary>
		IEnumerator _postTradeProduct(string token, string commodityCode)
		{
			Waiting.Start();

			string url = this.base_url + this.trade_product_url;

			Dictionary<string,string> postHeader = new Dictionary<string, string>();
			postHeader.Add("Content-Type", "application/json");
			postHeader.Add("Authorization", "Bearer " + token);

			JSONNode postJson = new JSONClass();

			postJson.Add("commodityCode", commodityCode);
			postJson.Add("payingCCY", "KMK"); 
			postJson.Add("userId", sfs.MySelf.GetVariable("UserID").GetStringValue()); 
			byte[] formData = Encoding.UTF8.GetBytes(postJson.ToString());

			WWW data = new WWW(url, formData, postHeader);
			yield return data;

			if (data.error != null)
			{
				ModalPanel.Instance().Show(data.text);

				Debug.Log(data.error);
				Debug.Log("url:" + url);
				Debug.Log("postJson: " + postJson.ToString());
				yield break;
			}
			else
			{
				JSONNode product = JSON.Parse(data.text);

				string code = product["deliveryCode"].Value;

				// Finds the bound product with the same commodity code and reuses its name and
				// image. If none matches, the popup still opens showing whatever the previous
				// trade left.
				for (int i = 0; i < cntDoiQua_ProductListHolder.transform.childCount; i++) {
					ProductEntity pe = cntDoiQua_ProductListHolder.transform.GetChild (i).GetComponent<ProductEntity> ();
					if (pe.CommodityCode == commodityCode) {
						txtPName.text = pe.txtName.text;
						txtPCode.text = "Mã đổi: " + code;
						imgPAvatar.sprite = pe.imgAvatar.sprite;
						break;
					}
				}

				_product_Show();

				Waiting.Stop ();
			}
		}

		private void TradeListResponse(ISFSObject pars)
		{
			bool _status = pars.GetBool("status");
			if (!_status)
			{
				ModalPanel.Instance().Show("Có lỗi sảy ra. Mời bạn thử lại sau!!!");
				return;
			}

			string token = pars.GetUtfString("message");

			// Clears the old history rows before the new list arrives, so a failed fetch leaves
			// the list empty.
			for (int i = cntLichSu_TradeListHolder.transform.childCount - 1; i >= 0; i--) {
				Destroy (cntLichSu_TradeListHolder.transform.GetChild (i).gameObject);
			}

			StartCoroutine(_postTradeList(token));
		}

		IEnumerator _postTradeList(string token)
		{
			Waiting.Start();

			string url = this.base_url + this.trade_list_url;

			Dictionary<string,string> postHeader = new Dictionary<string, string>();
			postHeader.Add("Authorization", "Bearer " + token);

			WWW data = new WWW(url, null, postHeader);
			yield return data;

			if (data.error != null)
			{
				ModalPanel.Instance().Show("Có lỗi trong quá trình giao dịch. Mời bạn thử lại sau!!!");

				Debug.Log(data.error);
				yield break;
			}
			else
			{
				this._data = JSON.Parse(data.text);

				for (int i = 0; i < this._data["items"].Count; i++)
				{
					GameObject go = Instantiate(Resources.Load<GameObject>("Prefaps/DoiThuong/TradeHistoryItem"));
					MobileCardListEntity item = go.GetComponent<MobileCardListEntity>();
					item.SetInfo(this._data["items"][i]);

					go.transform.SetParent(cntLichSu_TradeListHolder.transform);
					go.transform.localScale = Vector3.one;
				}

				// Pads the list with blank rows up to six. For example, 2 items add 4 blanks, and
				// 6 or more items add none.
				for(int i = this._data["items"].Count; i < 6; i++)
				{
					GameObject go = Instantiate(Resources.Load<GameObject>("Prefaps/DoiThuong/TradeHistoryItem"));
					MobileCardListEntity item = go.GetComponent<MobileCardListEntity>();
					item.SetInfoNone();

					go.transform.SetParent(cntLichSu_TradeListHolder.transform);
					go.transform.localScale = Vector3.one;
				}

				Waiting.Stop ();
			}
		}

		public void Show()
		{
			StartCoroutine(_show());
		}

        IEnumerator _show()
        {
            goMainPanel.SetActive(true);
            goMainBackground.transform.localScale = Vector3.zero;
            StartCoroutine(Commons.MoveObjectToPos(goMainBackground, goMainBackground.transform.position, Vector3.one, 0.3f, true));

            // Without a stored web exchange URL, only the no-item panel is shown and no list is
            // downloaded.
            if (!string.IsNullOrEmpty(GameUserData.GetWebDoiThuongUrl()))
            {
                if (!isLoaded)
                {
                    Waiting.Start();
                    // The flag is set before the downloads yield, so a second Show during loading
                    // does not start another download. Each Bind coroutine clears the flag again
                    // if its request fails.
                    isLoaded = true;
                    // BindProduct finishes once it has started its per-item coroutines, not when
                    // they end, so product rows can still be appearing after Waiting.Stop.
                    // BindCardMobile runs even if the product download failed.
                    yield return StartCoroutine(BindProduct());
                    yield return StartCoroutine(BindCardMobile());
                    Waiting.Stop();
                }

                // Every Show returns the screen to the card tab with MB selected.
                OnTabChange(0);
            }
            else
            {
                cntNoItem.SetActive(true);
                cntDoiThe.SetActive(false);
                cntLichSu.SetActive(false);
                cntDoiQua.SetActive(false);
            }
        }

		public void Close()
		{
			StartCoroutine(_close());
		}

        /// <summary>
        /// Shrinks the background to zero scale over 0.3 seconds and only then deactivates the
        /// panel, so the animation stays visible.
        /// </summary>
        IEnumerator _close()
        {
            yield return StartCoroutine(Commons.MoveObjectToPos(goMainBackground, goMainBackground.transform.position, Vector3.zero, 0.3f, true));
            goMainPanel.SetActive(false);
        }
		#endregion

		#region Pop Up

		/// <summary>
		/// Opens the popup by growing its background from zero scale to full scale over 0.3
		/// seconds.
		/// </summary>
		void _mobileCard_Show()
		{
			goMobileCardPanel.SetActive(true);
			goMobileCardBackground.transform.localScale = Vector3.zero;
			StartCoroutine(Commons.MoveObjectToPos(goMobileCardBackground, goMobileCardBackground.transform.position, Vector3.one, 0.3f, true));
		}

		public void MobileCard_Close()
		{
			StartCoroutine(_mobileCard_Close());
		}

        IEnumerator _mobileCard_Close()
        {
            yield return StartCoroutine(Commons.MoveObjectToPos(goMobileCardBackground, goMobileCardBackground.transform.position, Vector3.zero, 0.3f, true));
            goMobileCardPanel.SetActive(false);
        }

		void _product_Show()
		{
			goProductPanel.SetActive(true);
			goProductBackground.transform.localScale = Vector3.zero;
			StartCoroutine(Commons.MoveObjectToPos(goProductBackground, goProductBackground.transform.position, Vector3.one, 0.3f, true));
		}

		public void Product_Close()
		{
			StartCoroutine(_product_Close());
		}

        IEnumerator _product_Close()
        {
            yield return StartCoroutine(Commons.MoveObjectToPos(goProductBackground, goProductBackground.transform.position, Vector3.zero, 0.3f, true));
            goProductPanel.SetActive(false);
        }
		#endregion

		/* Sequence:
				+ Call Card List url
				+ Render Card lists
		*/

		#region Lấy danh sách thẻ

		IEnumerator BindCardMobile()
		{
			// reset panel
			for (int i = cntDoiThe_CardListHolder.transform.childCount - 1; i >= 0; i--) {
				// Destroying from the last child to the first keeps the remaining indices valid
				// while the loop runs.
				Destroy(cntDoiThe_CardListHolder.transform.GetChild(i).gameObject);
			}

			// request card list
			string url = this.base_url + this.card_list_url;

			WWW www = new WWW(url);
			yield return www;

			// Stops the indicator and clears isLoaded itself, so the next Show retries the
			// download.
			if(www.error != null)
			{
				ModalPanel.Instance().Show("Có lỗi trong quá trình giao dịch. Mời bạn thử lại sau!!!");

				Debug.Log(www.error);
				Waiting.Stop();
				isLoaded = false;
				yield break;
			}
			else
			{

				this._data = JSON.Parse(www.text);

				// If the response does not parse, the holder stays empty while isLoaded remains
				// true.
				if(this._data == null)
					yield break;

                // The response root is treated as an array, and each element becomes one card
                // button.
                for (int i = 0; i < this._data.Count; i++)
					bindCardMobileItem(this._data[i]);
			}
		}

		/// <summary>
		/// Builds one card row from an item's provider, face value, price and commodity code. The
		/// click lambda captures these locals, so each button trades its own card.
		/// </summary>
		private void bindCardMobileItem(JSONNode _item)
		{
			GameObject go = Instantiate(Resources.Load<GameObject>("Prefaps/DoiThuong/MobileCardEntity"));
			MobileCardEntity item = go.GetComponent<MobileCardEntity>();

			string provider = _item["description"]["provider"].Value;
			double vndCash = _item["oriValue"].AsDouble;
			double kmkCash = _item["prices"]["KMK"].AsDouble;
			string commodityCode = _item["commodityCode"].Value;
                
			item.SetInfo(provider, vndCash, kmkCash, commodityCode);

			Button btn = item.GetComponent<Button>();
			btn.onClick.AddListener(() => { TradeCard_OnClick(commodityCode, kmkCash, provider, vndCash); });

			go.transform.SetParent(cntDoiThe_CardListHolder.transform);
			go.transform.localScale = Vector3.one;
           
		}
		#endregion

		#region Lấy danh sách vật phẩm

        IEnumerator BindProduct()
        {
            // reset panel
            for (int i = cntDoiQua_ProductListHolder.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(cntDoiQua_ProductListHolder.transform.GetChild(i).gameObject);
            }

            // request product list
            string url = this.base_url + this.product_list_url;

            WWW www = new WWW(url);
            yield return www;

            if (www.error != null)
            {
                ModalPanel.Instance().Show("Có lỗi trong quá trình giao dịch. Mời bạn thử lại sau!!!");
                Debug.Log(www.error);
                Waiting.Stop();
                isLoaded = false;
                yield break;
            }
            else
            {

                this._data = JSON.Parse(www.text);

                if (this._data == null)
                    yield break;

                // Each item runs as its own coroutine and is parented only after its SetInfo yield
                // completes. The holder's order can therefore differ from the list order, and
                // TradeProductResponse only finds items that are already parented.
                for (int i = 0; i < this._data.Count; i++)
                    StartCoroutine(bindProductItem(this._data[i]));
            }
        }

		private IEnumerator bindProductItem(JSONNode _item)
		{
			GameObject go = Instantiate(Resources.Load<GameObject>("Prefaps/DoiThuong/ProductEntity"));
			ProductEntity item = go.GetComponent<ProductEntity>();

			string pName = _item ["description"]["title"].Value;
			string pAvatarUrl = _item ["description"]["url"].Value;
			double pCash = _item ["prices"]["KMK"].AsDouble;
			string commodityCode = _item ["commodityCode"].Value;

			yield return item.SetInfo(pName, pCash, pAvatarUrl, commodityCode);
			
			Button btn = item.GetComponent<Button>();
			btn.onClick.AddListener(() => { TradeProduct_OnClick(commodityCode, pCash, pName); });
			
			go.transform.SetParent(cntDoiQua_ProductListHolder.transform);
			go.transform.localScale = Vector3.one;
		}
		#endregion

		#region Chọn nhà cung cấp

		/// <summary>
		/// An unknown code highlights tab 0 but still passes the code to each card's SetActive,
		/// which applies the filter.
		/// </summary>
		public void OnDoiTheChangeTab(string provider)
		{
			int idx = 0;
			switch (provider) {
			case "MB":
				idx = 0;
				break;
			case "VT":
				idx = 1;
				break;
			case "VN":
				idx = 2;
				break;
			case "BIT":
				idx = 3;
				break;
			}

			for (int i = 0; i < tabDoiThe.Length; i++)
			{
				tabDoiThe[i].transform.GetChild(0).gameObject.SetActive(i == idx);
			}

			for (int i = 0; i < cntDoiThe_CardListHolder.transform.childCount; i++) {
				MobileCardEntity item = cntDoiThe_CardListHolder.transform.GetChild(i).GetComponent<MobileCardEntity>();
				item.SetActive(provider);

			}
		}
		#endregion

		#region Lấy lịch sử giao dịch

		/// <summary>
		/// The actionType "TradeList" routes the token reply to TradeListResponse, which then
		/// fetches the history.
		/// </summary>
		private void GetTradeList()
		{
			Waiting.Start();

			ISFSObject pars = SFSObject.NewInstance ();
			pars.PutUtfString("actionType", "TradeList");
			ConnectionManager.SendRequest("GET_TRADE_CARD_TOKEN", pars);
		}
		#endregion
	}
}
