using System.Collections.Generic;
using UnityEngine;

public static class GameConstants {

	//
	// General Constants
	//

	public const string PLATFORM_GOOGLE = "Google";
	public const string PLATFORM_AMAZON = "Amazon";
	public const string AB_TAG_DEFAULT = "default";

	public static int NUMBER_OF_THROWS = 3;

	public static int START_COINS_AMOUNT = 0;
	public static int START_SPINS_AMOUNT = 0;
	public static int START_BUCKS_AMOUNT = 20;

	public static string DEFAULT_GAME_MODE = "dflt";

	public static string TWITTER_KEY = "YOUR_TWITTER_KEY";
	public static string TWITTER_SECRET = "YOUR_TWITTER_SECRET";

	public static string FB_KEY = "YOUR_FB_APP_ID";
	public static string FB_SECRET = "YOUR_FB_APP_SECRET";

	public static string STREAKER_URL = "http://social.example/game-page";
	public static string STREAKER_FB_URL = "http://social.example/game-page";
	public static string STREAKER_FB_ICON_URL = "http://images.example/play/facebook-icon-main.jpg?v=1";

	public static bool VERBOSE_DEBUGGING = Debug.isDebugBuild; // Verbose debugging for whatever it may be added to it. 

	public static string FLURRY_KEY = "YOUR_FLURRY_KEY";

	/// <summary>
	/// Any app_platform other than exactly PLATFORM_GOOGLE, including null or an unknown value,
	/// falls through to the Amazon key.
	/// </summary>
	public static string FLURRY_ANDROID_KEY() {
		if (app_platform == PLATFORM_GOOGLE) {
			return "YOUR_FLURRY_GOOGLE_KEY";
		}
		return "YOUR_FLURRY_AMAZON_KEY";
	}

	public static string EVER_FB_CONNECT_PARAM = "EverFbConnected";

	public static bool timeBombEnabled = false;

	//
	// Update Management
	//

	public static string app_platform = GamePlatform.app_platform;
	public static string versionNumber = "1.6";

    // In-game purchasing
    public static bool GOOGLE_STORE_IS_SANDBOXED = false;
    public static string googlePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public static string appId = "com.brinerex.Streaker";

	public static string bucketFolder = "Streaker";

	/// <summary>
	/// Set to true to enable debug asset downloads from our asset servers.
	/// Only intended for development - shipped games should never set this to true.
	/// </summary>
	public static bool downloadContentEnabled = false;

	//
	// Game specific constants
	//

	public static string AB_TAG = "default";
	public static bool IS_TRAINER() { return AB_TAG == "trainer"; }

	public static int CONSUMABLE_REGEN_MAX = 100;	// Max amount of bombs/spins/etc that can be stored
	public static float REGEN_TIME_PLAYING = 30f;	// how many seconds it takes to regen a bomb if the app is running
	/// <summary>
	/// Offline regen is ten times slower than in play: one hour away gives 3600 / 300 = 12 bombs,
	/// against 120 at the playing rate.
	/// </summary>
	public static float REGEN_TIME_OFFLINE = 300f;	// how many seconds until we generate a bomb when the app isn't active

	public static int bombsForComingBack = 5;
	public static float daysTillComebackBombs1 = 5.0f;
	public static float daysTillComebackBombs2 = 10.0f;
	/// <summary>
	/// These hold key names, not times, so changing their text changes the key.
	/// </summary>
	public static string bombRegenLastTimePlayed = "BombRegenLastLaunch";
	public static string bombRegenSecondsTillNext = "BombRegenSecondsTillNext";
	/// <summary>
	/// The away message is built from these three parts, so the spaces at their edges matter: 1 +
	/// count + SINGLE or MULTIPLE gives "You earned 3 bombs while you were away."
	/// </summary>
	public static string BOMB_EARNED_MESSAGE_1 = "You earned ";
	public static string BOMB_EARNED_MESSAGE_2_SINGLE = " bomb while you were away.";
	public static string BOMB_EARNED_MESSAGE_2_MULTIPLE = " bombs while you were away.";

    //
	// Control what our reminder local pushes look like
	//
	public enum ConsumableLocalPushMode { PerBomb, Once, Disabled }
	public static ConsumableLocalPushMode localPushMode = ConsumableLocalPushMode.PerBomb;

	//
	// PerformaceTest Framerate settings
	//
	public static float normalTimeStep = .01f;
	/// <summary>
	/// Step 0.01 means 100 steps a second, 0.02 means 50 and 0.1 means 10.
	/// </summary>
	public static float crappyTimeStep = .02f;
	public static float superCrappyTimeStep = .1f;

    /// <summary>
    /// Static, so entries outlive scene loads; Add with an existing name throws.
    /// </summary>
    public static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
}
