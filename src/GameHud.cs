/*
 * Runs the game's menus, in-run HUD, pause and game-over flow as one scene-wide instance reached
 * through GetInstance. Awake builds the HUD prefab and binds NGUI buttons to handler methods by
 * name. Start links the other managers and shows the menu. A run goes PlayButtonOnClick →
 * DoPlayButtonStuff → BeginPlaying → StartButton, and FinishStarting sets the run's values. During
 * a run, UpdateScoreText polls distance and rings while AddRing and EmptyMeter move a 100-ring
 * meter that raises bonus tiers. GameOver or a confirmed quit banks the run's rewards, strips
 * spinner equipment and returns through GoToMainMenuRoutine, while Update drives a second set of
 * GUITexture screens from taps.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using NeocortexData;

public class GameHud : MonoBehaviour {
	
#region EXTERNAL_VARS	
	private Neocortex ncObj;
	public UISprite blackBackground;
	/// <summary>
	/// Remembers which of the pause or resurrect panels HideGUIButtonOnClick last hid, so the next
	/// click can show it again; before any assignment it holds the first enum value, GUIPanel.
	/// </summary>
	Panels lastOpen;
	
	/// <summary>
	/// Set by the first Awake; later instances destroy themselves, so GetInstance keeps returning
	/// the first one.
	/// </summary>
	private static GameHud myInstance;
	
	public GenericDialog dialog;
	public OfferwallDialog offerwallDialog;

	[HideInInspector]
	public InGameHUD inGameHud;
	public UILabel tutorialText;
	PlayerController player;
	TileGenerator tileGenerator;
	public OpeningAnimation openingAnimation;
	private SoundManager soundManager;
	private RingCollect ringCollect;
	private PauseHandler pauseHandler;
	private StoreManager storeManager;
	public Camera GameCamera;
	public RenderTexture tvRenderTexture;
	int mostRings;
	/// <summary>
	/// True while this run's ring count is above the stored best in mostRings; UpdateRings uses it
	/// to choose which value to save.
	/// </summary>
	bool mostRingsBool = false;
	/// <summary>
	/// Ring count at which the meter was last emptied, modulo 100; AddRing subtracts it so the
	/// meter restarts from zero after EmptyMeter.
	/// </summary>
	float ringMeterOffset = 0;
	/// <summary>
	/// Factor applied to distance-plus-rings points and to each bonus; Init sets it to 12 and
	/// EmptyMeter lowers it to 10.
	/// </summary>
	public int multiplier;
	/// <summary>
	/// Runs started, loaded from the gameCount key in Start, incremented in BeginPlaying and
	/// written back in StartButton.
	/// </summary>
	int gameCount;
	public GameObject startArea;
	public float currScore = 0.0f;
	float meterFill = 0.0f;
	float bonus = 0.0f;
	/// <summary>
	/// Current meter tier: 600, 750, 1050, 1400 or 2100. ScoreBar awards it and moves one step up,
	/// and 2100 is the top, where it stays.
	/// </summary>
	int bonusValue = 600;
	public UILabel bonusText;
	/// <summary>
	/// Final factor on the score, taken from the equipped game mode in FinishStarting.
	/// </summary>
	public float modeMultiplier = 1.0f;
	public GameObject countdownText1;
	public GameObject countdownText2;
	public GameObject countdownText3;
	[HideInInspector]
	public bool inMainMenu = true;
	public bool spinnerEnabled = true;
	public AudioClip musicIntro;
	public AudioClip musicLoop;
	public AudioClip menuBringIn;
	public AudioClip menuLoop;
	public Camera guiCamera;
	UIPanel guiPanel;
	public UIButton hideGuiButton;
	public UILabel hideGuiText;
	public UIPanel optionsPanel;
	public OptionsPanelScript optionsPanelScript;
	public UIButton optionsMainMenuButton;
	public UIPanel mainMenuPanel;
	public UIButton mainMenuPlayButton;
	public GameObject mainMenuPlayButtonTV;
	public UIButton mainMenuStatsButton;
	public UIButton mainMenuOptionsButton;
	public UIButton mainMenuStoreButton;
	public UIButton mainMenuSpinnerButton;
	public StorePopupManager storePopup;
	public StorePopupManager inAppStorePopup;
	public FBLeaderboard fbLeaderboardPanel;
	public SpinnerManager spinnerManager;
	public UIButton collectionButton;
	public UIButton achievementsButton;
	public UIButton resetButton;
	public UIPanel achievementsBackText;
	public BadgeScript trophyBadge;
	public BadgeScript storeBadge;
	public BadgeScript achievementBadge;
	public BadgeScript spinnerBadge;
	public GameOverScript gameOverScript;
	public GameObject collectionWonPanel;
	public UIPanel resurrectPanel;
	public UIPanel fadeToScenePanel;
	public UIPanel chooseMountPanel;
	public UIPanel pausePanel;
	public UIButton pauseMainMenuButton;
	public UIButton pauseResumeButton;
	public UIButton pauseRetryButton;
	public UILabel nextAchievementTitle;
	public UILabel nextAchievementDesc;
	float distance = 0;
	public UIPanel statsPanel;
	public UIButton statsMainMenuButton;
	/// <summary>
	/// Hold time left for the popup panel, in ticks of 0.1 s; PopupText starts it at 40, which is 4
	/// s, and can raise it to 20 for a new text.
	/// </summary>
	float untilDistanceDismiss = 0;
	public GameOverAdRunner adRunner;
	bool adsDismissToMenu = false;
	public GameObject adLoadingOverlay;
	public UIPanel adPanel;
	public Renderer adImage;	
	[HideInInspector]
	public float runStartTime;
	int lastRunDist = 0;
	int bestRunDist = 0;
	
	float earnedRings = 0.0f;
	/// <summary>
	/// True while EmptyMeter runs; it blocks a second EmptyMeter and makes AddRing queue rings in
	/// ringsToAdd instead of moving the meter.
	/// </summary>
	bool ringMeterEmptying = false;
	/// <summary>
	/// Meter fill owed for rings collected during EmptyMeter, 0.01 per ring; EmptyMeter pays it
	/// back after draining.
	/// </summary>
	float ringsToAdd = 0.0f;
	public GameObject loadIcon;
	[HideInInspector]
	public bool startGame = false;
	[HideInInspector]
	public bool loadScreenIsUp = false;
	/// <summary>
	/// Games counted by SaveGameQuitData under GamesPlayedKey; ResetButtonOnClick sets it back to
	/// 0.
	/// </summary>
	int gamesPlayed;
	float lastUnpauseTime;
	[HideInInspector]
	public bool quitFromPause;
	public UIButton spinnerMainMenuButton;
	public UILabel subtitleText;
	public GameObject subtitleBackground;
	public GameObject subtitleWhiteBox;
	public GameObject subtitleChaserFace;
	public GameObject subtitleGirlfriendFace;
	public GameObject subtitleGnomeFace;
	public GameObject subtitleZombieFace;
	public GameObject MY_MainMenu;
	public GameObject MY_PauseScreen;
	public GameObject MY_GameOverScreen;
	public GameObject MY_LoadingScreen;
	public GUITexture M_PlayBttn;
	public GUITexture M_Quit;
	public GUITexture M_More;
	public GUITexture P_ResumeBttn;
	public GUITexture P_Restart;
	public GUITexture P_MainMenu;
	public GUITexture G_Restart;
	public GUITexture G_MainMenu;
	public GameObject gameHud;
	/// <summary>
	/// Either "retry" or "mainMenu", stored by ConfirmLeaveGame and read by QuitGameRoutine after
	/// the player confirms.
	/// </summary>
	string leaveGameTarget;
#endregion	
	
#region ENUMERATIONS	
	/// <summary>
	/// Keys for ShowPanel and HidePanel; a value with no case in those switches falls to default
	/// and does nothing there.
	/// </summary>
	public enum Panels {
		GUIPanel,
		LoadingPanel,
		MenuPanel = 2,
		OptionsPanel = 3,
		StatsPanel = 4,
		OldGameOverPanel = 5,
		PausePanel = 6,
		ChooseMountPanel = 7,
		ResurrectPanel = 8,
		SpinnerPanel = 9
	}
	/// <summary>
	/// Selects the face shown beside a subtitle in ShowMessage; zombie is also the result for any
	/// value not matched by the first three.
	/// </summary>
	public enum ChaseFaceType {
		male,
		female,
		gnome,
		zombie
	}
#endregion	

	/// <summary>
	/// Null until the first GameHud has run Awake.
	/// </summary>
	public static GameHud GetInstance {
		get {
			return myInstance;
		}		
	}
	
	void Awake() {
		ncObj = Neocortex.getInstance();
		GetComponent<Camera>().orthographicSize = 1.1f;
	
		// The camera size and the Neocortex object are set before this check, so a duplicate does
		// both and then destroys itself without building a second HUD.
		if (myInstance != null) {
			Destroy(gameObject);
			return;
		}
		myInstance = this;
		
		// The HUD prefab's first child carries both the InGameHUD script and its UIPanel; the
		// fields read from it, such as distancePanel and pauseButton, must exist before the button
		// wiring below.
		UnityEngine.Object resource = Resources.Load("Prefabs/HudFull", typeof(GameObject));
		
		gameHud = Instantiate(resource) as GameObject;
		
		var firstChild = gameHud.transform.GetChild(0);
		inGameHud = firstChild.gameObject.GetComponent<InGameHUD>();
		guiPanel = firstChild.gameObject.GetComponent<UIPanel>();
		NGUITools.SetActive(inGameHud.distancePanel.gameObject, false);
#region UI_BUTTON_SETUP
		// Main Menu		
		UIButtonMessage message = mainMenuPlayButton.gameObject.AddComponent<UIButtonMessage>();
		// Each UIButtonMessage calls the named method on this object on click, which is how the
		// private handlers below are reached; a renamed handler leaves its button without a target
		// and gives no compile error.
		message.target = gameObject;
		message.functionName = "PlayButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;
		
		message = mainMenuPlayButtonTV.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "PlayButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;
		
		message = mainMenuStatsButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "StatsButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;

		message = mainMenuStoreButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "StoreButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;
		
		message = mainMenuSpinnerButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "SpinnerButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;

		message = mainMenuOptionsButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "OptionsButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;

		// The collection, achievements and reset buttons are optional and get a handler only when
		// assigned.
		if (collectionButton) {
			message = collectionButton.gameObject.AddComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "CollectionButtonOnClick";
			message.trigger = UIButtonMessage.Trigger.OnClick;
		}
		
		if (achievementsButton) {
			message = achievementsButton.gameObject.AddComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "AchievementsButtonOnClick";
			message.trigger = UIButtonMessage.Trigger.OnClick;
		}

		if (resetButton) {
			message = resetButton.gameObject.AddComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "ResetButtonOnClick";
			message.trigger = UIButtonMessage.Trigger.OnClick;
		}
		

		// Pause Screen
		message = pauseMainMenuButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "PauseMainMenuButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;

		message = pauseResumeButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "ResumeButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;

		message = pauseRetryButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "RestartButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;


		message = hideGuiButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "HideGUIButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;		

		message = inGameHud.pauseButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "PauseButtonOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;

		message = spinnerMainMenuButton.gameObject.AddComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "ReturnToMainMenuOnClick";
		message.trigger = UIButtonMessage.Trigger.OnClick;						
#endregion		
		
		mainMenuPanel.gameObject.SetActiveRecursively(true);
		
		Input.multiTouchEnabled = false;
		
		// Loaded here so SaveGameQuitData keeps counting from the stored value; quitFromPause
		// starts true so the first menu hides the game-over button groups.
		gamesPlayed = KeychainPrefs.GetInt(GamesPlayedKey, 0);
		quitFromPause = true;
	}

	void Start() {
		MY_MainMenu.active = true;
		MY_LoadingScreen.active = true;
		MY_PauseScreen.active = false;
		MY_GameOverScreen.active = false;
		subtitleText.gameObject.active = false;
		// While in the menu the game camera draws into tvRenderTexture instead of the screen;
		// BeginPlaying clears this so the run draws to the screen.
		GameCamera.targetTexture = tvRenderTexture;
		
		tileGenerator = TileGenerator.GetInstance;	
		player = PlayerController.GetInstance;
		
		// Every panel is hidden first and the menu is shown last, so only the menu is visible once
		// Start ends.
		HidePanel(Panels.MenuPanel);				
		HidePanel(Panels.PausePanel);
		HidePanel(Panels.GUIPanel);
		HidePanel(Panels.OptionsPanel);
		HidePanel(Panels.StatsPanel);
		HidePanel(Panels.ResurrectPanel);
		fadeToScenePanel.gameObject.SetActiveRecursively(false);
		chooseMountPanel.gameObject.SetActiveRecursively(false);
		
		gameCount = KeychainPrefs.GetInt("gameCount");
		
		hideGuiButton.isEnabled = false;
		hideGuiButton.gameObject.active = false;
		hideGuiText.gameObject.active = false;
		
		soundManager = SoundManager.GetInstance;
		ringCollect = player.GetComponent<RingCollect>();
		pauseHandler = PauseHandler.GetInstance;
		storeManager = StoreManager.instance;
		spinnerManager = SpinnerManager.GetInstance;
		spinnerManager.SetSpinEarnedDelegate(OnFreeSpinEarned);
		// Hiding the spinner panel needs spinnerManager, so this call comes after that field is
		// fetched above.
		HidePanel(Panels.SpinnerPanel);
		ShowPanel(Panels.MenuPanel);
	
		// With a start area assigned, a run begins at once instead of waiting for the play button.
		if (startArea != null){
			StartCoroutine("StartButton");
		}

		if (storePopup) storePopup.playButtonSoundDel = PlayButtonSound;
		if (inAppStorePopup) inAppStorePopup.playButtonSoundDel = PlayButtonSound;
		

		// Init resets the score state and starts the repeating score update.
		Init();

		// HandleLaunch counts each launch: the callback covers resumes, and the delayed call
		// counts this first start. OnDestroy removes the handler again.
		FLIPCallbacks.ResumeLaunchDetected += HandleLaunch;
		Invoke("HandleLaunch", 0.1f);
		// The play button stays disabled for the first second.
		StartCoroutine(WaitToEnableButton(mainMenuPlayButton, 1.0f));
		StartCoroutine(UnloadDelay());
	}

	/// <summary>
	/// Unloads any loaded mount 0.1 s of game time after Start.
	/// </summary>
	IEnumerator UnloadDelay() {
		yield return new WaitForSeconds(0.1f);
		PowerupManager.instance.UnloadMount();
	}

	/// <summary>
	/// Buys and equips, with in-game currency, each product whose key is exactly "Girl"; it starts
	/// no run itself.
	/// </summary>
	public void BuyFemaleAndPlay()
	{
		foreach(StoreItem i in StoreManager.instance.GetProductList().Values)
		{
			if(i.productKey == "Girl")
			{
				StoreManager.instance.purchaseAndEquipItem(i, InventoryManager.PurchaseType.InGameCurrency);
			}
		}
	}

	void OnDestroy()
	{
		FLIPCallbacks.ResumeLaunchDetected -= HandleLaunch;
	}
	
	/// <summary>
	/// Resets per-run score state and the meter display. Writing 12 and reading it back leaves
	/// multiplier at 12 on every call. CancelInvoke before InvokeRepeating keeps a second Init from
	/// running two score updates at once.
	/// </summary>
	public void Init() {
		KeychainPrefs.SetInt("multiplier", 12);
		multiplier = KeychainPrefs.GetInt("multiplier");	
		mostRings = KeychainPrefs.GetInt("roundRings");
		HidePanel(Panels.PausePanel);
		HidePanel(Panels.GUIPanel);
		HidePanel(Panels.OptionsPanel);
		HidePanel(Panels.StatsPanel);
		CollectionManager.instance.SetCollectionActive(false);
		inAppStorePopup.panelParentRoot.SetActiveRecursively(false);
		currScore = 0.0f;
		bonus = 0.0f;
		ringMeterOffset = 0.0f;
		if (inGameHud.scoreProgBar != null) {
			inGameHud.scoreProgBar.fillAmount = 0.0f;
		}
		inGameHud.scoreText.text = "0";
		inGameHud.UpdateGemText(0);
		ringMeterEmptying = false;
		NGUITools.SetActive(inGameHud.distancePanel.gameObject, false);
		bonusValue = 600;
		UpdateMultiplierIcon();
		CancelInvoke("UpdateScoreText");
		InvokeRepeating("UpdateScoreText", 0, 0.1f);
	}
	
	
	/// <summary>
	/// Asks before leaving a run and keeps the target in leaveGameTarget for QuitGameRoutine. With
	/// no dialog assigned nothing happens. For a retry the spinner warning replaces the default
	/// text when spinner equipment is equipped; for any other target the plain quit text is used.
	/// </summary>
	public void ConfirmLeaveGame(string target) {
		leaveGameTarget = target;
		if (dialog) {
			string spinTossMsg = "Your progress will be lost!\nAre you sure you want to\nstart a new game?";
			if (UsingSpinnerEquipment()) {
				spinTossMsg = "You will lose any active spinner rewards\nif you quit game. Are you sure?";
			}
			// A target that merely contains "retry" gets the restart text here, but
			// QuitGameRoutine acts only on an exact "retry" or "mainMenu".
			if (target.Contains("retry")) {
				dialog.ShowYesNo("Restart Game?",spinTossMsg, string.Empty, string.Empty, QuitGame, CancelQuit);
			} else {
				spinTossMsg = "Your progress will be lost!\nAre you sure you want to quit?";
				dialog.ShowYesNo("Quit Current Game?", spinTossMsg, string.Empty, string.Empty, QuitGame, CancelQuit);
			}
			}
		}
		
	/// <summary>
	/// Yes-callback of the leave dialog; CancelQuit is the no-callback and does nothing.
	/// </summary>
	void QuitGame() {
		StartCoroutine(QuitGameRoutine());
	}
	
	IEnumerator QuitGameRoutine() {
		ShowLoadScreen();
		// Three end-of-frame waits let the load screen appear before the saving and cleanup work.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		quitFromPause = true;

			if (PelicanManager.selfRef!=null){
				PelicanManager.selfRef.KillPelican();
			}
		// Rewards are saved before spinner equipment is removed; then the stored target chooses
		// retry or menu, and any other value does neither.
		SaveGameQuitData(false);
		PurgeSpinnerEquipment();
		
		
		if ("retry" == leaveGameTarget) {
			DoRetry();
		} else if ("mainMenu" == leaveGameTarget) {
			ShowLoadScreen();
			player.UnloadAllAnimations();
			StartCoroutine(LoadRandomStreakerBeforeMenu());
		}
	}
	
	/// <summary>
	/// Bound to the hardware back button while the menu is shown, as set in ShowPanel; no callback
	/// runs on cancel.
	/// </summary>
	public void ConfirmQuitStreaker() {
		string spinTossMsg = "Are you sure you want to leave the game?";
		dialog.ShowYesNo("Quit Streaker?", spinTossMsg, string.Empty, string.Empty, QuitStreaker, null);		
	}
	
	static void QuitStreaker() {
		Application.Quit();
	}
	
	/// <summary>
	/// Banks the run's rings as coins, plus a tricycle bonus and the collected bucks, and counts
	/// one more game. Example: 200 rings with a tricycle upgrade value of 10 gives
	/// (int)(200*10/100) = 20, so 220 coins. If that truncates to 0, from an upgrade value of 0 or
	/// too few rings, the defaultBoost of the last TricycleUpgrade item in the product list is used
	/// instead; with defaultBoost 5 the same 200 rings give 10.
	/// </summary>
	public void SaveGameQuitData(bool fromGameOver){
		float ringsEarned = RingCollect.GetInstance.currRings;
		
		int ringsFromTricycle = 0;
		if (player.usedTricycle) {
			ringsFromTricycle = (int)(ringsEarned * InventoryManager.instance.GetUpgradeValue(InventoryManager.UpgradeableType.TricycleUpgrade) / 100.0f);
			if (ringsFromTricycle == 0){
				float defaultBoost = 0.0f;
				foreach (StoreItem i in StoreManager.instance.GetProductList().Values) {
					if (i.productKey.Contains("TricycleUpgrade") && i is UpgradeItem) {
						defaultBoost = ((UpgradeItem) i).defaultBoost;
					}
				}
				ringsFromTricycle = (int)(ringsEarned * defaultBoost / 100.0f);
			}
		}
		// totalCollected keeps the fractional ring count, while the coin grant below truncates it
		// to an int.
		KeychainPrefs.SetFloat("totalCollected",
			KeychainPrefs.GetFloat("totalCollected") + (ringsEarned + ringsFromTricycle));
		
		InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, (int)(ringsEarned + ringsFromTricycle), InventoryManager.TransactionType.Earned);
		InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Bucks, player.bucksCollected, InventoryManager.TransactionType.Earned);
		gamesPlayed++;
		KeychainPrefs.SetInt(GamesPlayedKey, gamesPlayed);
		// Save writes the total and the game count at once; this method runs both on game over and
		// on a confirmed quit.
		KeychainPrefs.Save();
	}
	
	void CancelQuit() {
	}
	
	/// <summary>
	/// Registered with the spinner manager in Start. It refreshes the spinner badge and the other
	/// badges, and throbs the spinner only within 5 real-time seconds of lastUnpauseTime while the
	/// menu is up and no game-over ad is running.
	/// </summary>
	public void OnFreeSpinEarned() {
		if (spinnerBadge) {
			SpinnerManager.GetInstance.CalculateConsumables();
			spinnerBadge.Initialize(SpinnerManager.GetInstance.GetSpinCount());
			UpdateBadgeCounts();
		}
		
		if (Time.realtimeSinceStartup - lastUnpauseTime < 5) {
			if (mainMenuPanel.gameObject.active && SpinnerEnabled() && !adRunner.Running) {
				ThrobSpinner();
			}
		}
	}
	
	public bool SpinnerEnabled() {
		return true;
	}
	
	/// <summary>
	/// Unity calls this with true when the app goes to the background. It shows both the NGUI pause
	/// panel and the MY_ pause screen and enables the hide-GUI toggle; the call with false on
	/// resume changes nothing.
	/// </summary>
	void OnApplicationPause(bool stop) {

		
		Debug.Log("Onapplication pause");

		if(stop){
			
			Debug.Log("pause me ");
			pausePanel.gameObject.SetActiveRecursively(true);
			
			MY_LoadingScreen.SetActive(false);	
			MY_GameOverScreen.SetActive(false);	
			MY_PauseScreen.SetActive(true);
			SetNextAchievementText(false);

			hideGuiButton.isEnabled = true;
			hideGuiButton.gameObject.active = true;
			hideGuiText.gameObject.active = true;
	Debug.Log("pause sure");
		}
		
	}
	
	/// <summary>
	/// Each badge is optional; the store badge also needs storeManager, which is set in Start, so a
	/// call before Start skips it.
	/// </summary>
	public void UpdateBadgeCounts() {
		if (trophyBadge) {
			trophyBadge.Initialize( BadgeUtility.GetNewItemCount(BadgeUtility.BadgeableItem.CollectionItem) );
		}
		if (achievementBadge) {
			achievementBadge.Initialize( BadgeUtility.GetNewItemCount(BadgeUtility.BadgeableItem.Achievement) );
		}
		if (storeBadge && storeManager) {
			storeBadge.Initialize( storeManager.HowManyBuyable() );
		}
		
		if (spinnerBadge) {
			SpinnerManager.GetInstance.CalculateConsumables();
			spinnerBadge.Initialize(SpinnerManager.GetInstance.GetSpinCount());
		}
	}
	
	
	/// <summary>
	/// Runs every 0.1 s from Init's InvokeRepeating and does nothing while inMainMenu. Score =
	/// (int)((((int)distance + 5*rings) * multiplier + bonus) * modeMultiplier). Example: distance
	/// 120.7, 10 rings, multiplier 12, bonus 0 and mode 1.0 give (120+50)*12 = 2040.
	/// </summary>
	void UpdateScoreText() {
		if (inMainMenu) {
			return;
		}
		scoreUpdateCount++;
		float newScore = (int)((((int)player.Distance + 5.0f * ringCollect.currRings) * multiplier + bonus) * modeMultiplier);
		
		// The label and box are only rewritten when the score changes.
		if (newScore != currScore)
		{
			inGameHud.scoreText.text = "" + newScore;
			currScore = newScore;
			
			
			// Box width grows by 0.05 per digit, plus one more step: 2040 has 4 digits, so the
			// width is (4+1)*0.05 = 0.25. The clamp turns a -1 from Digits into 0.
			float width = ((Mathf.Clamp(Digits(currScore),0,50)+1) * 0.05f);
			Vector3 tempScale = inGameHud.scoreBox.transform.localScale;
			tempScale.x = width;
			inGameHud.scoreBox.transform.localScale = tempScale;
		}
	}
	
	//number of digits in a number (or argument)
	int Digits(float argument) {
		if (argument <= 9) {
			return 1;
		} else if (argument <= 99) {
			return 2;
		} else if (argument <= 999) {
			return 3;
		} else if (argument <= 9999) {
			return 4;
		} else if (argument <= 99999) {
			return 5;
		} else if (argument <= 999999) {
			return 6;
		} else if (argument <= 9999999) {
			return 7;
		} else if (argument <= 99999999) {
			return 8;
		} else if (argument <= 999999999) {
			return 9;
		} else if (argument <= 9999999999) {
			return 10;
		} else if (argument <= 99999999999) {
			return 11;
		} else {
			return -1;
		}
	}
	
	void FixedUpdate() {
	}
	
	/// <summary>
	/// Handles taps on the GUITexture buttons of the MY_ screens. Each screen block checks its own
	/// active flag at the moment it is reached, in the order main menu, pause, game over.
	/// </summary>
	void Update() {
					if (Input.GetMouseButtonDown(0)){
					
						if (MY_MainMenu.active){
							
							if (M_PlayBttn.HitTest(Input.mousePosition)){
								MY_LoadingScreen.active = true;
								
								Debug.Log("M_PlayBttn");
								MyPlayButtonOnClick();
								
							}
							else if (M_More.HitTest(Input.mousePosition)){
								Debug.Log("More");
								Neocortex.showMoreAppsG();
							}
							else if (M_Quit.HitTest(Input.mousePosition)){
								Debug.Log("M_Quit");
								Application.Quit();
							}
							
						}
						
						if (MY_PauseScreen.active){
							
							// Restart unpauses first and then starts a new run through the play
							// path, without the confirm dialog the NGUI retry button shows.
							if (P_Restart.HitTest(Input.mousePosition)){
								
								MY_PauseScreen.active = false;
								MY_LoadingScreen.active = true;
								Debug.Log("P_Restart");
								
									ResumeButtonOnClick();
									MyPlayButtonOnClick();
								
								
							}
							if (P_ResumeBttn.HitTest(Input.mousePosition)){
								
								Debug.Log("P_ResumeBttn");
								
								MY_PauseScreen.active = false;
								
								ResumeButtonOnClick();

							}
							if (P_MainMenu.HitTest(Input.mousePosition)){
								Debug.Log("P_MainMenu");
								MY_PauseScreen.active = false;
								PauseMainMenuButtonOnClick();
							}
						}
						
						if (MY_GameOverScreen.active){
							
							// The game-over buttons only swap screens and notify Neocortex, since
							// GameOver already sent the HUD back to the menu. Restart goes through
							// PlayButtonOnClick, which ignores the tap while mainMenuPlayButton is
							// disabled, until FailsafeEnableButton turns it on.
							if (G_MainMenu.HitTest(Input.mousePosition)){
								Debug.Log("G_MainMenu");
								Neocortex.onMainMenuG(Neocortex.AdPlacement.SUCCESS_SCREEN);
								Debug.Log("main menu ads");								
								MY_MainMenu.active = true;
								MY_GameOverScreen.active = false;
							}
							
							if (G_Restart.HitTest(Input.mousePosition)){
								Debug.Log("G_MainMenu");
								MY_LoadingScreen.active = true;
								MyPlayButtonOnClick();
								MY_GameOverScreen.active = false;
							}
						}
						
	}
	}
	
	/// <summary>
	/// Called when the meter fills: it empties the meter, awards the current tier and moves to the
	/// next. Example: at multiplier 12 the first full meter adds 600*12 = 7200 to bonus and
	/// bonusValue becomes 750; from 2100 the tier stays at 2100.
	/// </summary>
	void ScoreBar() {
		if (inGameHud.scoreProgBar) {
			inGameHud.scoreProgBar.fillAmount = 0.0f;
		}
		
		meterFill = 0.0f;
		Bonus(bonusValue);
		
		if (bonusValue == 600){
			bonusValue = 750;
		}
		else if (bonusValue == 750){
			bonusValue = 1050;
		}
		else if (bonusValue == 1050){
			bonusValue = 1400;
		}
		else if (bonusValue == 1400){
			bonusValue = 2100;
		}
		UpdateMultiplierIcon();
	}
	
	/// <summary>
	/// Maps the tier to meter icons: 750 gives 1, 1050 gives 2, 1400 gives 3, and 2100 or more
	/// gives 4; at 600 the widgets are only reset. Nothing happens when the HUD has no x1 widget.
	/// </summary>
	public void UpdateMultiplierIcon() {
		if (inGameHud.x1 != null) {
			inGameHud.ResetGemWidgets();
			if (bonusValue >= 2100){
				inGameHud.MeterFill(4);
			}
			else if (bonusValue >= 1400){
				inGameHud.MeterFill(3);
			}
			else if (bonusValue >= 1050){
				inGameHud.MeterFill(2);
			}
			else if (bonusValue >= 750){
				inGameHud.MeterFill(1);			
			}
		}
	}
	
	/// <summary>
	/// The completed-achievement list is stored for GameOverDelay, and rewards are saved and
	/// spinner equipment removed before the game-over screen shows. The play button disabled here
	/// is re-enabled by FailsafeEnableButton from GoToMainMenuRoutine.
	/// </summary>
	public void GameOver(List<int> achieveCompleted) {
		achievementsCompleted = achieveCompleted;
		HidePanel(Panels.GUIPanel);
		HidePanel(Panels.PausePanel);
		NGUITools.SetActive(inGameHud.distancePanel.gameObject, false);
		startGame = false;
				
		SaveGameQuitData(true);
		PurgeSpinnerEquipment();
			
		GameOverDelay();
		
		mainMenuPlayButton.isEnabled = false;
		GoToMainMenu(true);
		
		
		TruckAdControl.instance.GameOverHappened();
	}
	
	/// <summary>
	/// Resets the spin-prize gem multiplier to 1 and puts the default item back into each slot that
	/// holds spinner equipment.
	/// </summary>
	public void PurgeSpinnerEquipment() {
		KeychainPrefs.SetInt("SpinPrizeGemMultiplier.multiplier", 1);
		
		foreach (StoreManager.EquipType i in DetectSpinnerEquipment()) {
			InventoryManager.instance.EquipDefault(i);
		}
	}

	public bool UsingSpinnerEquipment() {
		List<StoreManager.EquipType> spinables = DetectSpinnerEquipment();
		return (spinables.Count > 0);
	}
	
	/// <summary>
	/// An equipped item counts as spinner equipment when it is neither owned nor a default item;
	/// empty slots are skipped. Example: a won streaker that is not in the inventory is listed
	/// under its EquipType.
	/// </summary>
	public List<StoreManager.EquipType> DetectSpinnerEquipment() {
		List<StoreManager.EquipType> detected = new List<StoreManager.EquipType>();
		
		foreach (StoreManager.EquipType i in System.Enum.GetValues(typeof(StoreManager.EquipType))) {
			StoreItem item = InventoryManager.instance.GetCurrentlyEquipped(i);
			
			if (null == item) {
				// noop -- no handling of this case
			} else if (!InventoryManager.instance.OwnsItem(item.productKey) && !item.isDefault) {
				detected.Add(i);
			}
		}

		return detected;
	}
	
	/// <summary>
	/// Frees unused assets, swaps the gameplay HUD for the resurrect panel and enables the hide-GUI
	/// toggle so the player can look behind it; Resurrect undoes this.
	/// </summary>
	public void GameOverPromptResurrect() {
		Singleton<BatchAssetUnloader>.GetInstance.UnloadUnusedAssets();
		
		HidePanel(Panels.GUIPanel);
		resurrectPanel.gameObject.SetActiveRecursively(true);	
		hideGuiButton.isEnabled = true;
		hideGuiButton.gameObject.active = true;
		hideGuiText.gameObject.active = true;
	}
	
	/// <summary>
	/// Resumes play after a resurrect: startGame becomes true again, the meter display empties and
	/// ringMeterEmptying is cleared so AddRing moves the meter again.
	/// </summary>
	public void Resurrect() {
		startGame = true;
		ShowPanel(Panels.GUIPanel);
		NGUITools.SetActive(inGameHud.distancePanel.gameObject, false);
		inGameHud.scoreProgBar.fillAmount = 0.0f;
		ringMeterEmptying = false;
		hideGuiButton.isEnabled = false;
		hideGuiButton.gameObject.active = false;
		hideGuiText.gameObject.active = false;
	}
	
	/// <summary>
	/// Drains the ring meter and drops multiplier to 10 and the tier to 600. The offset becomes
	/// rings mod 100, so AddRing's fill restarts at zero: with 237 rings the offset is 37, and the
	/// next ring gives (238-37)%100/100 = 0.01.
	/// </summary>
	public IEnumerator EmptyMeter(bool makeOffset = true) {
		if (ringMeterEmptying) {
			yield break;
		}
		ringMeterEmptying = true;
		multiplier = 10;
		
		bonusValue = 600;
		UpdateMultiplierIcon();
		ringMeterOffset = ringCollect.currRings % 100;
		
		// Drains 0.03 per 0.05 s of game time. Then the rings collected meanwhile are added back
		// one 0.01 step each, with the gem label counting up and ScoreBar firing if the meter
		// fills again.
		while (inGameHud.scoreProgBar.fillAmount != 0.0f) {
			inGameHud.scoreProgBar.fillAmount -= 0.03f;
			yield return new WaitForSeconds(0.05f);
		}
		inGameHud.scoreProgBar.fillAmount = 0.0f;
		while (ringsToAdd > 0.0f) {
			ringsToAdd -= 0.01f;
			inGameHud.scoreProgBar.fillAmount += 0.01f;
			inGameHud.UpdateGemText(inGameHud.GemTextNumber + 1);
			if (ringCollect.currRings > 0 && inGameHud.scoreProgBar.fillAmount >= 1) {
				ScoreBar();
			}
			yield return new WaitForSeconds(0.005f * 2.5f);
		}
		
		// Same best-ring comparison as AddRing; equal counts leave mostRingsBool as it was.
		if ((int)ringCollect.currRings > mostRings) {
			mostRingsBool = true;
		} else if ((int)ringCollect.currRings < mostRings) {
			mostRingsBool = false;
		}
		ringMeterEmptying = false;
	}

	void SetNextAchievementText(bool gameOver) {
	}

	/// <summary>
	/// Called for each ring collected; while EmptyMeter runs, the ring only queues meter fill.
	/// </summary>
	public void AddRing() {
		if (ringMeterEmptying) {
			ringsToAdd += 0.01f;
			return;
		}
		inGameHud.UpdateGemText((int)ringCollect.currRings);
		
		if ((int)ringCollect.currRings > mostRings) {
			mostRingsBool = true;
		} else if ((int)ringCollect.currRings < mostRings) {
			mostRingsBool = false;
		}
		
		int rings = (int)ringCollect.currRings;
		// Level events are checked at ring counts divisible by 40, 41 or 42, for example 40, 41,
		// 42, 80, 82 and 84; a count of 0 also matches.
		if (rings % 40 == 0 || rings % 41 == 0 || rings % 42 == 0) {
			player.CheckForNewLevelEvent();
		}
		
		// Fill is the ring count past the offset, modulo 100: 250 rings with offset 30 gives
		// 220%100/100 = 0.2. When it comes back to exactly 0 with rings above 0, the meter has
		// wrapped and ScoreBar pays out.
		meterFill = (ringCollect.currRings - ringMeterOffset) % 100 / 100.0f;
		if (inGameHud.scoreProgBar) {
			inGameHud.scoreProgBar.fillAmount = meterFill;
		}
		if (ringCollect.currRings > 0 && meterFill == 0.0f) {
			ScoreBar();
		}
	}

	/// <summary>
	/// Rings the distance bell and pops up the distance with an "m" suffix.
	/// </summary>
	public void DisplayDistance(int distance) {
		soundManager.PlaySoundFromResources("Sounds/GUI/SndGUI_DistanceBell", SoundManager.SoundType.GameSounds, 1.0f, 1.0f, 0.0f);
		StartCoroutine("PopupText", distance + "m");
	}

	public void DisplayBucks(int bucks) {
		StartCoroutine("PopupText", "FOUND\n" + bucks + " [");
	}

	public void DisplaySpins() {
		StartCoroutine("PopupText", "FREE\nSPIN");
	}

	/// <summary>
	/// Bonus points scale with the multiplier at the moment of the award; the coin-meter sound
	/// follows 1.5 s later, and only if the player is not dead or dying by then.
	/// </summary>
	public void Bonus(int scoreToAdd) {
		bonus += scoreToAdd * multiplier;
		StartCoroutine(WaitForBonusSound(1.5f));
	}

	IEnumerator WaitForBonusSound(float time) {
		yield return new WaitForSeconds(time);
		if (!player.dead && !player.dying && !player.isPlayingDeath) {
			soundManager.PlaySoundFromResources("Sounds/Game/SndGame_CoinMeterFull", SoundManager.SoundType.GameSounds, 1.0f, 1.0f, 0.0f);
		}
	}

	public void ShowText(string text) {
		StartCoroutine("PopupText", text);
	}

	/// <summary>
	/// Slides the shared distance panel in over 1 s, from y 0.1 to -0.12, holds it for
	/// untilDistanceDismiss ticks of 0.1 s, and then slides it back out over 1 s. The label text is
	/// replaced first, even when another popup is already showing.
	/// </summary>
	IEnumerator PopupText(string text) {
		inGameHud.bonusText.text = text;
		// With the panel already up, a counter of 0 restarts the popup from the top, and
		// StopCoroutine by name ends every PopupText started by name; a counter under 20 is raised
		// to 20 so the new text stays 2 s. The hold loop's post-decrement leaves the counter at -1
		// when it ends.
		if (inGameHud.distancePanel.gameObject.active) {
			if (untilDistanceDismiss == 0) {
				NGUITools.SetActive(inGameHud.distancePanel.gameObject, false);
				StopCoroutine("PopupText");
				StartCoroutine("PopupText", text);
			} else if (untilDistanceDismiss < 20) {
				untilDistanceDismiss = 20;
			}
			yield break;
		}
		
		untilDistanceDismiss = 40;
		Vector3 temp = inGameHud.distancePanel.transform.localPosition;
		temp.y = 0.1f;
		inGameHud.distancePanel.transform.localPosition = temp;
		NGUITools.SetActive(inGameHud.distancePanel.gameObject, true);
		
		float startTime = Time.time;
		while (Time.time < startTime + 1.0f) {
			temp = inGameHud.distancePanel.transform.localPosition;
			// Lerp clamps its factor, so once a second has passed the panel rests at -0.12.
			temp.y = Mathf.Lerp(0.1f, -0.12f, Time.time - startTime);
			inGameHud.distancePanel.transform.localPosition = temp;
			yield return new WaitForEndOfFrame();
		}
		
		while (untilDistanceDismiss-- > 0) {
			yield return new WaitForSeconds(0.1f);
		}
		
		startTime = Time.time;
		while (Time.time < startTime + 1.0f) {
			temp = inGameHud.distancePanel.transform.localPosition;
			temp.y = Mathf.Lerp(-0.12f, 0.1f, Time.time - startTime);
			inGameHud.distancePanel.transform.localPosition = temp;
			yield return new WaitForEndOfFrame();
		}
		NGUITools.SetActive(inGameHud.distancePanel.gameObject, false);
	}

	public void RunTryAgainText() {
		StartCoroutine("TutorialText");
	}

	public void KillTryAgainText() {
		StopCoroutine("TutorialText");
		tutorialText.gameObject.active = false;
	}

	/// <summary>
	/// Shows the text opaque for 1.1 s, then fades it in ten steps of 0.2 s from alpha 1.0 down to
	/// 0.1, hides it and restores full alpha for the next run. KillTryAgainText stops it by name
	/// and hides the text.
	/// </summary>
	IEnumerator TutorialText() {
		tutorialText.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		tutorialText.gameObject.active = true;
		yield return new WaitForSeconds(1.1f);
		for (int x = 0; x < 10; x++) {
			tutorialText.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - 0.1f * x);
			yield return new WaitForSeconds(0.2f);
		}
		tutorialText.gameObject.active = false;
		tutorialText.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}

	public long GetScore() {
		return (long)currScore;
	}

	/// <summary>
	/// Stores the current score and then the best ring count.
	/// </summary>
	public void ScoreSet() {
		KeychainPrefs.SetFloat("currentScore", currScore);
		UpdateRings();
	}

	/// <summary>
	/// Shows a subtitle with one face for waitTime real seconds. WaitForSeconds counts scaled time,
	/// so multiplying by timeScale cancels it: at timeScale 1.5 and waitTime 2 it waits 3 scaled
	/// seconds, which is 2 real ones. Afterwards every part is hidden and the text is cleared.
	/// </summary>
	public IEnumerator ShowMessage(string subText, ChaseFaceType type, float waitTime) {
		subtitleText.gameObject.active = true;
		subtitleText.text = subText;
		subtitleBackground.active = true;
		subtitleWhiteBox.active = true;
		subtitleChaserFace.active = false;
		subtitleGirlfriendFace.active = false;
		subtitleGnomeFace.active = false;
		subtitleZombieFace.active = false;
		
		if (type == ChaseFaceType.male) {
			subtitleChaserFace.active = true;
		} else if (type == ChaseFaceType.female) {
			subtitleGirlfriendFace.active = true;
		} else if (type == ChaseFaceType.gnome) {
			subtitleGnomeFace.active = true;
		} else {
			subtitleZombieFace.active = true;
		}
		
		yield return new WaitForSeconds(waitTime * Time.timeScale);
		
		subtitleText.gameObject.active = false;
		subtitleText.text = string.Empty;
		subtitleBackground.active = false;
		subtitleWhiteBox.active = false;
		subtitleChaserFace.active = false;
		subtitleGirlfriendFace.active = false;
		subtitleGnomeFace.active = false;
		subtitleZombieFace.active = false;
	}

	/// <summary>
	/// Besides showing a panel, the menu, gameplay, stats and options cases set what the hardware
	/// back button does: the quit prompt, nothing, or a return to the menu.
	/// </summary>
	public void ShowPanel(Panels panel, List<int> achievementsCompleted = null, bool playMainMenuMusic = true) {
		switch (panel) {
		case Panels.MenuPanel:
			UpdateBadgeCounts();
			FLIPCallbacks.HwBackButtonPressed = ConfirmQuitStreaker;
			mainMenuPanel.gameObject.SetActiveRecursively(true);
			// Passing false keeps the current music, which is how CloseStore and
			// ReturnToMainMenuOnClick come back to the menu.
			if (playMainMenuMusic) {
				soundManager.PlayMusic(menuBringIn, menuLoop);
			}
			if (quitFromPause) {
				gameOverScript.noAdsButtonGroup.gameObject.SetActiveRecursively(false);
				gameOverScript.buySomethingButtonGroup.gameObject.SetActiveRecursively(false);
			}
			break;
		case Panels.PausePanel:
			Neocortex.onPauseMenuG(Neocortex.AdPlacement.SUCCESS_SCREEN);
			pausePanel.gameObject.SetActiveRecursively(true);
			MY_PauseScreen.active = true;
			SetNextAchievementText(false);
			hideGuiButton.isEnabled = true;
			hideGuiButton.gameObject.active = true;
			hideGuiText.gameObject.active = true;
			break;
		case Panels.GUIPanel:
			FLIPCallbacks.HwBackButtonPressed = null;
			guiPanel.gameObject.SetActiveRecursively(true);
			// tutorialPanel exists only while a tutorial is active; ResetTutorialMessages creates
			// and removes it.
			if (tutorialPanel) {
				tutorialPanel.Reset();
			}
			NGUITools.SetActive(inGameHud.distancePanel.gameObject, false);
			break;
		case Panels.StatsPanel:
			FLIPCallbacks.HwBackButtonPressed = MainMenuButtonOnClick;
			statsPanel.gameObject.SetActiveRecursively(true);
			break;
		case Panels.OptionsPanel:
			FLIPCallbacks.HwBackButtonPressed = MainMenuButtonOnClick;
			optionsPanel.gameObject.SetActiveRecursively(true);
			break;
		case Panels.ResurrectPanel:
			resurrectPanel.gameObject.SetActiveRecursively(true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The menu and gameplay panels are null-checked and the rest are used directly; the spinner
	/// case needs spinnerManager from Start.
	/// </summary>
	public void HidePanel(Panels panel) {
		switch (panel) {
		case Panels.MenuPanel:
			if (mainMenuPanel) {
				mainMenuPanel.gameObject.SetActiveRecursively(false);
			}
			break;
		case Panels.PausePanel:
			pausePanel.gameObject.SetActiveRecursively(false);
			MY_PauseScreen.active = false;
			break;
		case Panels.GUIPanel:
			if (guiPanel) {
				guiPanel.gameObject.SetActiveRecursively(false);
			}
			break;
		case Panels.SpinnerPanel:
			spinnerManager.gameObject.SetActiveRecursively(false);
			break;
		case Panels.StatsPanel:
			statsPanel.gameObject.SetActiveRecursively(false);
			break;
		case Panels.OptionsPanel:
			optionsPanel.gameObject.SetActiveRecursively(false);
			break;
		case Panels.ResurrectPanel:
			resurrectPanel.gameObject.SetActiveRecursively(false);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Counts the run, records the best score and best gem count, and then shows the game-over
	/// screen over the menu. The best score is parsed from the score label, which UpdateScoreText
	/// fills with a whole number.
	/// </summary>
	public void GameOverDelay() {
		runsThisSession++;
		SetNextAchievementText(true);
		
		int highScore = PlayerPrefs.GetInt("HighScore", 0);
		if (int.Parse(inGameHud.scoreText.text) > highScore) {
			PlayerPrefs.SetInt("HighScore", int.Parse(inGameHud.scoreText.text));
		}

		int bestGems = PlayerPrefs.GetInt("BananaScore", 0);
		if (inGameHud.GemTextNumber > bestGems) {
			PlayerPrefs.SetInt("BananaScore", inGameHud.GemTextNumber);
		}
		
		MY_GameOverScreen.active = true;
		Neocortex.onGameoverG (Neocortex.AdPlacement.SUCCESS_SCREEN);
		gameOverScript.aboutToShowOnGameOver = true;
		ShowPanel(Panels.MenuPanel);
		
		gameOverScript.LoadGameOverTextValues(true, achievementsCompleted);
		
	}

	/// <summary>
	/// Closing the collection-won popup brings the menu back and tells the game-over script.
	/// </summary>
	public void CloseTrophyButtonOnClick() {
		ShowPanel(Panels.MenuPanel);
		collectionWonPanel.SetActiveRecursively(false);
		gameOverScript.OnCollectionWonClosed();
	}

	public void ShowCollectionWon() {
		collectionWonPanel.SetActiveRecursively(true);
	}
	
	void PauseButtonOnClick() {
			PlayButtonSound();
			pauseHandler.Pause();
	}

	/// <summary>
	/// Used both by the NGUI resume button and by taps on the MY_ pause screen; it unpauses and
	/// hides the hide-GUI toggle again.
	/// </summary>
	void ResumeButtonOnClick() {
		
		Neocortex.onPlayingG(Neocortex.AdPlacement.SUCCESS_SCREEN);
		
			PlayButtonSound();
			pauseHandler.UnPause();
		hideGuiButton.isEnabled = false;
		hideGuiButton.gameObject.active = false;
		hideGuiText.gameObject.active = false;		
		hideGuiButton.gameObject.active = false;
		hideGuiText.gameObject.active = false;		
	}

	/// <summary>
	/// The NGUI pause retry and main-menu buttons go through ConfirmLeaveGame, which asks before
	/// QuitGameRoutine saves and leaves.
	/// </summary>
	void RestartButtonOnClick() {
			PlayButtonSound();
			ConfirmLeaveGame("retry");
	}

	/// <summary>
	/// Back-button target for stats and options; it restarts the menu music.
	/// </summary>
	void MainMenuButtonOnClick() {
		GoToMainMenu(true);
	}

	/// <summary>
	/// The spinner screen's menu button keeps the current music.
	/// </summary>
	void ReturnToMainMenuOnClick() {
		PlayButtonSound();
		GoToMainMenu(false);
	}

	void PauseMainMenuButtonOnClick() {
		PlayButtonSound();
		ConfirmLeaveGame("mainMenu");
	}
	
	/// <summary>
	/// Maps the fetched adsShownWhen setting to a placement, with "After" passed as the default
	/// value: "After" and "Before" map to themselves, and any other string maps to Never.
	/// </summary>
	void UpdateAdPlacement() {
		string setting = FetchSettings.GetInstance.GetSetting<string>("After", new string[]{"adsShownWhen"});
		
		if (setting == "After") {
			GameValues.adsPlacement = GameValues.GameOverAdsPlacement.After;
		}
		else if (setting == "Before") {
			GameValues.adsPlacement = GameValues.GameOverAdsPlacement.Before;
		}
		else {
			GameValues.adsPlacement = GameValues.GameOverAdsPlacement.Never;
		}
	}
	
	public void GoToMainMenu(bool playMusic = true) {
		StartCoroutine(GoToMainMenuRoutine(playMusic));
	}
	
	/// <summary>
	/// Runs behind the load screen. After 0.1 s it resets the menu UI, store popups, camera, panels
	/// and run flags, and restarts the opening animation for the menu. It then sets timeScale to
	/// 1.5, routes the game camera back into tvRenderTexture and lifts the load screen 0.1 s later.
	/// </summary>
	IEnumerator GoToMainMenuRoutine(bool playMusic) {
		ShowLoadScreen();
		
		yield return new WaitForSeconds(0.1f);
		
		blackBackground.gameObject.active = true;
		
		
		mainMenuPanel.gameObject.SetActiveRecursively(true);
		
		MainMenuScript menuScript = mainMenuPanel.GetComponent<MainMenuScript>();
		menuScript.gameOverPanel.buySomethingButtonGroup.gameObject.SetActiveRecursively(false);
		menuScript.gameOverPanel.noAdsButtonGroup.gameObject.SetActiveRecursively(false);
		menuScript.gameOverPanel.newHSText.gameObject.active = false;
		
		inAppStorePopup.KillLoad();
		storePopup.KillLoad();
		// GameOver disables the play button; this turns it back on after 2 s, whatever path led
		// into the menu.
		StartCoroutine(FailsafeEnableButton(mainMenuPlayButton, 2));
		
		soundManager.UnmuteGameSound();
		
		PlayButtonSound();
		
		CameraArm.instance.ResetCamera();
		CameraArm.instance.SetCameraPositionRotation();
		CameraArm.instance.SetMainMenuOffsets();
		
		hideGuiButton.isEnabled = false;
		hideGuiButton.gameObject.active = false;
		hideGuiText.gameObject.active = false;
		
		openingAnimation.BackToMenu();
		HidePanel(Panels.PausePanel);
		HidePanel(Panels.OptionsPanel);
		HidePanel(Panels.StatsPanel);
		HidePanel(Panels.SpinnerPanel);
		CollectionManager.instance.SetCollectionActive(false);
		
		startGame = false;
		// inMainMenu stops UpdateScoreText, and menuMode returns the tile generator to its menu
		// state.
		inMainMenu = true;
		
		tileGenerator.menuMode = true;
		openingAnimation.Restart(playMusic, false);

		openingAnimation.BackToMenu();
		ShowPanel(Panels.MenuPanel, null, playMusic);
		
		gameOverScript.newHSText.gameObject.active = false;
		gameOverScript.scoreText.gameObject.active = true;

		// Turns the censor bar back on if its renderer is off.
		if (!player.censorBar.renderer.enabled) {
			player.censorBar.ActivateBox();
		}
		
		Time.timeScale = 1.5f;
		GameCamera.targetTexture = tvRenderTexture;
		
		yield return new WaitForSeconds(0.1f);
		
		HideLoadScreen();
	}
	
	/// <summary>
	/// Counts runs while free spins are owned and forces the spin dialog once the count reaches
	/// showSpinnerDialogFirst, default 5. Example: with spins owned on five calls in a row, the
	/// fifth shows the dialog and resets the count. The KeychainPrefs flag set then blocks the
	/// dialog until that flag is cleared.
	/// </summary>
	public bool CheckAndShowSpinAwardedDialog() {
		int ownedFreeSpins = 
			SpinnerManager.GetInstance.GetSpinCount();
		int dailyLimit = 
			FetchSettings.GetInstance.GetSetting<int>(5, new string[]{"showSpinnerDialogFirst"});
		
		if (ownedFreeSpins > 0) {
			bool hasClickedSpinnerAfterForce = (KeychainPrefs.GetInt("hasSeenDailyForceToSpin", 0) == 1);
			
			int runsSinceSpinnerDialogShown = PlayerPrefs.GetInt("RunsSinceSpun", 0);
			++runsSinceSpinnerDialogShown;
			PlayerPrefs.SetInt("RunsSinceSpun", runsSinceSpinnerDialogShown);
			
			if (!hasClickedSpinnerAfterForce && runsSinceSpinnerDialogShown >= dailyLimit) {
				// Accepting mutes game sound and opens the spinner behind the load screen.
				dialog.ShowOk("Free Spin To Win", "You have earned a free spin on the Spin to Win wheel, where you can win >  , [, resurrects or toys! ", "Spin Now!", delegate { 
					soundManager.MuteGameSound();
					StartCoroutine(LaunchSpinner());
				});
				PlayerPrefs.SetInt("RunsSinceSpun", 0);
				KeychainPrefs.SetInt("hasSeenDailyForceToSpin", 1);
				return true;
			}
		}
		
		return false;
	}

	public void ResetSpinnerCheckCount() {
		PlayerPrefs.SetInt("RunsSinceSpun", 0);
	}

	public void ResetStoreCheckCount() {
		PlayerPrefs.SetInt("RunsSinceStore", 0);
	}
	
	/// <summary>
	/// The same rule with a default of 15 runs, blocked by its own KeychainPrefs flag.
	/// </summary>
	public bool CheckAndShowStoreStuffDialog() {
		int itemsToBuyCount = StoreManager.instance.HowManyBuyable();
		int dailyLimit = FetchSettings.GetInstance.GetSetting<int>(15, new string[]{"showStoreDialogFirst"});
		
		if (itemsToBuyCount > 0) {
			// The run counter lives in PlayerPrefs and the block flag in KeychainPrefs, so
			// clearing one store does not clear the other.
			bool hasClickedStoreAfterForce = (KeychainPrefs.GetInt("hasSeenDailyForceToStore", 0) == 1);
			
			int runsSinceStoreDialogShown = PlayerPrefs.GetInt("RunsSinceStore", 0);
			++runsSinceStoreDialogShown;
			PlayerPrefs.SetInt("RunsSinceStore", runsSinceStoreDialogShown);
			
			if (!hasClickedStoreAfterForce && runsSinceStoreDialogShown >= dailyLimit) {
				dialog.ShowOk("You Can Buy Stuff!", "You have collected enough gems to buy cool stuff like powerups, game modes and more streakers.", "Go To Store", delegate { 
					StoreButtonOnClick();
				});
				PlayerPrefs.SetInt("RunsSinceStore", 0);
				PlayerPrefs.SetInt("HasSeenStoreDiag", 1);
				KeychainPrefs.SetInt("hasSeenDailyForceToStore", 1);
				return true;
			}
		}
		
		return false;
	}
		

	
	/// <summary>
	/// Hides the pause or resurrect panel and shows it again. With one of them open, it is hidden
	/// and remembered in lastOpen; with neither open, lastOpen is shown again.
	/// </summary>
	void HideGUIButtonOnClick() {
		if (pausePanel.gameObject.active) {
			lastOpen = Panels.PausePanel;
			HidePanel(lastOpen);
		} else {
			if (resurrectPanel.gameObject.active) {
				lastOpen = Panels.ResurrectPanel;
				HidePanel(lastOpen);
			} else {
				ShowPanel(lastOpen);
			}
		}
	}
	
	/// <summary>
	/// A mount is offered when the player owns at least one, or when its upgrade is maxed.
	/// </summary>
	List<MountItem> GetMountsInInventory() {
		List<MountItem> inventory = new List<MountItem>();
		
		foreach (KeyValuePair<string, StoreItem> i in StoreManager.instance.GetProductList()) {			
			StoreItem item = i.Value;
			if (item is MountItem) {
				//increment inventory if player owns more than 0 OR has maxed upgrade
				MountItem mountItem = (MountItem)item;
				if (InventoryManager.instance.GetItemCount(mountItem.productKey) > 0
					|| mountItem.mountUpgrade != null && mountItem.mountUpgrade.IsMaxed() 
				) {
					inventory.Add(mountItem);
				}
			}
		}
		
		return inventory;
	}
	
	/// <summary>
	/// Play path for the MY_ screens: it goes through PlayButtonOnClick and then reports play to
	/// Neocortex, which happens even when the button is disabled and no run starts.
	/// </summary>
	public void MyPlayButtonOnClick(){
		
		PlayButtonOnClick();
		
		Neocortex.onPlayingG(Neocortex.AdPlacement.SUCCESS_SCREEN);
		
	}

	void PlayButtonOnClick() {
		if (mainMenuPlayButton.isEnabled) {
			DoPlayButtonStuff();
		}
	}
	
	/// <summary>
	/// mountSelected is cleared before the mount choice, so a mount from an earlier run is not
	/// reused; with no mounts owned the run starts directly.
	/// </summary>
	public void DoPlayButtonStuff() {
		PlayButtonSound();
		
		mountSelected = null;
		List<MountItem> potentialMounts = GetMountsInInventory();

		SoundManager.GetInstance.UnmuteGameSound();
		if (potentialMounts.Count > 0) {
			chooseMountPanel.GetComponent<ChooseMountsPanel>().ShowWithMounts(potentialMounts);
		} else {
			BeginPlaying();
		}
	}
	
	/// <summary>
	/// Records the mount picked on the mount panel; StartButton spends one of it.
	/// </summary>
	public void MountClicked(MountItem mountChosen) {
		mountSelected = mountChosen;
		PlayButtonSound();
	}
	
	/// <summary>
	/// Disables the button at once and enables it again after toWait seconds of game time.
	/// </summary>
	IEnumerator WaitToEnableButton(UIButton toEnable, float toWait) {
		toEnable.isEnabled = false;
		yield return new WaitForSeconds(toWait);
		toEnable.isEnabled = true;
	}
	
	IEnumerator FailsafeEnableButton(UIButton toEnable, float toWait) {
		yield return new WaitForSeconds(toWait);
		toEnable.isEnabled = true;
	}
	
	/// <summary>
	/// Sends the game camera to the screen and counts the run; the startup counters move only
	/// outside the tutorial. StartButton does the rest.
	/// </summary>
	public void BeginPlaying() {
		GameCamera.targetTexture = null;
		gameCount++;
		if (!tileGenerator.tutorialActive) {
			StatsTracking.sessionCount++;
			KeychainPrefs.SetInt("StartupCount", KeychainPrefs.GetInt("StartupCount") + 1);
			KeychainPrefs.SetInt("AdStartupCount", KeychainPrefs.GetInt("AdStartupCount") + 1);
		}
		StartCoroutine("StartButton");
	}
	
	void StatsButtonOnClick() {
		PlayButtonSound();
		ShowPanel(Panels.StatsPanel);
		statsPanel.GetComponent<StatsScript>().UpdateStats();
		mainMenuPanel.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Registers for equipment changes and hides the load icon when the store finishes loading;
	/// game sound stays muted while the store is open.
	/// </summary>
	void StoreButtonOnClick() {
		InventoryManager.instance.SetEquipChangeDelegate(EquipmentMayHaveChanged);
		storePopup.onFinishedLoading = HideLoadIcon;
		PlayButtonSound();
		HidePanel(Panels.MenuPanel);
		
		storePopup.Activate("Main Menu", true);
	
		soundManager.MuteGameSound();
	}

	public void CloseStore(bool fromStore = true) {
		// Returns to the menu without restarting its music.
		GoToMainMenu(false);
	}

	public void PlayButtonSound() {
		if (soundManager != null) {
			soundManager.PlaySoundFromResources("Sounds/GUI/SndGUI_button", SoundManager.SoundType.GUISounds, 1.0f, 1.0f, 0.0f);
		}
	}

	public void ReenableSpinnerButton() {
		spinnerEnabled = true;
	}
	
	/// <summary>
	/// spinnerEnabled gates the button, and ReenableSpinnerButton sets it back. HideLoadIcon runs
	/// as soon as LaunchSpinner reaches its first wait, while the load screen covers the 0.5 s
	/// delay.
	/// </summary>
	void SpinnerButtonOnClick() {
		if (spinnerEnabled) {
			ShowLoadIcon();
			PlayButtonSound();
			soundManager.MuteGameSound();
			HidePanel(Panels.MenuPanel);
			
			StartCoroutine(LaunchSpinner());
			HideLoadIcon();
		}
	}
	
	public void EquipmentMayHaveChanged(StoreItem newItem) {
	}
	
	/// <summary>
	/// Opens the in-app store on its gem categories; the bucks variant below differs only in its
	/// title and first category.
	/// </summary>
	public void ShowInAppStore(string origin, bool fromMainMenu) {
		if (inAppStorePopup != null) {
			inAppStorePopup.ActivateWithSubCategory("Store More Gems", new string[]{"Gems", "No Ads", "Special Offers", "Starter Bundles"}, 1.5f, fromMainMenu);
		} else {
			UtilScript.LogError("InApp StorePopup not set on GameHud script");
		}	
	}

	public void ShowInAppStoreBucks(string origin, bool fromMainMenu) {
		if (inAppStorePopup != null) {
			inAppStorePopup.ActivateWithSubCategory("Store More Bucks", new string[]{"Bucks", "No Ads", "Special Offers", "Starter Bundles"}, 1.5f, fromMainMenu);
		} else {
			UtilScript.LogError("InAppStorePopup not set on GameHud script.");
		}
	}

	public void ShowStore(string origin, bool fromMainMenu) {
		if (storePopup != null) {
			PlayButtonSound();
			storePopup.Activate(origin, fromMainMenu);
		} else {
			UtilScript.LogError("StorePopup not set on GameHud script");
		}
	}
	
	/// <summary>
	/// Shows the collection over a black background and mutes game sound.
	/// </summary>
	void CollectionButtonOnClick() {
		PlayButtonSound();
		HidePanel(Panels.MenuPanel);
		CollectionManager.instance.SetCollectionActive(true);
		blackBackground.gameObject.active = true;
		soundManager.MuteGameSound();
	}

	void AchievementsButtonOnClick() {
		StartCoroutine("ChangeAchievementBackButtonName");
		PlayButtonSound();
		AchievementsManager.instance.backClickDelegate = null;
		
		AchievementsManager.instance.SetAchievementActive(true, null);
		HidePanel(Panels.MenuPanel);
		soundManager.MuteGameSound();
		
		
	}

	public void BringMainMenuBackIn() {
	}

	IEnumerator ChangeAchievementBackButtonName() {
		yield break;
	}
	
	/// <summary>
	/// Wipes KeychainPrefs, then grants the starting coins and spins and re-equips defaults, so the
	/// player restarts with the starting kit.
	/// </summary>
	void ResetButtonOnClick() {
		KeychainPrefs.DeleteAll();
		gamesPlayed = 0;
		InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, GameConstants.START_COINS_AMOUNT, InventoryManager.TransactionType.Earned);
		InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Spins, GameConstants.START_SPINS_AMOUNT, InventoryManager.TransactionType.Earned);
		InventoryManager.instance.InitializeEquipped();
	}
	
	
	void OptionsButtonOnClick() {
		ShowOptions();
		soundManager.MuteGameSound();
	}
	
	public void ShowOptions() {
		PlayButtonSound();
		ShowPanel(Panels.OptionsPanel);
		mainMenuPanel.gameObject.SetActiveRecursively(false);
	}

	void RetryButtonOnClick() {
		PlayButtonSound();
		ConfirmLeaveGame("retry");
	}
	
	/// <summary>
	/// Creates the tutorial manager under the in-game HUD when a tutorial is active and destroys it
	/// when not, then resets the pause countdown text. Without a tile generator, only the countdown
	/// reset runs.
	/// </summary>
	public void ResetTutorialMessages() {
		if(tileGenerator != null){
			if (tileGenerator.tutorialActive) {
				if (null == tutorialPanel) {
					GameObject inst = (GameObject)Instantiate(Resources.Load("Tiles/TutorialManager"), inGameHud.transform.position, inGameHud.transform.rotation);
					tutorialPanel = inst.GetComponent<TutorialManager>();
					inst.transform.parent = inGameHud.transform;
				}
				tutorialPanel.Reset();
				
			} else {
				if (null != tutorialPanel) {
					Destroy(tutorialPanel.gameObject);
					tutorialPanel = null;
				}
			}
		}
		
		pauseHandler.ResetCountdownText();
		
	}
	
	void DoRetry() {
		// timeScale stays at 1.51 through StartButton's 1 s load wait, after which StartButton
		// sets it to 1.5.
		Time.timeScale = 1.51f;
		ResetTutorialMessages();
		hideGuiButton.isEnabled = false;
		hideGuiButton.gameObject.active = false;
		hideGuiText.gameObject.active = false;
		BeginPlaying();
	}
	
	/// <summary>
	/// Starts a run behind the load screen. After a 1 s wait it loads the chosen mount, spending
	/// one, or unloads any mount. It then sets the start distance from the equipped game mode,
	/// restarts the opening animation for play, saves gameCount and sets timeScale to 1.5.
	/// </summary>
	IEnumerator StartButton() {
		quitFromPause = false;
		blackBackground.gameObject.active = false;
		
		ThrobbingIcon.StopAllThrobs();
		
		ShowLoadScreen();
		
		yield return new WaitForSeconds(1.0f);
		
		if (mountSelected != null) {
			PowerupManager.instance.InitMount(false, false, mountSelected);
			InventoryManager.instance.AddItemCount(mountSelected.productKey, -1, false);
		}
		else {
			PowerupManager.instance.UnloadMount();
		}
		
		Singleton<BatchAssetUnloader>.GetInstance.UnloadUnusedAssets();
		
		// The equipped GameMode item is cast to GameModeItem; FinishStarting reads it the same
		// way.
		GameModeItem gameMode = (GameModeItem)InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.GameMode);
		player.RunDistance = gameMode.GetStartDistance();
		
		openingAnimation.StartGame();

		openingAnimation.Restart(true, true);
		
		KeychainPrefs.SetInt("gameCount", gameCount);
		
		Time.timeScale = 1.5f;
		
		if (tileGenerator.tombstone.IsActive()) {
			StartCoroutine(tileGenerator.tombstone.BackToPool());
		}
		tileGenerator.tombstoneName = null;
		HidePanel(Panels.MenuPanel);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// An empty streaker slot is filled with defaults before the analytics event reads it.
		if (null == InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.Streaker)) {
			InventoryManager.instance.InitializeEquipped();
		}
		
		// Any exception while building or sending the start event is caught and dropped, so the
		// run still starts.
		try {
			if (null == InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.Streaker)) {
				UtilScript.LogError("Can't register a Flurry event, equipped streaker is null?!");
			} else {
				//log start game event with all buffs
				parameters.Add("Streaker", InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.Streaker).productName);
				parameters.Add("GameMode", InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.GameMode).productName);
				parameters.Add("FunMode", InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.Fun).productName);
				
				if (PowerupManager.instance != null && PowerupManager.instance.GetCurrentMount() != null && PowerupManager.instance.GetCurrentMount().powerupType.ToString() != null) {
					parameters.Add("Mount", PowerupManager.instance.GetCurrentMount().powerupType.ToString());
				} else {
					parameters.Add("Mount", "NULL");
				}
				
				parameters.Add("SoundVolume", soundManager.GetSoundVol().ToString());
				parameters.Add("MusicVolume", soundManager.GetMusicVol().ToString());
				StatsTracking.logEvent("Starting Game", parameters);
			}
		} catch {
		}

		StatsTracking.CommitLogTransaction();
		// Clearing inMainMenu lets UpdateScoreText count this run.
		inMainMenu = false;
		tileGenerator.menuMode = false;
		
		yield return new WaitForSeconds(0.1f);
		
		HideLoadScreen();
		
		if(openingAnimation) {
			openingAnimation.PlayAnimation();
		}
		MY_MainMenu.active = false;
		MY_GameOverScreen.active = false;
		
		mountSelected = null;
		yield break;
	}

	/// <summary>
	/// Saves this run's ring count when it beat the best and otherwise keeps the stored best; the
	/// else-if covers every remaining case.
	/// </summary>
	public void UpdateRings() {
		if (mostRingsBool) {
			KeychainPrefs.SetInt("roundRings", (int)ringCollect.currRings);
		} else if (!mostRingsBool) {
			KeychainPrefs.SetInt("roundRings", mostRings);
		}
	}
	
	/// <summary>
	/// Sets the run's values from the equipped game mode and shows the gameplay HUD: distance,
	/// speed and score factor, tier 600, and the popup panel at y .333.
	/// </summary>
	public IEnumerator FinishStarting() {
		GameModeItem gameMode = (GameModeItem)InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.GameMode);

		Time.timeScale = 1.5f;
		startGame = true;
		
		ShowPanel(Panels.GUIPanel);
		inGameHud.pauseButton.enabled = true;

		player.RunDistance = gameMode.GetStartDistance();
		player.startDistance = gameMode.GetStartDistance();
		player.runSpeed = gameMode.GetStartSpeed();
		modeMultiplier = gameMode.GetMultiplier();
		bonusValue = 600;
		UpdateMultiplierIcon();
		inGameHud.distancePanel.transform.localPosition = 
			new Vector3(inGameHud.distancePanel.transform.localPosition.x, .333f, inGameHud.distancePanel.transform.localPosition.z);
		
		KeychainPrefs.SetInt("currentRing", 0);
		ResetTutorialMessages();
		
		yield break;
	}
	
	bool EnoughLaunchesForAds() {
		return true;
	}
	
	bool EnoughTimeBetweenAds() {
		return false;
	}
	
	bool EnoughSessionRunsForAds() {
		return false;
	}
	
	bool HasPlayedRecently() {
		return true;
	}
	
	public bool ShouldShowGameOverAdAfterGameOver() {
		return false;
	}
	
	public bool ShouldShowGameOverAdBeforeGameOver() {
		return false;
	}
	
	public void ShowLoadScreen() {
		// loadScreenIsUp mirrors whether fadeToScenePanel is active.
		loadScreenIsUp = true;
		fadeToScenePanel.gameObject.SetActiveRecursively(true);
	}
	
	public void HideLoadScreen() {
		fadeToScenePanel.gameObject.SetActiveRecursively(false);
		loadScreenIsUp = false;
	}	
	
	/// <summary>
	/// Waits 0.45 real seconds, whatever the timeScale, while GoToMainMenuRoutine runs, then loads
	/// a streaker and lifts the load screen.
	/// </summary>
	IEnumerator LoadRandomStreakerBeforeMenu() {
		Time.timeScale = 1.5f;
		ShowLoadScreen();
		GoToMainMenu();
		float waitTil = Time.realtimeSinceStartup + 0.45f;
		while(Time.realtimeSinceStartup < waitTil) { yield return null; }

		player.LoadStreaker(false, true);
		HideLoadScreen();
	}
	
	void ThrobSpinner() {
	}
	
	/// <summary>
	/// Opens the spinner after 0.5 s behind the load screen and resets the forced-spin run count.
	/// </summary>
	IEnumerator LaunchSpinner() {
		soundManager.MuteGameSound();
		ShowLoadScreen();
		yield return new WaitForSeconds(0.5f);
		HidePanel(Panels.MenuPanel);

		spinnerManager.Activate(false);
		HideLoadScreen();
		ResetSpinnerCheckCount();
	}
	
	/// <summary>
	/// Counts every launch and resume in PlayerPrefs; only when the menu is up and the intro is
	/// over does it reset runsThisSession.
	/// </summary>
	void HandleLaunch() {
		int launchCount = PlayerPrefs.GetInt(LaunchCountKey, 0) + 1;
		PlayerPrefs.SetInt(LaunchCountKey, launchCount);
		
		if (openingAnimation.inIntro || !inMainMenu) {
			return;
		}
		runsThisSession = 0;
		
		adsDismissToMenu = false;
	}
	
	public void ShowLoadIcon() {
		if (loadIcon) {
			loadIcon.active = true;
		}
	}
	
	public void HideLoadIcon() {
		if (loadIcon) {
			loadIcon.active = false;
		}
	}
	
	public void KeyboardPause() {
	}
	
	
	int scoreUpdateCount = 0;
	public bool friendNameOnTombstone = false;
	
	/// <summary>
	/// PlayerPrefs key for HandleLaunch's launch counter.
	/// </summary>
	const string LaunchCountKey = "LaunchCountForAds";
	/// <summary>
	/// KeychainPrefs key for the games counted in SaveGameQuitData.
	/// </summary>
	const string GamesPlayedKey = "GamesPlayed";
	/// <summary>
	/// Set by GameOver and passed to the game-over script in GameOverDelay.
	/// </summary>
	List<int> achievementsCompleted;
	public MountItem mountSelected;
	/// <summary>
	/// Present only while a tutorial is active; ResetTutorialMessages creates and destroys it.
	/// </summary>
	public TutorialManager tutorialPanel;
	Nullable<float> lastAdView = null;
	/// <summary>
	/// Incremented for each game over and reset by HandleLaunch when a launch finds the menu up.
	/// </summary>
	int runsThisSession;
}
