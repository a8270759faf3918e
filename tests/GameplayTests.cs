/*
 * Drives the scene end to end the way a player would: tests click buttons by name, send messages,
 * step the engine by frames or seconds, then check the HUD, saved prefs, inventory and the log
 * text written by sounds and ad events. The expected scores count the whole distance plus 5 points
 * per gem, times the multiplier, plus tier bonuses, and double that in DoubleScoreMode.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameplayTests : Game
{
	[Fact]
	public void StartShowsMenuCountsLaunchAndLogsAdSession()
	{
		Load();
		Assert.True(Shown("mainMenuPanel"));
		Assert.False(Hud.mainMenuPlayButton.isEnabled);
		// The launch counter is still 0 right after Load and must become 1 within the first 0.1 s.
		Assert.Equal(0, PlayerPrefs.GetInt("LaunchCountForAds"));
		Engine.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("LaunchCountForAds"));
		// A click before Play is enabled must do nothing audible: the button stays off at 0.7 s
		// and turns on by 0.9 s, with the menu still up and no button sound logged.
		Scene.Click("mainMenuPlayButton");
		Engine.Run(0.7f);
		Assert.False(Hud.mainMenuPlayButton.isEnabled);
		Engine.Run(0.2f);
		Assert.True(Hud.mainMenuPlayButton.isEnabled);
		Assert.True(Hud.inMainMenu);
		Assert.DoesNotContain("SndGUI_button", Log);
		Assert.Contains("AdsEvent Session Started", Log);
	}

	[Theory]
	[InlineData("mainMenuPlayButton", "Default", "09SndVO_MaleChaser_taunt9")]
	[InlineData("M_PlayBttn", "Default", "09SndVO_MaleChaser_taunt9")]
	[InlineData("mainMenuPlayButton", "Zombie", "SndGame_DoorCrash")]
	[InlineData("mainMenuPlayButton", "Gnome", "SndGame_GnomeCheer")]
	public void PlayRunsTheIntroIntoTheGameHud(string button, string chaser, string introSound)
	{
		// Each chaser has its own intro sound, and only the Default and Zombie intros set a
		// seen-intro flag in the keychain. A run starts at time scale 1.5.
		Load(chaser: chaser);
		Play(button);
		Assert.True(Ui.gameObject.activeInHierarchy);
		Assert.Equal(1.5f, Time.timeScale);
		Assert.False(Hud.inMainMenu);
		Assert.False(Shown("mainMenuPanel"));
		Assert.Contains("[sound] " + introSound, Log);
		Assert.Equal(chaser == "Default" ? 1 : 0, KeychainPrefs.GetInt("SeenLongMaleIntro"));
		Assert.Equal(chaser == "Zombie" ? 1 : 0, KeychainPrefs.GetInt("SeenLongZombieIntro"));
	}

	[Fact]
	public void RunHudShowsScoreGemsAndMeterBonus()
	{
		Load();
		// Equipping DoubleScoreMode before the run puts a factor of 2 in every expected score
		// here. runSpeed 0 holds the runner still so the distance term stays put.
		Inv.Equip(StoreManager.instance.GetProductList()["DoubleScoreMode"]);
		Play();
		Player.runSpeed = 0;
		Gems(7);
		Engine.Run(0.2f);
		// Seven gems give a meter fill of 0.07 (0.01 per gem) and a gem box width of 0.25. The
		// score is (distance + 7 × 5) × 12 × 2, and the score box is 0.05 wide per character plus
		// one.
		Assert.Equal(">   7", Get<UILabel>("gemText").text);
		Assert.Equal(0.25f, Ui.gemBox.transform.localScale.x, 4);
		Assert.Equal(0.07f, Ui.scoreProgBar.fillAmount, 4);
		Assert.Equal((((int)Player.Distance + 35) * 12 * 2).ToString(), Ui.scoreText.text);
		Assert.Equal((Ui.scoreText.text.Length + 1) * 0.05f, Ui.scoreBox.transform.localScale.x, 4);
		Gems(93);
		// At 100 gems the meter is full: it resets to 0, adds a 600 bonus on top of the 500 gem
		// points, lights only the first icon and plays the meter-full sound. The gem box widens to
		// 0.3.
		Engine.Run(2);
		Assert.Equal(100, Ui.GemTextNumber);
		Assert.Equal("> 100", Get<UILabel>("gemText").text);
		Assert.Equal(0.3f, Ui.gemBox.transform.localScale.x, 4);
		Assert.Equal(0f, Ui.scoreProgBar.fillAmount);
		Assert.Equal((((int)Player.Distance + 500) * 12 + 600 * 12) * 2 + "", Ui.scoreText.text);
		Assert.Equal(new[] { true, false, false, false }, Icons());
		Assert.Contains("[sound] SndGame_CoinMeterFull", Log);
	}

	[Fact]
	public void PauseStopsTimeAndResumeCountsDownOnRealTime()
	{
		Load();
		Play();
		// Pausing sets time scale 0 and hides the run HUD. Two seconds later the distance must not
		// have moved.
		Assert.True(Scene.Click("pauseButton"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("pausePanel") && Shown("MY_PauseScreen"));
		Assert.False(Ui.gameObject.activeInHierarchy);
		float distance = Player.Distance;
		Engine.Run(2);
		Assert.True(Scene.Click("pauseResumeButton"));
		Assert.False(Shown("pausePanel"));
		// After resume, each countdown number shows alone for a second in 3, 2, 1 order while time
		// stays stopped, so the countdown must run on real time. Speed then returns to 1.5, and
		// four count sounds are logged.
		Engine.Run(0.5f);
		foreach (string n in new[] { "Countdown3", "Countdown2", "Countdown1" })
		{
			Assert.Equal(n, string.Join(",", new[] { "Countdown3", "Countdown2", "Countdown1" }.Where(Shown)));
			Assert.Equal((0f, distance), (Time.timeScale, Player.Distance));
			Engine.Run(1);
		}
		Assert.True(Until(() => Time.timeScale == 1.5f, 3));
		Assert.False(Shown("Countdown1") || Shown("Countdown2") || Shown("Countdown3"));
		Assert.True(Ui.gameObject.activeInHierarchy);
		Engine.Run(0.5f);
		Assert.True(Player.Distance > distance);
		Assert.Equal(4, Regex.Matches(Log, @"\[sound\] SndGUI_Count").Count);
	}

	[Theory]
	[InlineData("pauseMainMenuButton", "Quit Current Game?", true, 60)]
	[InlineData("P_MainMenu", "Quit Current Game?", false, 50)]
	[InlineData("pauseRetryButton", "Restart Game?", false, 50)]
	public void LeavingFromPauseTurnsGemsIntoCoins(string button, string title, bool tricycle, int coins)
	{
		Load();
		Play();
		// Leaving turns 50 gems into 50 coins, or 60 when the tricycle was used with the upgrade
		// at level 2. Quitting lands in the menu at scale 1.5, while retry replays the intro into
		// a new run.
		Inv.AddItemCount("TricycleUpgrade", 2, true);
		Player.usedTricycle = tricycle;
		Gems(50);
		Scene.Click("pauseButton");
		Assert.True(Scene.Click(button));
		Assert.Equal(title, Hud.dialog.titleLabel.text);
		Assert.True(Scene.Click("dialogYesButton"));
		Engine.Run(1.2f);
		Assert.Equal(coins, Coins);
		Assert.Equal(1, KeychainPrefs.GetInt("GamesPlayed"));
		if (title == "Quit Current Game?")
		{
			Assert.True(Hud.inMainMenu && Shown("mainMenuPanel"));
			Assert.False(Ui.gameObject.activeInHierarchy);
			Assert.Equal(1.5f, Time.timeScale);
		}
		else
		{
			Assert.True(Hud.openingAnimation.inIntro);
			Assert.True(Until(() => !Hud.openingAnimation.inIntro, 30));
			Assert.True(Hud.startGame && Ui.gameObject.activeInHierarchy && !Shown("pausePanel"));
			Assert.Equal(1.5f, Time.timeScale);
		}
	}

	[Fact]
	public void GameOverSavesBestsAndReturnsToMenu()
	{
		Load();
		Play();
		// The first game over sets the high score to this score and banks 7 bananas and 7 coins.
		// After 2.5 s the menu is back with Play enabled.
		Gems(7);
		Engine.Run(1);
		string score = Ui.scoreText.text;
		Scene.Find("GUICamera").SendMessage("GameOver");
		Assert.Equal(int.Parse(score), PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(7, PlayerPrefs.GetInt("BananaScore"));
		Assert.True(Shown("MY_GameOverScreen"));
		Assert.Equal(score, Hud.gameOverScript.scoreText.text);
		Assert.Equal(score, Hud.gameOverScript.bestScoreText.text);
		Assert.True(Hud.gameOverScript.newHSText.gameObject.activeInHierarchy);
		Assert.False(Hud.startGame || Hud.mainMenuPlayButton.isEnabled);
		Assert.Equal((7, 1), (Coins, KeychainPrefs.GetInt("GamesPlayed")));
		Engine.Run(2.5f);
		Assert.True(Hud.inMainMenu && Shown("mainMenuPanel") && Hud.mainMenuPlayButton.isEnabled);
		Assert.True(Hud.gameOverScript.newHSText.gameObject.activeInHierarchy);
		Assert.False(Ui.gameObject.activeInHierarchy);
		// The second run scores (0 + 1 × 5) × 12 = 60 with the runner still. That is below the
		// first score, so the high score, best score and banana score stay and the new-high-score
		// label is hidden.
		Play();
		Assert.False(Shown("G_Restart") || Shown("G_MainMenu"));
		Player.runSpeed = 0;
		Gems(1);
		Engine.Run(0.2f);
		Hud.GameOver(null);
		Engine.Run(0.5f);
		Assert.Equal((score, "60", 7), (PlayerPrefs.GetInt("HighScore").ToString(), Hud.gameOverScript.scoreText.text, PlayerPrefs.GetInt("BananaScore")));
		Assert.Equal(score, Hud.gameOverScript.bestScoreText.text);
		Assert.False(Hud.gameOverScript.newHSText.gameObject.activeInHierarchy);
	}

	[Theory]
	[InlineData("mainMenuStatsButton", "statsPanel", "statsMainMenuButton")]
	[InlineData("mainMenuOptionsButton", "optionsPanel", "optionsMainMenuButton")]
	[InlineData("mainMenuStoreButton", "storePopup/panelParentRoot", "storePopup/panelParentRoot/storeCloseButton")]
	[InlineData("mainMenuSpinnerButton", "spinnerManager", "spinnerMainMenuButton")]
	[InlineData("collectionButton", "collectionPanel", "collectionBackButton")]
	[InlineData("achievementsButton", "achievementsPanel", "achievementsBackButton")]
	public void MenuButtonOpensItsScreenAndBackReturns(string open, string screen, string back)
	{
		// Each menu button opens its screen in place of the main menu, and its back button
		// restores the menu. The store entries name objects through their parents.
		Load();
		Engine.Run(1.1f);
		Assert.True(Scene.Click(open));
		Engine.Run(0.6f);
		Assert.True(Shown(screen) && !Shown("mainMenuPanel"));
		Assert.True(Scene.Click(back), back);
		Engine.Run(0.5f);
		Assert.True(!Shown(screen) && Shown("mainMenuPanel"));
	}

	[Fact]
	public void GameOversBringTheSpinNudgeThenTheStoreNudge()
	{
		Load();
		// Earning one spin and 1000 coins makes both nudges possible. gameOver returns the dialog
		// title shown 0.3 s after a game over, or empty text when no dialog shows.
		Engine.Run(1.1f);
		Inv.AddItemCount(InventoryManager.ComsumableType.Spins, 1, InventoryManager.TransactionType.Earned);
		Inv.AddItemCount(InventoryManager.ComsumableType.Coins, 1000, InventoryManager.TransactionType.Earned);
		Func<string> gameOver = () => {
			Scene.Find("GUICamera").SendMessage("GameOver");
			Engine.Run(0.3f);
			return Shown("dialog") ? Hud.dialog.titleLabel.text : "";
		};
		// Only the third game over shows the spin nudge, and its OK button opens the spinner.
		Assert.Equal(new[] { "", "", "Free Spin To Win" }, Enumerable.Range(0, 3).Select(_ => gameOver()));
		Assert.True(Scene.Click("dialogOkButton"));
		Engine.Run(0.6f);
		Assert.True(Shown("spinnerManager"));
		// Range(4, 8) numbers the fourth to eleventh game overs. Only the eleventh must bring the
		// store nudge, whose OK button opens the store.
		Assert.Equal(Enumerable.Range(4, 8).Select(i => i == 11 ? "You Can Buy Stuff!" : ""), Enumerable.Range(4, 8).Select(_ => gameOver()));
		Assert.True(Scene.Click("dialogOkButton"));
		Assert.True(Shown("storePopup/panelParentRoot"));
	}

	[Fact]
	public void StoreTapBuysWithEnoughCoinsThenOnlyEquips()
	{
		Load();
		OpenStore();
		// With no coins the Girl tap only logs the shortfall. After 1200 coins are added, the
		// first tap buys her for 500 and the second only equips her, leaving 700.
		Assert.Equal("HotBlonde: 500 coins", Get<UILabel>("panelParentRoot/Girl").text);
		Assert.True(Scene.Click("panelParentRoot/Girl"));
		Assert.Contains("Not enough coins to buy Girl for 500", Log);
		Assert.False(Inv.OwnsItem("Girl"));
		Assert.Equal("Default", Player.currStreaker);
		Inv.AddItemCount(InventoryManager.ComsumableType.Coins, 1200, InventoryManager.TransactionType.Earned);
		Scene.Click("panelParentRoot/Girl");
		Scene.Click("panelParentRoot/Girl");
		Assert.Equal((700, 1), (Coins, Inv.GetItemCount("Girl")));
		Assert.Same(StoreManager.instance.GetProductList()["Girl"], Inv.GetCurrentlyEquipped(default));
		Assert.Equal("HotBlonde", Player.currStreaker);
		// Mower taps buy again each time at 300 apiece: 700 − 600 leaves 100 coins and a count of
		// 2. The 1 + 5 button sounds match the store button and the five item taps.
		Scene.Click("panelParentRoot/Mower");
		Scene.Click("panelParentRoot/Mower");
		Assert.Equal((100, 2), (Coins, Inv.GetItemCount("Mower")));
		Assert.Equal(1 + 5, Regex.Matches(Log, @"\[sound\] SndGUI_button").Count);
	}

	void OpenStore()
	{
		Engine.Run(1.1f);
		Assert.True(Scene.Click("mainMenuStoreButton"));
		Engine.Step();
	}

	[Fact]
	public void InAppPurchaseCancelsPaysOrIsRefusedOffline()
	{
		Load("Amazon");
		OpenStore();
		// The stub's bool conversion is false for destroyed objects. So Assert.False(listed)
		// checks that a listing was removed after the Amazon failure or the paid purchase, and
		// Assert.True that it stays when the Google store is offline.
		GameObject listed = Scene.Find("panelParentRoot/CoinsPack");
		Assert.True(Scene.Click("panelParentRoot/CoinsPack"));
		Assert.Contains("purchaseFailedEvent: no store here to pay for coins_pack", Log);
		Assert.False(listed);
		listed = Scene.Find("panelParentRoot/StarterBundle");
		AmazonIAP.AnswerNextPurchasePaid("tok-7");
		Scene.Click("panelParentRoot/StarterBundle");
		Assert.Contains("FLIP report Amazon purchase: product starter_bundle, receipt tok-7, values type 0 = 2000, type 1 = 20, user local-user", Log);
		Assert.False(listed);
		// Loading again gives a new save folder and scene within the same test.
		Load("Google");
		OpenStore();
		listed = Scene.Find("panelParentRoot/CoinsPack");
		Scene.Click("panelParentRoot/CoinsPack");
		Assert.Contains("store is offline", Log);
		Assert.True(listed);
	}

	[Fact]
	public void PowerupGoesOnAndOffTileAndAccessoriesAttachAndFall()
	{
		Load();
		GemParticleManager gems = GemParticleManager.instance;
		Tile tile = TilePool.GetInstance.TakeTile();
		tile.floor = 2;
		PowerupControl mower = Get<PowerupControl>("Mower"), cash = Get<PowerupControl>("BucketOCash");
		// Placing the mower on a floor-2 tile parents it to the tile, makes it the tile's blocking
		// obstacle, offsets it 1.5 to one side at height 3 and registers it in both particle
		// lists. Removal undoes each of these and parks it at the tile pool's position under the
		// powerup manager.
		mower.AddToScene(tile, Orientation.EAST);
		Assert.True(tile.currentPowerUp == mower && mower.isBeingUsed && mower.myRenderer.enabled && tile.obstacle);
		Assert.Same(tile.transform, mower.transform.parent);
		Assert.Same(mower.transform, tile.blockingObject);
		Assert.Equal((1.5f, 3f, 0f), (Math.Abs(mower.transform.localPosition.x), mower.transform.localPosition.y, mower.transform.localPosition.z));
		Assert.Contains(mower.transform, gems.powerupsToSparkle);
		Assert.Contains(mower.transform, gems.powerupsToSunburst);
		mower.RemoveFromScene(tile);
		Assert.False(tile.currentPowerUp || mower.isBeingUsed || mower.myRenderer.enabled || tile.obstacle);
		Assert.Same(PowerupManager.instance.transform, mower.transform.parent);
		Assert.Equal(TilePool.GetInstance.transform.position, mower.transform.position);
		Assert.DoesNotContain(mower.transform, gems.powerupsToSparkle.Concat(gems.powerupsToSunburst));
		Tile corner = TilePool.GetInstance.TakeTile();
		corner.currentType = TileType.Corner;
		// On a corner tile the cash bucket sits centred at height 2, blocks nothing, and sparkles
		// without a sunburst. The corner must still be an obstacle after removal.
		cash.AddToScene(corner, Orientation.NORTH);
		Assert.Equal(new Vector3(0, 2, 0), cash.transform.localPosition);
		Assert.Null(corner.blockingObject);
		Assert.Contains(cash.transform, gems.powerupsToSparkle);
		Assert.DoesNotContain(cash.transform, gems.powerupsToSunburst);
		cash.RemoveFromScene(corner);
		Assert.True(corner.obstacle);

		Transform at = Player.transform;
		PowerUpAccessory one = mower.powerUpAccessory1Instance, two = mower.powerUpAccessory2Instance;
		// Activation mounts both accessories on the player as kinematic triggers. The detach
		// method, found by its name prefix through reflection, drops them as gravity bodies with a
		// velocity of (0, 0, 1) despite the player's 50. DeActivate returns them hidden to the
		// tile pool.
		mower.Activate1(at);
		mower.Activate2(at);
		Assert.True(one.transform.parent == at && two.transform.parent == at && one.GetComponent<Renderer>().enabled);
		Rigidbody body = one.animatableObj.GetComponent<Rigidbody>();
		Assert.True(body.isKinematic && one.animatableObj.GetComponent<Collider>().isTrigger);
		Player.rigidbody.velocity = new Vector3(0, 0, 50);
		mower.SendMessage(typeof(PowerupControl).GetMethods().First(m => m.Name.StartsWith("DetachFrom")).Name, at);
		Assert.True(one.transform.parent == null && two.transform.parent == null);
		Assert.True(!body.isKinematic && body.useGravity && !one.animatableObj.GetComponent<Collider>().isTrigger);
		Assert.Equal(new Vector3(0, 0, 1), body.velocity);
		mower.DeActivate();
		Assert.Same(TilePool.GetInstance.transform, one.transform.parent);
		Assert.True(body.isKinematic && !one.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void RegisteredPowerupsSparkleAndOnlyMountsSunburst()
	{
		Load();
		GemParticleManager gems = GemParticleManager.instance;
		ParticleEmitter sparkle = gems.GetComponent<ParticleEmitter>(), sunburst = Get<ParticleEmitter>("Sunburst");
		PowerupControl[] all = PowerupManager.instance.GetComponentsInChildren<PowerupControl>();
		// Nothing emits until billboards are enabled. Then only the four mount powerups get a
		// sunburst, four particles a tick, while sparkle emits once per powerup plus four each
		// tick, at four to six ticks a second. Disabling the billboards stops both.
		Engine.Run(1);
		Assert.Equal(0, sparkle.emitted + sunburst.emitted);
		foreach (PowerupControl p in all) p.EnableParticlesOnBillboard(true);
		Assert.Equal(new[] { "Mower", "Pogo", "Skateboard", "Tricycle" }, gems.powerupsToSunburst.Select(t => t.name));
		Engine.Run(1);
		int ticks = sunburst.emitted / 4;
		Assert.InRange(ticks, 4, 6);
		Assert.Equal(4 * ticks, sunburst.emitted);
		Assert.Equal((all.Length + 4) * ticks, sparkle.emitted);
		foreach (PowerupControl p in all) p.EnableParticlesOnBillboard(false);
		int before = sparkle.emitted + sunburst.emitted;
		Engine.Run(1);
		Assert.Equal(before, sparkle.emitted + sunburst.emitted);
	}

	[Fact]
	public void PooledTileRecoloursAndFacesTheCameraUntilReturned()
	{
		Load();
		TilePool pool = TilePool.GetInstance;
		// A taken tile is active and unparented, with four equal vertex colours drawn from its
		// colorizer's list.
		Tile tile = pool.TakeTile();
		Assert.True(tile.gameObject.activeInHierarchy && tile.transform.parent == null);
		Color[] colors = tile.GetComponent<MeshFilter>().mesh.colors;
		Assert.Equal(4, colors.Length);
		Assert.Contains(colors[0], tile.GetComponent<MeshColorizer>().possibleColors);
		Assert.All(colors, c => Assert.Equal(colors[0], c));
		Transform board = tile.GetComponentInChildren<LookAtScript>().transform;
		// After a step, the billboard's forward must point at the main camera. Once the tile is
		// returned it stops turning, even when set active again.
		tile.transform.position = new Vector3(10, 0, 30);
		Engine.Step();
		Assert.True(Vector3.Distance((Camera.main.transform.position - board.position).normalized, board.forward) < 1e-3f);
		pool.ReturnTile(tile);
		Assert.True(!tile.gameObject.activeInHierarchy && tile.transform.parent == pool.transform);
		tile.gameObject.SetActive(true);
		board.rotation = Quaternion.identity;
		Engine.Step();
		Assert.Equal(Vector3.forward, board.forward);
	}

	[Fact]
	public void AdEventsAndNoFillAnswersAreLoggedWithChannel()
	{
		Load();
		GameObject ads = Scene.Find("NCAdsEventHandler");
		// Ad events are logged with their channel. M_More without fill logs a MoreApps NoFill, and
		// an application pause during a run logs a full-screen NoFill and opens the pause panel at
		// time scale 0.
		ads.SendMessage("onVideoAdStart", "Vungle");
		Assert.Contains("AdsEvent Video Start : Vungle" + Environment.NewLine, Log);
		Engine.Run(1.1f);
		Assert.True(Scene.Click("M_More"));
		Assert.Contains("AdsEvent More NoFill : MoreApps", Log);
		Play();
		Assert.DoesNotContain("AdsEvent Full NoFill", Log);
		Engine.Broadcast("OnApplicationPause", true);
		Assert.Contains("AdsEvent Full NoFill : SUCCESS_SCREEN", Log);
		Assert.True(Time.timeScale == 0 && Shown("pausePanel"));
	}

	[Fact]
	public void AnimationEventsPlayTheirSounds()
	{
		Load();
		GameObject model = Scene.Find("PlayerModel");
		// Forty repeats are expected to bring out every variant. The test wants footstep variants
		// 1 to 3, paint-can variants 1 and 2, and no missing sound.
		for (int i = 0; i < 40; i++)
		{
			model.SendMessage("Footstep");
			model.SendMessage("PaintRun");
		}
		model.SendMessage("PelicanEvent");
		model.SendMessage("PogoStart");
		Func<string, string> variants = name => string.Concat(Regex.Matches(Log, @"\[sound\] SndGame_" + name + @"(\d)").Select(m => m.Groups[1].Value).Distinct().OrderBy(v => v));
		Assert.Equal("123", variants("Footstep"));
		Assert.Equal("12", variants("PaintCanStep"));
		Assert.Contains("[sound] SndGame_PelicanLoop volume 1 pitch 1 (loop)", Log);
		Assert.Contains("[sound] SndGame_Pogostick", Log);
		Assert.DoesNotContain("Sound not found", Log);
	}

	[Fact]
	public void RunPlacesPowerupsAheadAndTheRunnerTakesThem()
	{
		Load();
		Play();
		var tiles = TileGenerator.GetInstance.tilesInUse;
		// The z gap between camera and runner is kept here so the test can later check that the
		// camera still follows at the same distance.
		float cameraGap = Camera.main.transform.position.z - Player.transform.position.z;
		ParticleEmitter sparkle = GemParticleManager.instance.GetComponent<ParticleEmitter>();
		Assert.True(Until(() => tiles.Any(t => t.currentPowerUp), 30));
		PowerupControl placed = tiles.First(t => t.currentPowerUp).currentPowerUp;
		Assert.True(placed.transform.position.z > Player.transform.position.z && placed.myRenderer.enabled);
		int emitted = sparkle.emitted;
		// The placed powerup must be taken within 5 s, which hides its renderer and adds sparkle
		// particles.
		Assert.True(Until(() => !placed.isBeingUsed, 5));
		Assert.True(sparkle.emitted > emitted);
		Assert.False(placed.myRenderer.enabled);
		Transform tricycle = Get<PowerupControl>("Tricycle").powerUpAccessory1Instance.transform;
		// The tricycle must mount on the master joint within 60 s and later go back to the tile
		// pool. After that, both bucks and a free spin must be collected.
		Assert.True(Until(() => tricycle.parent == Player.playerMasterJoint, 60));
		Assert.True(Player.usedTricycle);
		Assert.True(Until(() => tricycle.parent == TilePool.GetInstance.transform, 30));
		Assert.True(Until(() => Player.bucksCollected > 0 && Inv.GetItemCount("Spins") > 0, 60));
		Assert.Matches("FOUND\n\\d+ \\[|FREE\nSPIN", Ui.bonusText.text);
		int bucks = Player.bucksCollected;
		Assert.Equal(cameraGap, Camera.main.transform.position.z - Player.transform.position.z, 3);
		// Quitting with 50 gems after riding the tricycle at upgrade level 0 gives 55 coins, and
		// the bucks count carries over unchanged.
		Gems(50);
		Scene.Click("pauseButton");
		Scene.Click("pauseMainMenuButton");
		Scene.Click("dialogYesButton");
		Engine.Run(1.2f);
		Assert.Equal((55, bucks), (Coins, Inv.GetItemCount("Bucks")));
	}
}
