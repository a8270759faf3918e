/*
 * Checks single game rules, mostly by calling HUD, inventory, pause, settings and prefs methods
 * directly after Load, then reading back HUD fields, prefs and coins. Score expectations use the
 * whole distance plus 5 points per gem, times the multiplier, plus the tier bonuses.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Game
{
	[Fact]
	public void BonusTiersRiseToTwentyOneHundredAndLightMeterIcons()
	{
		Load();
		Play();
		Player.runSpeed = 0;
		Assert.Equal(new bool[4], Icons());
		// Each 100 gems adds a tier bonus of 600, then 750, 1050, 1400 and 2100, which then
		// repeats. After k+1 fills the score is (distance + 500(k+1)) × 12 + bonus × 12, and only
		// icon min(k+1, 4) is lit.
		int[] tiers = { 600, 750, 1050, 1400, 2100, 2100 };
		for (int k = 0, bonus = 0; k < tiers.Length; k++)
		{
			Gems(100);
			Engine.Run(0.2f);
			bonus += tiers[k];
			Assert.Equal((((int)Player.Distance + 500 * (k + 1)) * 12 + bonus * 12).ToString(), Ui.scoreText.text);
			Assert.Equal(Enumerable.Range(1, 4).Select(i => i == System.Math.Min(k + 1, 4)), Icons());
		}
	}

	[Fact]
	public void MeterDrainResetsTierAndReplaysGemsQueuedMeanwhile()
	{
		Load();
		Play();
		Player.runSpeed = 0;
		Gems(130);
		Assert.Equal(0.3f, Ui.scoreProgBar.fillAmount, 4);
		// Draining the meter at 130 gems drops the multiplier to 10 and clears the icons. The 5
		// gems sent meanwhile stay off the count until the drain ends, then bring it to 135 and
		// the fill to 0.05.
		Scene.Find("GUICamera").SendMessage("EmptyMeter", "true");
		Gems(5);
		Assert.Equal((130, 10), (Ui.GemTextNumber, Hud.multiplier));
		Assert.Equal(new bool[4], Icons());
		Engine.Run(2);
		Assert.Equal(135, Ui.GemTextNumber);
		Assert.Equal(0.05f, Ui.scoreProgBar.fillAmount, 4);
		Gems(1);
		Assert.Equal(0.06f, Ui.scoreProgBar.fillAmount, 4);
		Gems(94);
		Engine.Run(0.2f);
		// All 230 gems score 5 each at multiplier 10. The first 600 bonus was earned at 12 before
		// the drain, and the next is 600 again at 10 because the tier restarted.
		Assert.Equal((((int)Player.Distance + 5 * 230) * 10 + 600 * 12 + 600 * 10).ToString(), Ui.scoreText.text);
	}

	[Fact]
	public void TricycleBonusFallsBackToTheItemsDefaultBoost()
	{
		Load();
		// Each case is upgrade level, gems, tricycle used and expected coins. Without the tricycle
		// the player gets the gems as coins; with it, level 0 adds 10%, level 3 adds 30%, and 5
		// gems at level 1 add nothing. The total collected is 50 + 55 + 65 + 5 = 175.
		foreach (var (level, gems, tricycle, coins) in new[] { (0, 50, false, 50), (0, 50, true, 55), (3, 50, true, 65), (1, 5, true, 5) })
		{
			Inv.AddItemCount("TricycleUpgrade", level - Inv.GetItemCount("TricycleUpgrade"), true);
			RingCollect.GetInstance.currRings = gems;
			Player.usedTricycle = tricycle;
			int before = Coins;
			Hud.SaveGameQuitData(false);
			Assert.Equal(coins, Coins - before);
		}
		Assert.Equal(4, KeychainPrefs.GetInt("GamesPlayed"));
		Assert.Equal(175f, KeychainPrefs.GetFloat("totalCollected"));
	}

	[Fact]
	public void LeaveTargetsPickDialogAndUnknownOneSavesAndStaysOnLoadScreen()
	{
		Load();
		Engine.Run(1.1f);
		foreach (var (target, title) in new[] { ("retry", "Restart Game?"), ("mainMenu", "Quit Current Game?") })
		{
			// Declining either dialog closes it without counting a game.
			Hud.ConfirmLeaveGame(target);
			Assert.Equal(title, Hud.dialog.titleLabel.text);
			Assert.True(Scene.Click("dialogNoButton"));
			Assert.False(Shown("dialog"));
		}
		Engine.Run(1);
		Assert.Equal(0, KeychainPrefs.GetInt("GamesPlayed"));
		RingCollect.GetInstance.currRings = 20;
		// An unknown target still gets the quit dialog. Yes banks the 20 gems as coins, counts a
		// game and stays on the load screen.
		Hud.ConfirmLeaveGame("shop");
		Assert.Equal("Quit Current Game?", Hud.dialog.titleLabel.text);
		Scene.Click("dialogYesButton");
		Engine.Run(2);
		Assert.Equal((20, 1), (Coins, KeychainPrefs.GetInt("GamesPlayed")));
		Assert.True(Hud.loadScreenIsUp && Shown("fadeToScenePanel"));
	}

	[Fact]
	public void ResumeRestoresAtLeastOnePointFive()
	{
		Load();
		// Resuming from a pause raised before any run restores 1.5. Later, StartTime gives back
		// the larger of the old scale and 1.5.
		Engine.Broadcast("OnApplicationPause", true);
		Assert.True(Scene.Click("pauseResumeButton"));
		Engine.Run(6);
		Assert.Equal(1.5f, Time.timeScale);
		Play();
		foreach (var (before, after) in new[] { (1f, 1.5f), (2f, 2f) })
		{
			Time.timeScale = before;
			PauseHandler.GetInstance.StopTime();
			Assert.Equal(0f, Time.timeScale);
			PauseHandler.GetInstance.StartTime();
			Engine.Run(6);
			Assert.Equal(after, Time.timeScale);
		}
	}

	[Fact]
	public void SettingsComeFromTheFileElseTheDefault()
	{
		Load();
		FetchSettings s = FetchSettings.GetInstance;
		// A value comes from the settings file when the key path leads to one, and otherwise is
		// the given default, including a path that goes below a number.
		Assert.Equal((3, 10), (s.GetSetting(5, new[] { "showSpinnerDialogFirst" }), s.GetSetting(15, new[] { "showStoreDialogFirst" })));
		Assert.Equal("After", s.GetSetting("Never", new[] { "adsShownWhen" }));
		Assert.Equal(7, s.GetSetting(7, new[] { "missing" }));
		Assert.Equal(7, s.GetSetting(7, new[] { "showStoreDialogFirst", "deeper" }));
	}

	[Fact]
	public void StatsRangesLabelTheRangeHoldingTheValue()
	{
		// 9 and 10 fall in different ranges, and 100000 is in the open top range.
		Assert.Equal(new[] { "0-9", "10-99", "100000+" }, new[] { 9, 10, 100000 }.Select(v => StatsTracking.ToRange(v, StatsTracking.rangesExponentialish)));
	}

	[Fact]
	public void KeychainAndPlayerPrefsAreSeparateNudgeShowsOnceAndResetWipesOnlyKeychain()
	{
		Load();
		KeychainPrefs.SetInt("k", 1);
		PlayerPrefs.SetInt("p", 2);
		// Keys never cross between the two stores, each store writes its own JSON file in the save
		// folder, and both survive a reload with keepSave.
		Assert.False(PlayerPrefs.HasKey("k"));
		Assert.Equal(-1, KeychainPrefs.GetInt("p", -1));
		Assert.Contains("\"k\"", File.ReadAllText(Path.Combine(dir, "Keychain.prefs.json")));
		Assert.DoesNotContain("\"k\"", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.prefs.json")));
		Inv.AddItemCount(InventoryManager.ComsumableType.Coins, 1000, InventoryManager.TransactionType.Earned);
		PlayerPrefs.SetInt("RunsSinceStore", 9);
		// The store nudge shows at RunsSinceStore 9 with 1000 coins but not later at 20. Reset
		// clears coins, games played and keychain keys but keeps PlayerPrefs and the equipped
		// Default. After that, one quit raises RunsSinceStore from 20 to 21 and the nudge shows
		// again.
		Assert.True(Hud.CheckAndShowStoreStuffDialog());
		Load(keepSave: true);
		Assert.Equal((1, 2), (KeychainPrefs.GetInt("k"), PlayerPrefs.GetInt("p")));
		PlayerPrefs.SetInt("RunsSinceStore", 20);
		Assert.False(Hud.CheckAndShowStoreStuffDialog());
		Hud.SaveGameQuitData(false);
		PlayerPrefs.SetInt("HighScore", 500);
		Engine.Run(1.1f);
		Assert.True(Scene.Click("resetButton"));
		Assert.Equal((0, 0, 0), (Coins, KeychainPrefs.GetInt("GamesPlayed"), KeychainPrefs.GetInt("k")));
		Hud.SaveGameQuitData(false);
		Assert.Equal(1, KeychainPrefs.GetInt("GamesPlayed"));
		Assert.Equal((500, 21), (PlayerPrefs.GetInt("HighScore"), PlayerPrefs.GetInt("RunsSinceStore")));
		Assert.Equal("Default", Inv.GetCurrentlyEquipped(default).productKey);
		Inv.AddItemCount(InventoryManager.ComsumableType.Coins, 1000, InventoryManager.TransactionType.Earned);
		Assert.True(Hud.CheckAndShowStoreStuffDialog());
	}

	[Theory, InlineData("Google", "YOUR_FLURRY_GOOGLE_KEY"), InlineData("Amazon", "YOUR_FLURRY_AMAZON_KEY")]
	public void PlatformPicksTheAnalyticsKey(string platform, string key)
	{
		Load(platform);
		Assert.Equal((platform, key), (GameConstants.app_platform, GameConstants.FLURRY_ANDROID_KEY()));
	}

	[Fact]
	public void PopupArrivingAsTheLastOneEndsIsShown()
	{
		Load();
		Play();
		Player.runSpeed = 0;
		// Reads the private dismiss distance through reflection. A popup sent just as the previous
		// one runs out is shown in full, and one sent after the panel closes reopens it.
		System.Reflection.FieldInfo left = typeof(GameHud).GetField("untilDistanceDismiss", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Hud.ShowText("one");
		Assert.True(Until(() => (float)left.GetValue(Hud) == 0, 10));
		Assert.True(Ui.distancePanel.gameObject.activeInHierarchy);
		Hud.ShowText("two");
		Engine.Run(3f);
		Assert.True(Ui.distancePanel.gameObject.activeInHierarchy);
		Assert.Equal("two", Ui.bonusText.text);
		Assert.True(Until(() => !Ui.distancePanel.gameObject.activeInHierarchy, 10));
		Hud.ShowText("three");
		Engine.Run(1f);
		Assert.True(Ui.distancePanel.gameObject.activeInHierarchy);
	}
}
