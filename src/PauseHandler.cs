/*
 * Singleton that pauses and resumes play and survives scene loads. Pause swaps the GUI panel for
 * the pause panel, freezes time through StopTime, pauses looping sounds and marks the game paused.
 * UnPause hides the pause panel and starts a coroutine that counts 3, 2, 1 in real time, then
 * ramps the time scale back up. OnApplicationPause pauses when the app is suspended mid-run, and
 * DoCountdown runs a separate timed 3, 2, 1 display.
 */
using UnityEngine;
using System.Collections;

public class PauseHandler : MonoBehaviour
{
    private static PauseHandler myInstance;
    private bool isPaused = false;
    private GameHud gameHud;
    private PlayerController player;
    public OpeningAnimation openingAnimation;
    public GameObject Countdown1, Countdown2, Countdown3;
    private float timeScaleBeforePause = 1.5f;
    public UIButton retryButton;
    public UILabel retryText;
    public UIButton mainMenuButton;
    private float countdownTime;

    public static PauseHandler GetInstance
    {
        get { return myInstance; }
    }

    public bool IsPaused
    {
        get { return isPaused; }
    }

    void Awake()
    {
        myInstance = this;
        // The newest Awake wins the static instance, and the object persists across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        isPaused = false;
        player = PlayerController.GetInstance;
        gameHud = GameHud.GetInstance;
    }

    public void Pause()
    {
        gameHud.HidePanel(GameHud.Panels.GUIPanel);
        gameHud.ShowPanel(GameHud.Panels.PausePanel);
        StopTime();
        player.PauseLoopingSounds();
        SoundManager.GetInstance.SkipToMusicLoop();
        gameHud.KillTryAgainText();
        isPaused = true;
    }

    public void UnPause()
    {
        gameHud.HidePanel(GameHud.Panels.PausePanel);
        StartTime();
    }

    private IEnumerator UnPauseRoutine()
    {
        Countdown1.active = false;
        Countdown2.active = false;
        Countdown3.active = true;
        SoundManager.GetInstance.PlaySoundFromResources("Sounds/GUI/SndGUI_Count", SoundManager.SoundType.GUISounds, 1, 1, 0);
        // Timing uses realtimeSinceStartup because the time scale is 0 here and scaled waits would
        // never end. Three shows at once, then after each real second comes two, one, then none,
        // with the count sound at the start and on each step.
        for (int i = 2; i >= 0; i--)
        {
            float countdownEndTime = Time.realtimeSinceStartup + 1f;
            while (Time.realtimeSinceStartup < countdownEndTime)
            {
                yield return null;
            }
            SoundManager.GetInstance.PlaySoundFromResources("Sounds/GUI/SndGUI_Count", SoundManager.SoundType.GUISounds,
                1, 1, 0);
            if (i == 3)
                Countdown3.active = true;
            else if (i == 2)
            {
                Countdown3.active = false;
                Countdown2.active = true;
            }
            else if (i == 1)
            {
                Countdown2.active = false;
                Countdown1.active = true;
            }
            else
                Countdown1.active = false;
        }

        NGUITools.SetActive(gameHud.inGameHud.pauseButton.gameObject, false);
        player.ResumeLoopingSounds();
        Countdown1.active = false;
        Countdown2.active = false;
        Countdown3.active = false;

        if (gameHud.startGame)
        {
            gameHud.inGameHud.pauseButton.enabled = true;
            gameHud.ShowPanel(GameHud.Panels.GUIPanel);
        }
        isPaused = false;
        // Ten steps raise the scale to one tenth, two tenths and so on of the saved value; with
        // 1.5: 0.15, 0.3 ... 1.5. Each scaled wait of 0.1 times the scale lasts about 0.1 real
        // seconds, so the ramp takes about one second.
        for (int i = 1; i < 11; i++)
        {
            Time.timeScale = timeScaleBeforePause * i / 10;
            yield return new WaitForSeconds(0.1f * Time.timeScale);
        }
        Time.timeScale = timeScaleBeforePause;
        // The pause button comes back only if the player is neither dying nor dead.
        if (!player.isPlayingDeath && !player.dead)
        {
            NGUITools.SetActive(gameHud.inGameHud.pauseButton.gameObject, true);
            gameHud.inGameHud.pauseButton.isEnabled = true;
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Without a FetchSettings instance, the LoadGame scene is loaded and nothing else happens.
        if (null == FetchSettings.GetInstance)
        {
            Application.LoadLevel("LoadGame");
            return;
        }
        if (pause)
        {
            if (player && player.isPlayingDeath)
            {
                return;
            }
            // Auto-pause is skipped when time is already stopped, during loading, with the
            // resurrect panel up, in the main menu or during the intro; a living player's looping
            // sounds still pause.
            if (Time.timeScale != 0 && !gameHud.loadScreenIsUp && !gameHud.resurrectPanel.gameObject.active
                && !gameHud.inMainMenu && !openingAnimation.inIntro)
            {
                Pause();
            }
            if (player)
            {
                player.PauseLoopingSounds();
            }
        }
    }

    public void StopTime(bool keepGui = false)
    {
        // Keeps the current scale only when it is above 1.5: a scale of 1.0 stores 1.5, so resume
        // ramps to 1.5, while 2.0 stores 2.0.
        timeScaleBeforePause = 1.5f;
        if (Time.timeScale > 1.5f)
        {
            timeScaleBeforePause = Time.timeScale;
        }
        Time.timeScale = 0;
        // Fetches the player and HUD here when StopTime runs before Start.
        if (player == null)
        {
            Init();
        }
        if (!gameHud.startGame)
        {
            NGUITools.SetActive(gameHud.inGameHud.pauseButton.gameObject, false);
        }
    }

    public void StartTime()
    {
        GetInstance.StartCoroutine(UnPauseRoutine());
    }

    public void DoCountdown(float time)
    {
        countdownTime = time;
        // Started by name so that StopCoroutine with the same name in ResetCountdownText can stop
        // it.
        StartCoroutine("DoCountdownRoutine");
    }

    private IEnumerator DoCountdownRoutine()
    {
        Countdown3.active = true;
        Countdown2.active = false;
        Countdown1.active = false;
        // Each digit shows for a third of the time in scaled seconds: a time of 3 gives one second
        // each.
        yield return new WaitForSeconds(countdownTime / 3);
        Countdown3.active = false;
        Countdown2.active = true;
        yield return new WaitForSeconds(countdownTime / 3);
        Countdown2.active = false;
        Countdown1.active = true;
        yield return new WaitForSeconds(countdownTime / 3);
        Countdown1.active = false;
    }

    public void ResetCountdownText()
    {
        StopCoroutine("DoCountdownRoutine");
        Countdown1.active = false;
        Countdown2.active = false;
        Countdown3.active = false;
    }
}
