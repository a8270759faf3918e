// Stand-in for the Unity player's scene loading: builds the game's scene from code (no scene files are kept) and wires its fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
	// Fields the scene leaves empty: the scripts fill them at run time or look the object up themselves.
	static readonly HashSet<string> leftEmpty = new HashSet<string> {
		"GameHud.startArea", "GameHud.tutorialPanel", "GameHud.gameHud", "OpeningAnimation.houseAnimation",
		"OpeningAnimation.windowNotSmash", "Tile.currentPowerUp", "Tile.blockingObject" };

	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>Starts the player afresh (as a new process would) and loads the game's scene, with the chaser
	/// of that scene: Default, Zombie (a default chaser in zombie form) or Gnome (a gnome herd).</summary>
	public static void Load(string platform = "Google", string chaserKind = "Default")
	{
		Engine.Unload();
		GamePlatform.app_platform = platform;
		ResetStatics();
		// GameConstants copies the platform when it is first used, as it would in a fresh process.
		GameConstants.app_platform = GamePlatform.app_platform;
		// Seeded with 0 on every load, so each load draws the same sequence; Unity's player starts
		// its generator from a different seed each launch.
		UnityEngine.Random.seed = 0;
		Engine.BeginLoad();
		Build(chaserKind);
		Engine.Activate();
	}

	// The first load records every static field of the engine, the stand-ins and the game; later loads
	// put those values back, with new empty collections for the empty ones.
	static void ResetStatics()
	{
		bool first = initialStatics == null;
		if (first) initialStatics = new Dictionary<FieldInfo, object>();
		foreach (Type root in new[] { typeof(Engine), typeof(UIButton), typeof(FLIPCallbacks), typeof(GameHud) })
			foreach (Type t in root.Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters || t == typeof(GamePlatform) || t.Name.Contains('<') || !first) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null);
			}
		foreach (KeyValuePair<FieldInfo, object> entry in initialStatics)
			entry.Key.SetValue(null, entry.Value is Array array ? array.Clone()
				: entry.Value is ICollection list && list.Count == 0 ? Activator.CreateInstance(entry.Value.GetType()) : entry.Value);
	}

	static void Build(string chaserKind)
	{
		// Created first, so that the ad SDK's answers during the others' Awake find it by name.
		Obj("NCAdsEventHandler", null, typeof(NCAdsEventHandler));
		Obj("Managers", null, typeof(GamePlatform), typeof(FetchSettings), typeof(StoreManager), typeof(InventoryManager),
			typeof(InAppPurchaseManager), typeof(SoundManager), typeof(TruckAdControl), typeof(BatchAssetUnloader));

		GemParticleManager gems = Add<GemParticleManager>("GemParticleManager");
		gems.gameObject.AddComponent<ParticleEmitter>();
		Add<ParticleEmitter>("Sunburst", gems.transform);

		Camera gameCamera = Add<Camera>("GameCamera");
		// Assigned directly in this stub; in Unity, Camera.main is read-only and returns the first
		// enabled camera tagged MainCamera.
		Camera.main = gameCamera;
		CameraArm arm = Add<CameraArm>("CameraArm");
		arm.cameraTransform = gameCamera.transform;

		PlayerController player = Obj("Player", null, typeof(PlayerController), typeof(RingCollect), typeof(InputHandler), typeof(Rigidbody)).GetComponent<PlayerController>();
		player.modelOffset = Obj("PlayerModel", player.transform, typeof(PlayerAnimationEvents), typeof(Renderer));
		Clips(player.modelOffset, "intro", 3f, "run", 1f);
		player.playerRenderer = player.modelOffset.GetComponent<Renderer>();
		player.censorBar = Add<CensorBar>("CensorBar", player.modelOffset.transform);
		player.blobShadowProjector = Obj("PlayerShadow", null, typeof(Renderer)).transform;
		player.yellSoundPath = "Sounds/VO/Player/SndVO_MalePlayer_yell";

		Chaser chaser = Obj("Chaser", null, typeof(Chaser), typeof(Renderer)).GetComponent<Chaser>();
		Clips(chaser.gameObject, "intro", 3f, "run", 1f, "chaserzombierun", 1f);
		chaser.myRenderer = chaser.GetComponent<Renderer>();
		chaser.defaultChaser = chaserKind != "Gnome";
		chaser.zombieChaser = chaserKind == "Zombie";
		chaser.gnomeHerd = chaserKind == "Gnome";
		chaser.tauntSounds = new List<string>();
		for (int i = 1; i <= 9; i++) chaser.tauntSounds.Add("Sounds/VO/Chaser/Male/Taunt/0" + i + "SndVO_MaleChaser_taunt" + i);
		Clips(Obj("FatGuy", null, typeof(FatGuyScript), typeof(Renderer)), "startled", 1f);

		GameObject house = Obj("House", null, typeof(ObjectFinder), typeof(Animation));
		house.GetComponent<ObjectFinder>().myKey = ObjectFinder.ObjectName.HouseAnimation;
		Obj("WindowNotSmash", house.transform, typeof(ObjectFinder), typeof(Renderer)).GetComponent<ObjectFinder>().myKey = ObjectFinder.ObjectName.WindowNotSmash;
		GameObject windowSmash = Obj("WindowSmash", house.transform, typeof(ObjectFinder), typeof(Renderer));
		windowSmash.GetComponent<ObjectFinder>().myKey = ObjectFinder.ObjectName.WindowSmash;
		windowSmash.SetActive(false);

		TilePool pool = Add<TilePool>("TilePool");
		for (int i = 0; i < 4; i++)
		{
			GameObject tile = Obj("Tile" + i, pool.transform, typeof(Tile), typeof(MeshFilter), typeof(MeshColorizer));
			// vertexCount is set directly in this stub; Unity's Mesh.vertexCount is read-only and
			// follows the vertices assigned to the mesh.
			tile.GetComponent<MeshFilter>().mesh = new Mesh { name = "TileMesh", vertexCount = 4 };
			tile.GetComponent<MeshColorizer>().possibleColors = new List<Color> { new Color(1, 0.9f, 0.8f), new Color(0.8f, 1, 0.8f) };
			Obj("Billboard", tile.transform, typeof(LookAtScript));
			tile.SetActive(false);
		}
		Add<TileGenerator>("TileGenerator");

		PowerupManager powerups = Add<PowerupManager>("PowerupManager");
		foreach (PowerupManager.PowerupType type in Enum.GetValues(typeof(PowerupManager.PowerupType)))
		{
			PowerupControl control = Obj(type.ToString(), powerups.transform, typeof(PowerupControl), typeof(Renderer)).GetComponent<PowerupControl>();
			control.powerupType = type;
			control.isMount = type == PowerupManager.PowerupType.Mower || type == PowerupManager.PowerupType.Pogo || type == PowerupManager.PowerupType.Skateboard;
			control.myRenderer = control.GetComponent<Renderer>();
			control.powerUpAccessory1 = control.powerUpAccessory1Instance = Accessory(type + "Accessory1", control.transform);
			control.powerUpAccessory2 = control.powerUpAccessory2Instance = Accessory(type + "Accessory2", control.transform);
		}

		OpeningAnimation opening = Add<OpeningAnimation>("OpeningAnimation");
		opening.chaser = chaser.transform;
		opening.chaserMasterJoint = Obj("ChaserJoint", chaser.transform).transform;
		opening.chaserShadow = Obj("ChaserShadow", null, typeof(Renderer)).transform;
		opening.windowSmash = windowSmash;
		opening.mainCam = gameCamera.transform;
		opening.mainCamPos = Obj("GameCameraSpot", arm.transform).transform;
		opening.mainCamPos.localPosition = arm.gameOffset;
		opening.zombieWaypoints = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			opening.zombieWaypoints[i] = Obj("ZombieWaypoint" + i).transform;
			opening.zombieWaypoints[i].position = new Vector3(0, -1.5f, -20 + 6 * i);
		}

		GameHud hud = BuildHud(gameCamera);

		// Prefabs are registered here as builder functions; Unity's Resources loads them from
		// assets kept in Resources folders instead.
		Resources.RegisterPrefab("Prefabs/HudFull", BuildHudPrefab);
		Resources.RegisterPrefab("Tiles/TutorialManager", () => {
			TutorialManager tutorial = Add<TutorialManager>("TutorialManager");
			tutorial.messages = new List<GameObject> { Label("TutorialSwipe", tutorial.transform, "Swipe to turn").gameObject, Label("TutorialJump", tutorial.transform, "Swipe up to jump").gameObject };
			return tutorial.gameObject;
		});
		Resources.Register("Animations/AnimationTriggers", Clips(new GameObject("AnimationTriggers"), "windowSmash", 0.5f, "landingPoof", 0.4f, "runningPoof", 0.3f));
		Resources.Register("Animations/House/intro", Clips(new GameObject("intro"), "intro", 3f));
		Fill();
		// What the scene keeps hidden until the game shows it.
		foreach (Component hidden in new Component[] { hud.tutorialText, hud.achievementsBackText, hud.adPanel })
			hidden.gameObject.SetActive(false);
		hud.adImage.enabled = false;
		foreach (GameObject hidden in new[] { hud.adLoadingOverlay, hud.loadIcon, hud.collectionWonPanel, hud.subtitleBackground, hud.subtitleWhiteBox,
			hud.subtitleChaserFace, hud.subtitleGirlfriendFace, hud.subtitleGnomeFace, hud.subtitleZombieFace })
			hidden.SetActive(false);
	}

	static PowerUpAccessory Accessory(string name, Transform parent)
	{
		PowerUpAccessory accessory = Obj(name, parent, typeof(PowerUpAccessory), typeof(Renderer)).GetComponent<PowerUpAccessory>();
		accessory.myRenderer = accessory.GetComponent<Renderer>();
		accessory.animatableObj = Obj(name + "Body", accessory.transform, typeof(Rigidbody), typeof(Collider), typeof(Animation));
		Clips(accessory.animatableObj, "ride", 1f);
		return accessory;
	}

	static GameObject BuildHudPrefab()
	{
		GameObject root = Obj("HudFull");
		InGameHUD hud = Obj("InGameHUD", root.transform, typeof(InGameHUD), typeof(UIPanel)).GetComponent<InGameHUD>();
		Group(hud, "distancePanel", "bonusText");
		Group(hud, "scoreBox", "scoreText");
		Group(hud, "gemBox", "gemSprite", "gemText");
		Create(hud, "pauseButton", hud.transform).AddComponent<PauseButton>();
		hud.gemShine = new List<UISprite>();
		for (int i = 1; i <= 3; i++) hud.gemShine.Add(Add<UISprite>("gemShine" + i, hud.transform));
		Fill(root);
		return root;
	}

	static GameHud BuildHud(Camera gameCamera)
	{
		GameHud hud = Obj("GUICamera", null, typeof(Camera), typeof(GameHud)).GetComponent<GameHud>();
		hud.GameCamera = gameCamera;
		hud.guiCamera = hud.GetComponent<Camera>();
		GameObject menu = Group(hud, "mainMenuPanel", "mainMenuPlayButton", "mainMenuPlayButtonTV", "mainMenuStatsButton", "mainMenuOptionsButton",
			"mainMenuStoreButton", "mainMenuSpinnerButton", "collectionButton", "achievementsButton", "resetButton",
			"trophyBadge", "storeBadge", "achievementBadge", "spinnerBadge", "gameOverScript");
		menu.AddComponent<MainMenuScript>();
		foreach (BadgeScript badge in menu.GetComponentsInChildren<BadgeScript>())
			badge.badgeLabel = Label(badge.name + "Count", badge.transform, "");
		Group(hud, "pausePanel", "pauseMainMenuButton", "pauseResumeButton", "pauseRetryButton", "nextAchievementTitle", "nextAchievementDesc");
		Group(hud, "hideGuiButton", "hideGuiText");
		HideGuiButton hideGui = hud.hideGuiButton.gameObject.AddComponent<HideGuiButton>();
		hideGui.pauseResumeButton = hud.hideGuiButton;
		hideGui.pauseMenu = hud.pausePanel;
		Group(hud, "statsPanel", "statsMainMenuButton").AddComponent<StatsScript>();
		Group(hud, "optionsPanel", "optionsMainMenuButton", "optionsPanelScript");
		Wire(hud.statsMainMenuButton, hud.gameObject, "MainMenuButtonOnClick");
		Wire(hud.optionsMainMenuButton, hud.gameObject, "MainMenuButtonOnClick");
		Group(hud, "chooseMountPanel").AddComponent<ChooseMountsPanel>();
		Group(hud, "spinnerManager", "spinnerMainMenuButton");
		Group(hud, "MY_MainMenu", "M_PlayBttn", "M_Quit", "M_More");
		Group(hud, "MY_PauseScreen", "P_ResumeBttn", "P_Restart", "P_MainMenu");
		Group(hud, "MY_GameOverScreen", "G_Restart", "G_MainMenu");
		// Each GUI texture button owns its own screen rectangle: a column of 100 by 40 pixel buttons.
		GUITexture[] textures = { hud.M_PlayBttn, hud.M_Quit, hud.M_More, hud.P_ResumeBttn, hud.P_Restart, hud.P_MainMenu, hud.G_Restart, hud.G_MainMenu };
		for (int i = 0; i < textures.Length; i++) textures[i].pixelInset = new Rect(20, 20 + 50 * i, 100, 40);
		GameObject[] countdown = { Label("Countdown1", hud.transform, "1").gameObject, Label("Countdown2", hud.transform, "2").gameObject, Label("Countdown3", hud.transform, "3").gameObject };
		hud.countdownText1 = countdown[0];
		hud.countdownText2 = countdown[1];
		hud.countdownText3 = countdown[2];
		foreach (GameObject number in countdown) number.SetActive(false);
		PauseHandler pause = Add<PauseHandler>("PauseHandler");
		pause.Countdown1 = countdown[0];
		pause.Countdown2 = countdown[1];
		pause.Countdown3 = countdown[2];
		pause.retryButton = hud.pauseRetryButton;
		pause.mainMenuButton = hud.pauseMainMenuButton;
		pause.retryText = Label("pauseRetryText", hud.pauseRetryButton.transform, "Retry");
		Group(hud, "dialog").SetActive(false);
		foreach (string answer in new[] { "Yes", "No", "Ok" }) Group(hud.dialog, "dialog" + answer + "Button", "dialog" + answer + "Label");
		Group(hud, "storePopup");
		Group(hud.storePopup, "panelParentRoot", "storeCloseButton");
		Group(hud, "inAppStorePopup");
		Group(hud.inAppStorePopup, "panelParentRoot", "storeCloseButton");
		Group(Add<CollectionManager>("CollectionManager", hud.transform), "collectionPanel", "collectionBackButton");
		Group(Add<AchievementsManager>("AchievementsManager", hud.transform), "achievementsPanel", "achievementsBackButton");
		return hud;
	}

	/// <summary>The active object of that name, or whose path ends with it ("panelParentRoot/storeCloseButton").</summary>
	public static GameObject Find(string name)
	{
		return Engine.AllObjects().FirstOrDefault(go => go.activeInHierarchy && (go.name == name || Path(go).EndsWith("/" + name)));
	}

	/// <summary>Taps an object: a GUI texture gets the mouse down on its centre, an NGUI widget its OnClick unless it is a disabled button.</summary>
	public static bool Click(string name)
	{
		GameObject go = Find(name);
		if (!go) return false;
		// Objects without a GUITexture get OnClick sent to them directly; in NGUI, UICamera sends
		// OnClick to whichever collider lies under the touch.
		if (go.GetComponent<GUITexture>())
		{
			Input.Tap(go.GetComponent<GUITexture>().pixelInset.center);
			Engine.Step();
		}
		else if (!go.GetComponent<UIButton>() || go.GetComponent<UIButton>().isEnabled) go.SendMessage("OnClick");
		return true;
	}

	/// <summary>One line for each active object that shows something.</summary>
	public static string Screen()
	{
		StringBuilder text = new StringBuilder("time scale " + Time.timeScale + "\n");
		foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
			foreach (Component c in go.GetComponents<Component>().Where(x => !(x is Behaviour b) || b.enabled))
			{
				string shown = c is UILabel l ? "\"" + l.text.Replace("\n", " ") + "\"" : c is UIFilledSprite f ? "[fill " + f.fillAmount.ToString("0.00") + "]"
					: c is UISprite s ? "[" + s.spriteName + "]" : c is UIButton b ? (b.isEnabled ? "(button)" : "(button, disabled)")
					: c is GUITexture ? "(GUITexture)" : c is UIPanel ? "(panel)" : c is ParticleEmitter e ? "[emitted " + e.emitted + "]"
					: c is Renderer r && r.enabled ? "(drawn at z " + go.transform.position.z.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ")" : null;
				if (shown != null) text.Append(Path(go) + " " + shown + "\n");
			}
		return text.ToString();
	}

	static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent, typeof(T)).GetComponent<T>();
	}
	static Animation Clips(GameObject go, params object[] nameAndLength)
	{
		Animation anim = go.GetComponent<Animation>() ? go.GetComponent<Animation>() : go.AddComponent<Animation>();
		// Clip lengths are set directly in this stub; in Unity, AnimationClip.length is read-only
		// and follows the clip's keyframes.
		for (int i = 0; i < nameAndLength.Length; i += 2)
			anim.AddClip(new AnimationClip { name = (string)nameAndLength[i], length = Convert.ToSingle(nameAndLength[i + 1]) }, (string)nameAndLength[i]);
		return anim;
	}
	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}
	static void Wire(Component button, GameObject target, string function)
	{
		UIButtonMessage message = button.gameObject.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
	}
	// Creates the object of each named field of owner, the first as parent of the others.
	static GameObject Group(Component owner, string parentField, params string[] childFields)
	{
		GameObject parent = Create(owner, parentField, owner.transform);
		foreach (string field in childFields) Create(owner, field, parent.transform);
		return parent;
	}
	static GameObject Create(Component owner, string fieldName, Transform parent)
	{
		FieldInfo f = owner.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		object value = f.GetValue(owner) as Object ? f.GetValue(owner) : New(f.FieldType, fieldName, parent);
		f.SetValue(owner, value);
		return value is GameObject go ? go : ((Component)value).gameObject;
	}
	static object New(Type type, string name, Transform parent)
	{
		if (type == typeof(GameObject)) return Obj(name, parent);
		if (type == typeof(Transform)) return Obj(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type)) return Obj(name, parent).AddComponent(type);
		if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
		Object asset = (Object)Activator.CreateInstance(type);
		asset.name = name;
		return asset;
	}

	/// <summary>
	/// Fills every serialized field still empty, as the scene file would: the scene's one object of that
	/// type where there is one, else a new child named after the field; lists and arrays start empty.
	/// </summary>
	static void Fill(GameObject root = null)
	{
		List<Component> existing = Engine.AllObjects().SelectMany(go => go.GetComponents<Component>()).ToList();
		Func<GameObject[]> scope = () => Engine.AllObjects().Where(go => root == null || go.transform.IsChildOf(root.transform)).ToArray();
		for (int done = 0, count; done < (count = scope().Length); done = count)
			foreach (GameObject go in scope().Skip(done))
				foreach (Component c in go.GetComponents<Component>())
					foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						bool serialized = f.IsPublic ? !f.IsDefined(typeof(HideInInspector)) : f.IsDefined(typeof(SerializeField));
						if (!serialized || f.GetValue(c) is Object o && o || leftEmpty.Contains(c.GetType().Name + "." + f.Name)) continue;
						Type t = f.FieldType;
						if (t.IsArray) f.SetValue(c, f.GetValue(c) ?? Array.CreateInstance(t.GetElementType(), 0));
						else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, f.GetValue(c) ?? Activator.CreateInstance(t));
						else if (typeof(Object).IsAssignableFrom(t))
						{
							Component[] ofType = existing.Where(t.IsInstanceOfType).ToArray();
							f.SetValue(c, ofType.Length == 1 && t != typeof(Transform) ? ofType[0] : New(t, f.Name, c.transform));
						}
					}
	}
}
