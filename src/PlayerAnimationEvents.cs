/*
 * Plays SoundManager clips when animation events call these methods by name. The SoundManager is
 * cached in Start.
 */
using UnityEngine;

public class PlayerAnimationEvents : MonoBehaviour
{
	private SoundManager soundManager;

	private void Start()
	{
		soundManager = SoundManager.GetInstance;
	}

	private void PelicanEvent()
	{
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_PelicanLoop", SoundManager.SoundType.GameSounds);
	}

	private void PogoStart()
	{
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_Pogostick", SoundManager.SoundType.GameSounds);
	}

	private void Footstep()
	{
		// Picks footstep 1, 2 or 3, since the integer upper bound is excluded, and passes two
		// random values between 0.8 and 1.2.
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_Footstep" + UnityEngine.Random.Range(1, 4), SoundManager.SoundType.GameSounds, UnityEngine.Random.Range(0.8f, 1.2f), UnityEngine.Random.Range(0.8f, 1.2f));
	}

	private void PaintRun()
	{
		// The integer Random.Range picks paint step 1 or 2.
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_PaintCanStep" + UnityEngine.Random.Range(1, 3), SoundManager.SoundType.GameSounds);
	}
}
