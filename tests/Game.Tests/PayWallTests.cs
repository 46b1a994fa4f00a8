using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The licence and order checks against the web servers stand-in, reached as the game's proxy.</summary>
public class PayWallTests
{
	static readonly WebServers servers = new WebServers(0);

	static PayWallTests()
	{
		System.Environment.SetEnvironmentVariable("http_proxy", servers.ProxyUrl);
	}

	[Fact]
	public void LicenceKeyIsRefusedAndThePaywallStays()
	{
		Fresh.Engine();
		EngineHost.LoadScene(MainConsts.SCENE_PAYWALL);
		EngineHost.Run(0.5f);
		int before = servers.Requests;
		Ui.Click("Enter your licence key:");
		EngineHost.Run(0.2f);
		Assert.Equal(before, servers.Requests);

		EngineHost.Type("4444-aaaa-5555-ffcf");
		EngineHost.Step();
		Ui.Click("Enter your licence key:");
		EngineHost.Run(0.2f);
		Assert.Equal(before + 1, servers.Requests);
		Assert.NotNull(Ui.Find(AndroidStringsReader.GetString("paywall_lic_problem")));
		Assert.False(GameState.getInstance().getPaywallDisabled());

		Ui.Click("Close");
		EngineHost.Run(0.5f);
		Ui.Click("Close");
		EngineHost.Run(1f);
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, Application.loadedLevelName);
		Assert.False(GameState.getInstance().getPaywallDisabled());
	}

	[Fact]
	public void OpenGoldDialogChecksOrdersThatStayUnpaid()
	{
		Fresh.Engine();
		EngineHost.LoadScene(MainConsts.SCENE_MAIN_MENU_S);
		EngineHost.Step();
		GameState gs = GameState.getInstance();
		gs.addSuperVar("gold", "5");
		gs.addSuperVar("gold_guid", "0f8c");
		// The gold dialog, as its button opens it in a free-to-play build.
		GUIMainMenu menu = Object.FindObjectOfType<GUIMainMenu>();
		typeof(GUIMainMenu).GetField("_goldMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, true);
		typeof(GUIMainMenu).GetField("orderdelayCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, 1f);
		int before = servers.Requests;
		EngineHost.Run(1.2f);
		Assert.Equal(before + 1, servers.Requests);
		Assert.Equal(5, gs.getGold());
		Assert.Equal("0f8c", gs.getSuperVar("gold_guid"));
		EngineHost.Run(MainConsts.ORDER_CHECK_MENU_GOLD);
		Assert.Equal(before + 2, servers.Requests);
	}
}
