/*
 * xUnit tests that drive the trade screen end to end and check what it shows. Each test calls
 * Open, which starts a local GameServer on a free port and lets the test edit its JSON data before
 * logging in. Open then loads the scene and calls Show. The tests read the rendered UI back as
 * text lines through TradeScene.Read and press buttons by label through Click. Parallelization is
 * off for the assembly, so the tests run one at a time against the static ConnectionManager.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Scripts.Network;
using Syrevia;
using Syrevia.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TradeScreenTests
{
	private GameServer server;
	private GameObject root;
	private King7DoiThuong screen;

	/// <summary>Starts the game-server stand-in, lets the test change its data, logs in, loads the scene and shows the screen.</summary>
	private void Open(string user, Action<JsonObject> change = null)
	{
		// Binding to port 0 makes the OS pick a free port, and stopping the listener releases it
		// so GameServer can bind to that same port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = new GameServer(port);
		// The change runs before Connect and Show, so edits to the server data shape what the
		// screen loads on its first display.
		change?.Invoke(server.Data);
		Assert.True(ConnectionManager.Connect("127.0.0.1", port, user));
		root = TradeScene.Load();
		screen = root.GetComponent<King7DoiThuong>();
		screen.Show();
	}

	private List<string> Screen() => TradeScene.Read(root, out _);

	/// <summary>Clicks the last active button whose texts hold the label.</summary>
	private void Click(string label)
	{
		// Read prints each active button as "[n] text", with n as the 1-based index into buttons;
		// if no line holds the label, Last throws InvalidOperationException.
		string line = TradeScene.Read(root, out List<Button> buttons).Last(l => l.StartsWith("[") && l.Contains(label));
		// For "[9] MB | 50,000 VND | 55,000 KRAO", Substring(1, 2 - 1) gives "9", so buttons[8] is
		// clicked.
		buttons[int.Parse(line.Substring(1, line.IndexOf(']') - 1)) - 1].onClick.Invoke();
	}

	[Fact]
	public void Config_UrlsAndMinCashComeFromTheServer()
	{
		// With MIN_CASH set to "0", this login reaches the confirm prompt for the 55,000 KRAO
		// card, which the same login is refused in
		// TradeCard_BalanceShortOfPricePlusMinCash_IsRefused.
		Open("binh", data => { data["config"]["DOI_THUONG"]["CARD_LIST_URL"] = "/other/cards"; data["config"]["DOI_THUONG"]["MIN_CASH"] = "0"; });
		Click("MB | 50,000 VND");
		Assert.Contains("Bạn có chắc chắn muốn dùng 55,000 KRAO để đổi thẻ Mobifone mệnh giá 50,000 VND không?", Screen());
	}

	[Fact]
	public void Show_ListsCardsAndProducts_CloseHidesIt()
	{
		Open("an");
		// Button numbers follow on-screen order: tabs and close are 1 to 4, provider tabs are 5 to
		// 8, and cards start at 9; a ✓ marks the selected tab.
		Assert.Equal(new[] { "ĐỔI THƯỞNG", "[1] Đổi thẻ | ✓", "[2] Đổi quà", "[3] Lịch sử", "[4] Đóng", "[5] MB | ✓", "[6] VT", "[7] VN", "[8] BIT", "[9] MB | 50,000 VND | 55,000 KRAO", "[10] MB | 100,000 VND | 110,000 KRAO" }, Screen());
		Assert.Equal(4, screen.cntDoiThe_CardListHolder.transform.childCount);
		Assert.NotNull(screen.cntDoiQua_ProductListHolder.transform.GetChild(0).GetComponent<ProductEntity>().imgAvatar.sprite);
		Click("Đóng");
		Assert.Empty(Screen());
	}

	[Fact]
	public void Tabs_ShowTheirPanel_ProviderTabsFilterCards()
	{
		Open("an");
		Click("Đổi quà");
		// Skip(2) drops the title and the "Đổi thẻ" tab line, and the filter keeps only lines that
		// contain a '|'.
		Assert.Equal(new[] { "[2] Đổi quà | ✓", "[5] Áo thun | 200,000 KRAO", "[6] Mũ lưỡi trai | 150,000 KRAO" }, Screen().Skip(2).Where(l => l.Contains('|')));
		Click("Đổi thẻ");
		Click("VT");
		Assert.Equal(new[] { "[1] Đổi thẻ | ✓", "[6] VT | ✓", "[9] VT | 50,000 VND | 55,000 KRAO" }, Screen().Where(l => l.Contains('|')));
	}

	[Fact]
	public void TradeCard_ShowsTheIssuedCard()
	{
		Open("an");
		Click("MB | 50,000 VND");
		Click("OK");
		Assert.Equal("50,000 VND", screen.txtMC_Cash.text);
		Assert.Matches(@"^Serial: \d{12}$", screen.txtMC_Serial.text);
		Assert.Matches(@"^Mã thẻ: \d{13}$", screen.txtMC_Code.text);
		Assert.Equal("ppup-napkrao-mobi", screen.imgMC_Provider.sprite.name);
		Click("Đóng");
		Assert.False(screen.goMobileCardPanel.activeSelf);
	}

	[Fact]
	public void TradeProduct_ShowsTheGiftAndItsDeliveryCode()
	{
		Open("an");
		Click("Đổi quà");
		Click("Áo thun");
		Click("OK");
		Assert.Equal("Áo thun", screen.txtPName.text);
		Assert.Matches(@"^Mã đổi: \d{8}$", screen.txtPCode.text);
		Assert.NotNull(screen.imgPAvatar.sprite);
		Click("Đóng");
		Assert.False(screen.goProductPanel.activeSelf);
	}

	[Fact]
	public void History_ListsTheTradesPaddedToSixRows()
	{
		Open("an");
		Click("MB | 50,000 VND");
		Click("OK");
		Click("Đóng");
		Click("Lịch sử");
		Assert.Equal(6, screen.cntLichSu_TradeListHolder.transform.childCount);
		Assert.Equal(new[] { "Thẻ MB 50000", "55,000 KRAO" }, Screen().Skip(6).Take(2));
	}

	[Fact]
	public void TradeCard_BalanceShortOfPricePlusMinCash_IsRefused()
	{
		Open("binh");
		Click("MB | 50,000 VND");
		// The amount in the message, 65,000, is 10,000 above the 55,000 KRAO price. Skip(11) drops
		// the eleven screen lines, so the dialog's own button becomes number 11.
		Assert.Equal(new[] { "Thông báo", "Bạn phải có tối thiểu 65,000 Krao để đổi thẻ này!!!", "[11] OK" }, Screen().Skip(11));
	}

	[Fact]
	public void TradeCard_TokenRefused_ShowsTheError()
	{
		Open("an");
		Click("MB | 50,000 VND");
		// The cards are cleared after the confirm dialog opens but before OK, so the trade request
		// made on OK fails at the server.
		server.Data["cards"].AsArray().Clear();
		Click("OK");
		Assert.Contains("Có lỗi trong quá trình giao dịch. Mời bạn thử lại sau!!!", Screen());
		Assert.False(screen.goMobileCardPanel.activeSelf);
	}

	[Fact]
	public void Show_RewardServiceError_ShowsTheErrorAndReopeningLoadsAgain()
	{
		JsonNode cards = null;
		// The cards node is kept before it is removed, so it can be put back later without
		// rebuilding it.
		Open("an", data => { cards = data["cards"]; data.Remove("cards"); });
		Assert.Contains("Có lỗi trong quá trình giao dịch. Mời bạn thử lại sau!!!", Screen());
		Assert.Equal(0, screen.cntDoiThe_CardListHolder.transform.childCount);
		server.Data["cards"] = cards;
		// A second Show call reloads from the server and fills the four card rows that the failed
		// first load left empty.
		screen.Show();
		Assert.Equal(4, screen.cntDoiThe_CardListHolder.transform.childCount);
	}

	[Fact]
	public void Show_WithoutRewardUrl_ShowsOnlyTheNoItemPanel()
	{
		Open("chi");
		// With no ✓ on any tab, no tab is selected, and only the empty-list text shows.
		Assert.Equal(new[] { "ĐỔI THƯỞNG", "[1] Đổi thẻ", "[2] Đổi quà", "[3] Lịch sử", "[4] Đóng", "Chưa có vật phẩm nào" }, Screen());
	}

	[Fact]
	public void GameRecordRow_SetIcon_PicksTheZonesIcon()
	{
		UserGamesRecordItem row = new GameObject("Row").AddComponent<UserGamesRecordItem>();
		row.GameIcon = row.gameObject.AddComponent<Image>();
		row.SetIcon(Config.SFS_ZONE_BA_CAY);
		Assert.Equal("icon_bacay", row.GameIcon.sprite.name);
		row.SetIcon(Config.SFS_ZONE_XOC_DIA);
		Sprite xocDia = row.GameIcon.sprite;
		Assert.Equal("icon_xocdia", xocDia.name);
		// An unknown zone leaves the previous sprite in place rather than clearing it.
		row.SetIcon("NoSuchZone");
		Assert.Same(xocDia, row.GameIcon.sprite);
	}
}
