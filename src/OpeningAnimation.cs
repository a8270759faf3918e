/*
 * Runs the opening cut-scene of a run and then hands over to normal play. PlayAnimation starts
 * PlayAnimationRoutine. That routine hides the streaker and picks a zombie, long or short intro
 * from the chaser flags, the tutorial flag and keychain seen-markers. It then steps the camera,
 * chaser and player through a scripted run-out while side coroutines play voice, subtitles, sound
 * cues, smoke and the house clip. Those coroutines read the playing, fatGuyActive, playLongIntro
 * and playZombieIntro fields set by the routine. Restart puts the level, house and window back for
 * another run, and Update keeps blob shadows under both characters while playing is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpeningAnimation : MonoBehaviour
{
	/// <summary>
	/// Cached in Start from the singleton; PlayAnimationRoutine declares a local of the same name
	/// fetched from player, which hides this field inside that routine.
	/// </summary>
	private PlayerController playerScript;

	public Chaser chaserScript;

	public GameHud gameHud;

	private RingCollect ringCollect;

	public Transform chaserMasterJoint;

	private PauseHandler pauseHandler;

	public bool showSubtitles = true;

	private Transform player;

	public Vector3 originalPosition = new Vector3(-6.740494f, 6.15772f, 3.342785f);

	public Transform chaser;

	public Animation houseAnimation;

	public Animation animationTrigger;

	public GameObject windowNotSmash;

	public GameObject windowSmash;

	private CameraArm camArm;

	public ParticleSystem fallSmoke;

	public Transform chaserShadow;

	public Transform mainCam;

	public Transform mainCamPos;

	public CameraArm cameraArm;

	private SoundManager soundManager;

	/// <summary>
	/// Full resource paths of the girlfriend start clips, filled by LoadSounds and indexed by
	/// PlayIntroVO.
	/// </summary>
	private List<string> girlSounds;

	/// <summary>
	/// When true, the run-out loop yields on every fourth step instead of every second, so its
	/// fixed 160 steps finish sooner; the routine clears it at the end.
	/// </summary>
	private bool skip;

	/// <summary>
	/// True from the start of the run-out until its end; Update draws shadows only while it is set.
	/// </summary>
	private bool playing;

	/// <summary>
	/// The previous picks are passed back into GetRandomVO on the next call.
	/// </summary>
	private int lastChaserVO;

	private int lastGirlfriendVO;

	public bool inIntro;

	public FatGuyScript fatGuy;

	/// <summary>
	/// Rolled in PlayAnimationRoutine and read by PlaySounds to play the fat guy's startled clip.
	/// </summary>
	private bool fatGuyActive;

	private Vector3 streakerMenuPosition = new Vector3(0f, -1.5f, 1f);

	/// <summary>
	/// The streaker waits at streakerMenuPosition on the menu and is moved back to
	/// streakerStartPosition, hidden, when a game starts.
	/// </summary>
	private Vector3 streakerStartPosition = new Vector3(0f, -1.5f, -5f);

	public bool atMenu = true;

	private bool playLongIntro;

	private bool playZombieIntro;

	public Transform[] zombieWaypoints;

	/// <summary>
	/// These subtitle indexes are fed to Subtitles by PlayLongIntro, whose clips are fixed rather
	/// than picked at random.
	/// </summary>
	private int longIntroChaserVOIndex = 7;

	private int longIntroGirlfriendVOIndex = 2;

	/// <summary>
	/// Step counter of the 160-step run-out loop, reset to 0 when the loop begins.
	/// </summary>
	public int introFrame;

	public void Start()
	{
		// BackToMenu runs before the cached fields are set, which works because it reaches every
		// singleton directly.
		BackToMenu();
		playerScript = Singleton<PlayerController>.GetInstance;
		ringCollect = RingCollect.GetInstance;
		player = playerScript.gameObject.transform;
		soundManager = SoundManager.GetInstance;
		pauseHandler = PauseHandler.GetInstance;
		// Found by a type search and used only by Restart to stop shaking; this is separate from
		// the inspector-assigned cameraArm.
		camArm = FindObjectOfType(typeof(CameraArm)) as CameraArm;
		// When the inspector slots are empty, the ObjectFinder mapping supplies the house
		// animation and the unbroken window.
		if (!houseAnimation)
		{
			houseAnimation = ObjectFinder.mapping[ObjectFinder.ObjectName.HouseAnimation].GetComponent<Animation>();
		}
		if (!windowNotSmash)
		{
			windowNotSmash = ObjectFinder.mapping[ObjectFinder.ObjectName.WindowNotSmash];
		}
		LoadSounds();
	}

	/// <summary>
	/// Detaches the game camera and shows the streaker running at the menu spot. Any current mount
	/// is parked at z 12, at height 0 for a pogo and 1 otherwise.
	/// </summary>
	public void BackToMenu()
	{
		atMenu = true;
		GameHud.GetInstance.GameCamera.transform.parent = null;
		Singleton<PlayerController>.GetInstance.PlayRunAnimation();
		Singleton<PlayerController>.GetInstance.playerRenderer.enabled = true;
		Singleton<PlayerController>.GetInstance.transform.position = streakerMenuPosition;
		PowerupControl currentMount = PowerupManager.instance.GetCurrentMount();
		if (currentMount != null)
		{
			currentMount.Renderers(true);
			float y = (currentMount.powerupType == PowerupManager.PowerupType.Pogo) ? 0f : 1f;
			currentMount.transform.position = new Vector3(0f, y, 12f);
		}
	}

	/// <summary>
	/// Hides the streaker behind its menu spot so the intro can reveal it later.
	/// </summary>
	public void StartGame()
	{
		atMenu = false;
		cameraArm.SetCameraPositionRotation();
		Singleton<PlayerController>.GetInstance.playerRenderer.enabled = false;
		Singleton<PlayerController>.GetInstance.transform.position = streakerStartPosition;
	}

	/// <summary>
	/// Clips are loaded only to read their names; the stored paths let SoundManager load each clip
	/// by path later.
	/// </summary>
	public void LoadSounds()
	{
		girlSounds = new List<string>();
		UnityEngine.Object[] clips = Resources.LoadAll("Sounds/VO/GirlfriendStart", typeof(AudioClip));
		for (int i = 0; i < clips.Length; i++)
		{
			girlSounds.Add("Sounds/VO/GirlfriendStart/" + clips[i].name);
		}
	}

	/// <summary>
	/// Called from Restart; it re-reads the game camera into mainCam and clears the arm's rotation.
	/// </summary>
	public void Init()
	{
		mainCam = GameHud.GetInstance.GameCamera.transform;
		cameraArm.transform.rotation = Quaternion.identity;
		GemParticleManager.instance.Reset();
	}

	public void PlayAnimation()
	{
		StartCoroutine(PlayAnimationRoutine());
		// The pause button stays hidden during the intro.
		NGUITools.SetActive(gameHud.inGameHud.pauseButton.gameObject, false);
	}

	/// <summary>
	/// Chains the chaser taunt, stairs, door and girlfriend clips one after another. WaitForSeconds
	/// counts scaled time, so multiplying by Time.timeScale makes each wait last the clip's real
	/// length; for example, a 2 s clip at timeScale 0.5 waits 1 scaled second, which is 2 real
	/// seconds.
	/// </summary>
	private IEnumerator PlayLongIntro()
	{
		// The marker is set at the start, so even an interrupted long intro counts as seen.
		KeychainPrefs.SetInt("SeenLongMaleIntro", 1);
		float chaserTime = soundManager.PlaySoundFromResources("Sounds/VO/Chaser/Male/Taunt/09SndVO_MaleChaser_taunt9", SoundManager.SoundType.VO, 1f, 1f, 0f);
		StartCoroutine(Subtitles(chaserTime + 0.15f, longIntroChaserVOIndex, true));
		yield return new WaitForSeconds((chaserTime + 0.15f) * Time.timeScale);
		float stairsTime = soundManager.PlaySoundFromResources("Sounds/Game/SndGame_Stairs", SoundManager.SoundType.GameSounds, 1f, 1f, 0f);
		yield return new WaitForSeconds(stairsTime * Time.timeScale);
		float doorTime = soundManager.PlaySoundFromResources("Sounds/Game/SndGame_DoorOpen", SoundManager.SoundType.GameSounds, 1f, 1f, 0f);
		// The wait is cut by 0.2 so the girlfriend line overlaps the tail of the door sound.
		yield return new WaitForSeconds((doorTime - 0.2f) * Time.timeScale);
		float girlTime = soundManager.PlaySoundFromResources("Sounds/VO/GirlfriendStart/03SndVO_Girlfriend_start3", SoundManager.SoundType.VO, 1f, 1f, 0f);
		StartCoroutine(Subtitles(girlTime, longIntroGirlfriendVOIndex, false));
		yield return new WaitForSeconds(girlTime * Time.timeScale);
		soundManager.PlaySoundFromResources("Sounds/VO/Player/SndVO_MalePlayer_beehive", SoundManager.SoundType.VO, 1f, 1f, 0f);
	}

	/// <summary>
	/// Moves the chaser across zombieWaypoints 0, 1 and 2, so the array needs at least three
	/// entries. It runs toward waypoint 1, turns from yaw 180 to 90, then runs to waypoint 2 while
	/// the camera pans from yaw 160 to 145. Then it hides the chaser and plays the door crash and a
	/// taunt.
	/// </summary>
	private IEnumerator ZombieIntro()
	{
		KeychainPrefs.SetInt("SeenLongZombieIntro", 1);
		Quaternion temp = Quaternion.identity;
		temp.eulerAngles = new Vector3(25f, 160f, 0f);
		mainCam.rotation = temp;
		chaser.position = zombieWaypoints[0].position;
		chaser.rotation = zombieWaypoints[0].rotation;
		chaserScript.myRenderer.enabled = true;
		chaserScript.LoadAndPlayAnimation("chaserzombierun");
		// These loops run on Time.time, so each phase lasts 3 s, 0.3 s and 2 s of
		// game time regardless of frame rate.
		float startTime = Time.time;
		while (Time.time - startTime < 3f)
		{
			chaser.position = Vector3.Lerp(zombieWaypoints[0].position, zombieWaypoints[1].position, (Time.time - startTime) / 3f);
			yield return new WaitForEndOfFrame();
		}
		// Snaps exactly onto the waypoint, since the last lerp fraction stops just short of 1.
		chaser.position = zombieWaypoints[1].position;
		startTime = Time.time;
		while (Time.time - startTime < 0.3f)
		{
			temp.eulerAngles = new Vector3(0f, Mathf.Lerp(180f, 90f, (Time.time - startTime) / 0.3f), 0f);
			chaser.rotation = temp;
			yield return new WaitForEndOfFrame();
		}
		chaser.rotation = zombieWaypoints[1].rotation;
		startTime = Time.time;
		while (Time.time - startTime < 2f)
		{
			temp.eulerAngles = new Vector3(25f, Mathf.Lerp(160f, 145f, (Time.time - startTime) / 2f), 0f);
			mainCam.rotation = temp;
			chaser.position = Vector3.Lerp(zombieWaypoints[1].position, zombieWaypoints[2].position, (Time.time - startTime) / 2f);
			yield return new WaitForEndOfFrame();
		}
		chaserScript.myRenderer.enabled = false;
		chaser.position = new Vector3(0f, -1.5f, -7.667566f);
		chaser.rotation = Quaternion.identity;
		temp.eulerAngles = new Vector3(25f, 145f, 0f);
		mainCam.rotation = temp;
		float doorCrashTime = soundManager.PlaySoundFromResources("Sounds/Game/SndGame_DoorCrash", SoundManager.SoundType.GameSounds, 1f, 1f, 0f);
		yield return new WaitForSeconds(doorCrashTime);
		// The integer Random.Range excludes its upper bound, so taunt 1, 2 or 3 is chosen.
		soundManager.PlaySoundFromResources("Sounds/VO/Chaser/Zombie/Taunt/SndVO_ZombieChaser_taunt" + UnityEngine.Random.Range(1, 4), SoundManager.SoundType.VO, 1f, 1f, 0f);
		StartCoroutine(gameHud.ShowMessage("Braaaaaaains!", GameHud.ChaseFaceType.zombie, 2f));
		yield return new WaitForSeconds(1.5f);
	}

	public IEnumerator PlayAnimationRoutine()
	{
		inIntro = true;
		gameHud.inMainMenu = false;
		mainCam.parent = null;
		if (UtilScript.isShittyDevice())
		{
			chaserScript.MakeShittyShader();
		}
		showSubtitles = false;
		StartGame();
		soundManager.StopMusic();
		PowerupManager.instance.InitMountAndPowerups(false);
		PlayerController playerScript = player.GetComponent<PlayerController>();
		playerScript.censorBar.DeactivateBox();
		playerScript.playingOpenAnim = true;
		playerScript.BeforeIntro();
		// The fat guy appears with a 10% chance, and only once StartupCount is at least 5; a
		// zombie chaser turns him off.
		fatGuyActive = UnityEngine.Random.value < 0.1f && KeychainPrefs.GetInt("StartupCount") >= 5;
		if (chaserScript.zombieChaser)
		{
			fatGuyActive = false;
		}
		fatGuy.Enable(fatGuyActive);
		if (mainCam == null)
		{
			mainCam = Camera.main.transform;
		}
		StartCoroutine(LoadAndResetHouseAnimation());
		// The long intro needs a default, non-zombie chaser, and either the tutorial or an unset
		// seen flag. The zombie intro needs a zombie chaser and the same tutorial-or-unseen
		// condition.
		playLongIntro = ((Singleton<TileGenerator>.GetInstance.tutorialActive || KeychainPrefs.GetInt("SeenLongMaleIntro", 0) == 0) && chaserScript.defaultChaser && !chaserScript.zombieChaser);
		playZombieIntro = (chaserScript.zombieChaser && (Singleton<TileGenerator>.GetInstance.tutorialActive || KeychainPrefs.GetInt("SeenLongZombieIntro", 0) == 0));
		if (playZombieIntro)
		{
			// The zombie intro is awaited in full before anything else runs, while the long intro
			// below is only started and runs alongside.
			yield return StartCoroutine(ZombieIntro());
		}
		if (playLongIntro)
		{
			StartCoroutine(PlayLongIntro());
		}
		else
		{
			if (!chaserScript.zombieChaser)
			{
				int numClipsToPlay = 5;
				if (playerScript.currStreaker.Contains("HotBlonde"))
				{
					numClipsToPlay = 5;
				}
				lastChaserVO = playerScript.GetRandomVO(numClipsToPlay, lastChaserVO);
				// The pick counts back from the end of tauntSounds; for example, with 12 taunts
				// and a pick of 2, index 9 is used.
				int randomIndex = chaserScript.tauntSounds.Count - lastChaserVO - 1;
				string startSound = chaserScript.tauntSounds[randomIndex];
				// Only the default chaser speaks here; other chasers get PlayIntroGnomeVO later.
				if (chaserScript.defaultChaser)
				{
					float length = soundManager.PlaySoundFromResources(startSound, SoundManager.SoundType.VO);
					StartCoroutine(Subtitles(length, randomIndex, true));
					StartCoroutine(PlayIntroVO(length));
				}
			}
		}
		// Camera dolly: the long intro takes 150 steps of 0.075 s and moves 2.5 units. The short
		// intro takes 50 steps of 0.02 s and moves about 0.83 units. FinishCameraZoom then adds
		// 100 more steps in the background, so both paths travel 2.5 units in total.
		if (playLongIntro)
		{
			for (int i = 0; i < 150; i++)
			{
				yield return new WaitForSeconds(0.075f);
				mainCam.Translate(0.016666666f * Vector3.forward);
			}
		}
		else
		{
			for (int i = 0; i < 50; i++)
			{
				yield return new WaitForSeconds(0.02f);
				mainCam.Translate(0.016666666f * Vector3.forward);
			}
			StartCoroutine(FinishCameraZoom());
		}
		playing = true;
		chaserScript.IntroAnimation();
		gameHud.MY_LoadingScreen.active = false;
		chaserScript.dead = false;
		// The player's intro length paces PlaySounds, the gnome voice and the wait below.
		float timeToWait = playerScript.IntroAnimation();
		StartCoroutine(WaitForSmoke());
		StartCoroutine(PlayHouseAnimation());
		playerScript.playerRenderer.enabled = true;
		chaserScript.ActivateRenderers(true);
		playerScript.censorBar.ActivateBox();
		StartCoroutine(PlaySounds(timeToWait));
		if (!chaserScript.defaultChaser)
		{
			StartCoroutine(PlayIntroGnomeVO(timeToWait));
		}
		yield return new WaitForSeconds(timeToWait);
		if (playLongIntro)
		{
			// The long intro waits an extra 10% of the intro length.
			yield return new WaitForSeconds(0.1f * timeToWait);
		}
		playerScript.RunAfterIntro();
		chaserScript.RunAfterIntro();
		float zoomSide = -1f;
		// The scale is captured before the loop starts changing Time.timeScale.
		float originalTime = Time.timeScale;
		introFrame = 0;
		// Steps 0 to 79 push the camera and the chaser forward 0.08 per step. From step 80 the
		// camera turns and the chaser moves 0.1 per step. From step 120 the camera eases toward
		// mainCamPos. The player advances 0.09 on every step.
		while (introFrame < 160)
		{
			if (introFrame < 61)
			{
				// At frame 0 this is half of originalTime, at frame 60 exactly originalTime.
				Time.timeScale = originalTime / 2f + introFrame / 120f * originalTime;
			}
			// The MoveTowards step ramps up from about 0.012 at step 120 to 0.34 at step 148. It
			// then runs from about 0.37 at step 149 down to 0.034 at step 159.
			if (introFrame > 119)
			{
				zoomSide = 1f;
				if (introFrame < 149)
				{
					mainCam.position = Vector3.MoveTowards(mainCam.position, mainCamPos.position, 0.47f * ((introFrame - 119) / 40f));
				}
				else
				{
					mainCam.position = Vector3.MoveTowards(mainCam.position, mainCamPos.position, 0.47f * ((160 - introFrame) / 14f));
				}
			}
			if (introFrame > 79)
			{
				// The yaw drop grows to about 3.47 degrees at step 138, then goes from 4.11 at
				// step 139 down to about 0.2 at step 159. Pitch changes by 0.8 per step: it rises
				// while zoomSide is -1 and falls once zoomSide is 1.
				Quaternion temp = mainCam.rotation;
				if (introFrame < 139)
				{
					temp.eulerAngles -= new Vector3(zoomSide * 0.8f, 4.7f * ((introFrame - 79) / 80f), 0f);
				}
				else
				{
					temp.eulerAngles -= new Vector3(zoomSide * 0.8f, 4.7f * ((160 - introFrame) / 24f), 0f);
				}
				mainCam.rotation = temp;
				chaser.Translate(0f, 0f, 0.1f);
			}
			else
			{
				mainCam.Translate(0f, 0f, 0.08f, Space.World);
				chaser.Translate(0f, 0f, 0.08f);
			}
			player.Translate(0f, 0f, 0.09f);
			// Each yield waits only 0.01 s and happens on every other step, so the motion speed
			// depends on frame rate, not elapsed time.
			if (!skip)
			{
				if (introFrame % 2 == 0)
				{
					yield return new WaitForSeconds(0.01f);
				}
			}
			else if (introFrame % 4 == 0)
			{
				yield return new WaitForSeconds(0.01f);
			}
			introFrame++;
		}
		// Snaps to the exact gameplay pose before parenting to the arm, so the arm carries the
		// camera from here on.
		mainCam.position = mainCamPos.position;
		mainCam.rotation = mainCamPos.rotation;
		mainCam.parent = cameraArm.transform;
		cameraArm.transform.position = new Vector3(player.position.x, cameraArm.transform.position.y, player.position.z);
		playerScript.SetStartVars();
		// The time scale is set to 1.5 here, whatever originalTime was.
		Time.timeScale = 1.5f;
		skip = false;
		playerScript.dead = false;
		StartCoroutine(gameHud.FinishStarting());
		playing = false;
		playerScript.playingOpenAnim = false;
		playerScript.lastTutorialPosition = new Vector3(0f, -1.5f, 20f);
		playerScript.lastTutorialState = 1;
		player.GetComponent<InputHandler>().CancelInputFromIntro();
		gameHud.runStartTime = Time.realtimeSinceStartup;
		TruckAdControl.instance.trucksActuallySeen = 0;
		ringCollect.currRings = 0f;
		gameHud.inGameHud.UpdateGemText(0);
		inIntro = false;
		cameraArm.SetInitialCameraPos();
		fatGuy.Enable(false);
	}

	private void Update()
	{
		if (playing)
		{
			// The shadow sits at height -1 when the joint is behind z -6.4, and at -1.45
			// otherwise; the chaser uses the same rule.
			float y = (playerScript.playerMasterJoint.position.z < -6.4f) ? -1f : -1.45f;
			playerScript.blobShadowProjector.position = new Vector3(playerScript.playerMasterJoint.position.x, y, playerScript.playerMasterJoint.position.z);
			playerScript.blobShadowProjector.renderer.enabled = true;
			y = (chaserMasterJoint.position.z < -6.4f) ? -1f : -1.45f;
			chaserShadow.renderer.enabled = true;
			chaserShadow.position = new Vector3(chaserMasterJoint.position.x, y, chaserMasterJoint.position.z);
		}
	}

	/// <summary>
	/// Starts 0.5 real seconds after the chaser line ends. It plays a random girlfriend line with
	/// its subtitle, starts the music after the line, and sets lookBackTimer one scaled second
	/// later.
	/// </summary>
	private IEnumerator PlayIntroVO(float timeToWait)
	{
		yield return new WaitForSeconds((timeToWait + 0.5f) * Time.timeScale);
		// The same pick is used both as the clip's position in girlSounds and as the girlfriend
		// subtitle index.
		lastGirlfriendVO = playerScript.GetRandomVO(girlSounds.Count, lastGirlfriendVO);
		float girlSoundTime = soundManager.PlaySoundFromResources(girlSounds[lastGirlfriendVO], SoundManager.SoundType.VO);
		StartCoroutine(Subtitles(girlSoundTime, lastGirlfriendVO, false));
		yield return new WaitForSeconds((girlSoundTime + 0.2f) * Time.timeScale);
		soundManager.PlayMusic(gameHud.musicIntro, gameHud.musicLoop);
		yield return new WaitForSeconds(1f);
		playerScript.lookBackTimer = -1000f;
	}

	/// <summary>
	/// Looks up the subtitle text from the speaker and the index. The streaker name decides which
	/// chaser table is used. An index with no entry leaves the text empty, and ShowMessage is still
	/// called with it. Nothing is shown when showSubtitles is false.
	/// </summary>
	private IEnumerator Subtitles(float waitTime, int index, bool chaser)
	{
		if (!showSubtitles)
		{
			yield break;
		}
		string subText = string.Empty;
		bool female = playerScript.currStreaker.Contains("HotBlonde");
		if (!chaser)
		{
			if (index == 0)
			{
				subText = "Call me!";
			}
			if (index == 1)
			{
				subText = "You forgot your pants... again!";
			}
			if (index == 2)
			{
				subText = "Oh my... you're home early!";
			}
			if (index == 3)
			{
				subText = "Honey, it's not what it looks like!";
			}
			if (index == 4)
			{
				subText = "There goes another window!";
			}
			if (index == 5)
			{
				subText = "Oh don't hurt my sweetums!";
			}
			if (index == 6)
			{
				subText = "I have no idea who that is!";
			}
			if (index == 7)
			{
				subText = "We were just doing aerobics!";
			}
			if (index == 8)
			{
				subText = "Run Shmoopie, run!";
			}
			if (index == 9)
			{
				subText = "We were just playing dress-up!";
			}
			if (index == 10)
			{
				subText = "Darling, we were just\ntesting the mattress!";
			}
			if (index == 11)
			{
				subText = "Oh no!";
			}
			if (index == 12)
			{
				subText = "Why does this always\nhappen to me?";
			}
		}
		if (chaser && female)
		{
			if (index == 0)
			{
				subText = "Come back here, sweet buns!";
			}
			if (index == 1)
			{
				subText = "I'm gonna squish you like a bug!";
			}
			if (index == 4)
			{
				subText = "I'll teach you to mess with my snookums!";
			}
			if (index == 5)
			{
				subText = "These boots are made for stompin'!";
			}
			if (index == 8)
			{
				subText = "Hey! Those aren't your panties!";
			}
			if (index == 9)
			{
				subText = "You said you were clam diggin'!";
			}
			if (index == 10)
			{
				subText = "Where is that home wrecker?";
			}
			if (index == 11)
			{
				subText = "I'm home!";
			}
			if (index == 12)
			{
				subText = "Hey! Why do I hear the bed squeakin'?";
			}
		}
		if (chaser && !female)
		{
			if (index == 0)
			{
				subText = "I will destroy you!";
			}
			if (index == 4)
			{
				subText = "You mess with the bull,\nyou get the horns!";
			}
			if (index == 5)
			{
				subText = "I'll show you the\nmeaning of pain...";
			}
			if (index == 7)
			{
				subText = "Honey! I'm home!";
			}
			if (index == 8)
			{
				subText = "Whose shoes are those?";
			}
			if (index == 9)
			{
				subText = "So, whose car is that\nin the driveway?";
			}
			if (index == 10)
			{
				subText = "Ok... where is he?";
			}
			if (index == 11)
			{
				subText = "Hey! Why are there clothes\non the stairs?";
			}
		}
		if (chaser)
		{
			StartCoroutine(gameHud.ShowMessage(subText, GameHud.ChaseFaceType.male, waitTime));
		}
		else
		{
			StartCoroutine(gameHud.ShowMessage(subText, GameHud.ChaseFaceType.female, waitTime));
		}
	}

	/// <summary>
	/// Moves the camera 100 steps of 1/60 unit each, about 1.67 units over 2 scaled seconds.
	/// </summary>
	private IEnumerator FinishCameraZoom()
	{
		for (int i = 0; i < 100; i++)
		{
			mainCam.Translate(0.016666666f * Vector3.forward);
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// Copies the trigger clips onto animationTrigger and uses their lengths as timers; dividing by
	/// 0.75 gives the duration at speed 0.75, so a 1.5 s clip waits 2 s. Then it swaps the window
	/// objects, emits 10 smoke particles and starts the run smoke.
	/// </summary>
	private IEnumerator WaitForSmoke()
	{
		Animation animationsToLoad = (Animation)Resources.Load("Animations/AnimationTriggers", typeof(Animation));
		foreach (AnimationState state in animationsToLoad)
		{
			animationTrigger.AddClip(state.clip, state.clip.name);
		}
		yield return new WaitForSeconds(animationTrigger["windowSmash"].length / 0.75f);
		if (windowNotSmash)
		{
			windowNotSmash.SetActiveRecursively(false);
		}
		if (windowSmash)
		{
			windowSmash.SetActiveRecursively(true);
		}
		yield return new WaitForSeconds(animationTrigger["landingPoof"].length / 0.75f);
		fallSmoke.Emit(10);
		yield return new WaitForSeconds(animationTrigger["runningPoof"].length / 0.75f);
		animationsToLoad = null;
		StartCoroutine(playerScript.PlayParticleAndDie(playerScript.runSmoke, 10));
	}

	/// <summary>
	/// Places cues at fractions of animationTime. In the short intro: window smash at 0.1, thud at
	/// 0.3, door slam at 0.4, chaser line at 0.8. In the long intro: window smash at 0.1, thud at
	/// 0.5, door slam at 0.6, chaser line at 1.0. For example, a 5 s short intro gives 0.5, 1.5,
	/// 2.0 and 4.0 s.
	/// </summary>
	private IEnumerator PlaySounds(float animationTime)
	{
		if (playZombieIntro)
		{
			soundManager.PlaySoundFromResources(playerScript.yellSoundPath, SoundManager.SoundType.GameSounds);
		}
		yield return new WaitForSeconds(0.1f * animationTime);
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_WindowSmash", SoundManager.SoundType.GameSounds);
		if (fatGuyActive)
		{
			fatGuy.animation.Play("startled");
		}
		yield return new WaitForSeconds(0.1f * animationTime);
		if (playLongIntro)
		{
			soundManager.PlaySoundFromResources("Sounds/Game/SndGame_StairsDown", SoundManager.SoundType.GameSounds, 1.5f, 1f, 0f);
			// The house, the player model and the chaser are slowed by the same amounts, first to
			// 0.35 and then to 0.7, so their intro clips stay in step.
			houseAnimation["intro"].speed = 0.35f;
			playerScript.modelOffset.animation["intro"].speed = 0.35f;
			chaserScript.animation["intro"].speed = 0.35f;
			yield return new WaitForSeconds(0.2f * animationTime);
			houseAnimation["intro"].speed = 0.7f;
			playerScript.modelOffset.animation["intro"].speed = 0.7f;
			chaserScript.animation["intro"].speed = 0.7f;
		}
		else
		{
			yield return new WaitForSeconds(0.1f * animationTime);
		}
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_Thud" + UnityEngine.Random.Range(1, 4), SoundManager.SoundType.GameSounds, 0.8f, 1f, 0f);
		yield return new WaitForSeconds(0.1f * animationTime);
		if (playLongIntro)
		{
			soundManager.PlayMusic(gameHud.musicIntro, gameHud.musicLoop);
		}
		SoundManager.GetInstance.PlaySoundFromResources("Sounds/Game/SndGame_DoorSlam", SoundManager.SoundType.GameSounds, 0.5f, 1f, 0f);
		yield return new WaitForSeconds(0.4f * animationTime);
		if (chaserScript.zombieChaser)
		{
			soundManager.PlaySoundFromResources("Sounds/VO/Chaser/Zombie/Taunt/SndVO_ZombieChaser_taunt" + UnityEngine.Random.Range(1, 4), SoundManager.SoundType.VO, 1f, 1f, 0f);
			StartCoroutine(gameHud.ShowMessage("Braaaaaaains!", GameHud.ChaseFaceType.zombie, 2f));
			yield return new WaitForSeconds(0.1f);
			soundManager.PlayMusic(gameHud.musicIntro, gameHud.musicLoop);
		}
		else if (chaserScript.defaultChaser)
		{
			SoundManager.GetInstance.PlaySoundFromResources("Sounds/VO/Chaser/SndVO_MaleChaser_growl", SoundManager.SoundType.VO, 0.5f, 0.9f, 0f);
		}
	}

	private IEnumerator PlayIntroGnomeVO(float animationTime)
	{
		yield return new WaitForSeconds(0.6f * animationTime);
		// The fourth argument is 1 for a gnome herd and 0.3 otherwise; the cue starts at 0.6 of
		// animationTime.
		float gnomeTime = SoundManager.GetInstance.PlaySoundFromResources("Sounds/Game/SndGame_GnomeCheer", SoundManager.SoundType.VO, 1f, chaserScript.gnomeHerd ? 1f : 0.3f);
		if (showSubtitles)
		{
			StartCoroutine(gameHud.ShowMessage(chaserScript.gnomeHerd ? "He he he he he..." : "Haw haw hawwww...", GameHud.ChaseFaceType.gnome, gnomeTime * Time.timeScale));
		}
		yield return new WaitForSeconds(gnomeTime * Time.timeScale);
		soundManager.PlayMusic(gameHud.musicIntro, gameHud.musicLoop);
	}

	/// <summary>
	/// Applies the house intro clip for a single frame and then stops it.
	/// </summary>
	private IEnumerator LoadAndResetHouseAnimation()
	{
		Animation animationToLoad = (Animation)Resources.Load("Animations/House/intro", typeof(Animation));
		houseAnimation.AddClip(animationToLoad.clip, animationToLoad.clip.name);
		houseAnimation.Play("intro");
		yield return new WaitForEndOfFrame();
		houseAnimation.Stop();
	}

	public void Restart(bool cleanSounds = true, bool resetCam = true)
	{
		// tutorialState is cleared before TileGenerator.Init runs; the other subsystems reset
		// after it.
		Singleton<TileGenerator>.GetInstance.tutorialState = 0;
		camArm.StopShaking();
		Singleton<TileGenerator>.GetInstance.Init();
		playerScript.Init();
		chaserScript.Init();
		gameHud.Init();
		playerScript.GetComponent<RingCollect>().Init();
		Init();
		pauseHandler.Init();
		if (cleanSounds)
		{
			soundManager.CleanAllSources();
		}
		StartCoroutine(LoadAndResetHouseAnimation());
		// Reverses the window swap made by WaitForSmoke. The shadows, chaser and censor bar stay
		// hidden until the next intro shows them.
		if (windowNotSmash)
		{
			windowNotSmash.SetActiveRecursively(true);
		}
		if (windowSmash)
		{
			windowSmash.SetActiveRecursively(false);
		}
		playerScript.blobShadowProjector.renderer.enabled = false;
		chaserShadow.renderer.enabled = false;
		chaserScript.ActivateRenderers(false);
		playerScript.censorBar.renderer.enabled = false;
	}

	/// <summary>
	/// At speed 0.7 the clip runs about 1.43 times its length, and the wait lasts twice its length.
	/// After that the clip is removed, and the next intro loads it again.
	/// </summary>
	private IEnumerator PlayHouseAnimation()
	{
		Animation animationToLoad = (Animation)Resources.Load("Animations/House/intro", typeof(Animation));
		houseAnimation.AddClip(animationToLoad.clip, animationToLoad.clip.name);
		houseAnimation["intro"].speed = 0.7f;
		houseAnimation.Play("intro");
		yield return new WaitForSeconds(houseAnimation["intro"].length * 2f);
		houseAnimation.RemoveClip(animationToLoad.clip);
	}
}
