/*
 * Emits sparkle and sunburst particles around transforms that other code puts in its public lists,
 * reached through the static instance set in Awake. Awake caches the emitter on this object and
 * the emitters in its hierarchy, then schedules sunbursts and sparkles to repeat every 0.2 seconds
 * from the first frame. PowerupControl adds and removes powerup transforms, and each tick reads
 * the lists as they stand.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GemParticleManager : MonoBehaviour
{
    public static GemParticleManager instance = null;
    public List<Transform> gemsToSparkle = null;
    public List<Transform> powerupsToSparkle = null;
    public List<Transform> powerupsToSunburst = null;
    private ParticleEmitter gemParticleEmitter = null;
    private ParticleEmitter[] powerupParticleEmitters;

    private void Awake()
    {
        // Each Awake overwrites the instance, so the most recently awakened manager is the one
        // others reach.
        instance = this;
        gemParticleEmitter = transform.GetComponent<ParticleEmitter>();
        // GetComponentsInChildren includes this object's own component, so the gem emitter is also
        // among the powerup emitters.
        powerupParticleEmitters = transform.GetComponentsInChildren<ParticleEmitter>();

        Reset();
        InvokeRepeating("DoPowerupSunbursts", 0, 0.2f);
        InvokeRepeating("DoPowerupSparkles", 0, 0.2f);
    }

    public void Reset()
    {
        // Replaces the lists with new empty ones; code still holding the old list objects no
        // longer affects emission.
        gemsToSparkle = new List<Transform>();
        powerupsToSparkle = new List<Transform>();
    }

    private void DoGemSparkles()
    {
        for (int index = 0; index < gemsToSparkle.Count; index++)
        {
            // Only even indices sparkle: with five gems, entries 0, 2 and 4 emit.
            if (index % 2 == 0)
            {
                if (gemParticleEmitter && gemsToSparkle[index] != null)
                {
                    gemParticleEmitter.Emit(gemsToSparkle[index].position + new Vector3(
                        UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(-0.3f, 0.3f),
                        UnityEngine.Random.Range(-0.3f, 0.3f)), Vector3.up * 0.5f, 0.4f, 0.75f, Color.white);
                }
            }
        }
    }

    private void DoPowerupSunbursts()
    {
        for (int index = 0; index < powerupsToSunburst.Count; index++)
        {
            // Null entries, including destroyed transforms, are skipped; each live entry gets one
            // particle from every powerup emitter, jittered up to 0.5 per axis, with a random size
            // of 0.3 to 0.8 and a 3 second lifetime.
            if (powerupParticleEmitters.Length > 0 && powerupsToSunburst[index] != null)
            {
                foreach (var powerupParticleEmitter in powerupParticleEmitters)
                {
                    powerupParticleEmitter.Emit(powerupsToSunburst[index].position + new Vector3(
                        UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f),
                        UnityEngine.Random.Range(-0.5f, 0.5f)), Vector3.up, UnityEngine.Random.Range(0.3f, 0.8f), 3f, Color.white);
                }
            }
        }
    }

    private void DoPowerupSparkles()
    {
        for (int index = 0; index < powerupsToSparkle.Count; index++)
        {
            if (gemParticleEmitter && powerupsToSparkle[index] != null)
            {
                gemParticleEmitter.Emit(powerupsToSparkle[index].position + new Vector3(
                    UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f),
                    UnityEngine.Random.Range(-0.5f, 0.5f)), Vector3.up, 0.6f, 0.75f, Color.white);
            }
        }
    }
}
