/*
 * Drives the paywall and main menu scenes while a WebServers instance counts the requests that
 * reach it. The static constructor points http_proxy at it once, before any test runs. Each test
 * compares the request count before and after a click to tell whether the game contacted a server.
 */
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
		// An empty key sends no request.
		Assert.Equal(before, servers.Requests);

		EngineHost.Type("4444-aaaa-5555-ffcf");
		EngineHost.Step();
		Ui.Click("Enter your licence key:");
		EngineHost.Run(0.2f);
		// A typed key sends exactly one request; the refusal message shows and the paywall stays
		// on.
		Assert.Equal(before + 1, servers.Requests);
		Assert.NotNull(Ui.Find(AndroidStringsReader.GetString("paywall_lic_problem")));
		Assert.False(GameState.getInstance().getPaywallDisabled());

		Ui.Click("Close");
		EngineHost.Run(0.5f);
		Ui.Click("Close");
		EngineHost.Run(1f);
		// Two closes lead back to the main menu with the paywall still on.
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, Application.loadedLevelName);
		Assert.False(GameState.getInstance().getPaywallDisabled());
	}

	[Fact]
	public void GoldButtonOfAFreeToPlayBuildStaysBehindTheDemoGate()
	{
		// FREE2PLAY is a shared static, so it is restored in finally whatever the outcome.
		bool free2play = MainConsts.FREE2PLAY;
		MainConsts.FREE2PLAY = true;
		try
		{
			Fresh.Engine();
			EngineHost.LoadScene(MainConsts.SCENE_MAIN_MENU_S);
			EngineHost.Run(0.5f);
			GameState gs = GameState.getInstance();
			gs.addSuperVar("gold", "5");
			gs.addSuperVar("gold_guid", "0f8c");
			int before = servers.Requests;
			Ui.Click("Buy gold");
			// The wait runs past the gold order-check delay, so a check would already have been
			// made.
			EngineHost.Run(MainConsts.ORDER_CHECK_MENU_GOLD + 1.2f);
			// The demo answers with the sponsor message: no gold dialog opens and no order is checked.
			Assert.Equal(AndroidStringsReader.GetString("general_sponsor"), Object.FindObjectOfType<GUIMainMenu>().Messages.getActiveMessage());
			Assert.Equal(before, servers.Requests);
			Assert.Equal(5, gs.getGold());
		}
		finally
		{
			MainConsts.FREE2PLAY = free2play;
		}
	}
}
