/*
 * Emits NGUIParticle instances as children of this GameObject from its inspector settings, as a
 * steady stream, timed bursts, or both. Play starts named coroutines. The stream makes one
 * particle every RateOfParticles seconds and stops after LifeTimeOfSystem seconds; the system then
 * waits one particle lifetime and destroys every child. Stop halts all three coroutines by name
 * and clears the children at once. Each particle is built from the field values at its creation,
 * so changes made while playing affect only later particles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIParticleSystem : MonoBehaviour
{
    public enum EmissionType
    {
        Circular,
        Box
    }

    public UIAtlas Atlas;
    public bool IsFromAtlas;
    public string SpriteName;

    public Sprite Image;
    public int Depth;
    public float EmissionRadius;
    public Vector2 EmissionBox;
    public Vector2 SizeOfParticles;
    public EmissionType Emission;
    public Color Color;

    public AnimationCurve SizeOverLifetime;
    public float GravityScale;

    public float RateOfParticles;
    public float LifetimeOfParticles;
    public float LifeTimeOfSystem;
    public float FadeoutValue;

    public float Speed;
    public float MinSpeed;
    public float MaxSpeed;

    public float MinSizeUniform;
    public float MaxSizeUniform;
    public Vector2 MinSize;
    public Vector2 MaxSize;

    public bool PlayOnAwake;
    public bool ShouldBurst;
    public float[] BurstTimes;
    public int[] BurstAmounts;

    public bool IsUsingRandomSpeed;
    public bool IsUsingRandomSize;
    public bool IsRandomSizeUniform;
    public bool IsAnimated;
    public string AnimationPath;
    public int FPS;
    public Vector2 Force;
    public float Rotation;

    private void Start()
    {
        if (PlayOnAwake)
        {
            Play();
        }
    }

    public void Play()
    {
        // A RateOfParticles of 0 or less starts neither the stream nor the timed stop, so bursts
        // then run with no scheduled cleanup.
        if (RateOfParticles > 0)
        {
            // Started by name so that StopCoroutine with the same string can halt them from Stop
            // and StopParticleSystemCo.
            StartCoroutine("PlayParticleSystemCo");
            StartCoroutine("StopParticleSystemCo", LifeTimeOfSystem);
        }

        if (ShouldBurst)
        {
            StartCoroutine("PlayParticleBurstsCo");
        }
    }

    public void Stop()
    {
        StopCoroutine("PlayParticleSystemCo");
        StopCoroutine("StopParticleSystemCo");
        StopCoroutine("PlayParticleBurstsCo");
        DestroyAllParticles();
    }

    private IEnumerator PlayParticleSystemCo()
    {
        while (true)
        {
            CreateParticle(gameObject, Image, Depth, SizeOfParticles, Emission, LifetimeOfParticles, FadeoutValue, Speed, SizeOverLifetime, GravityScale, IsUsingRandomSpeed, MinSpeed, MaxSpeed,
                IsUsingRandomSize, IsRandomSizeUniform, MinSize, MaxSize, MinSizeUniform, MaxSizeUniform, IsAnimated, AnimationPath, FPS, EmissionBox, EmissionRadius, Force, Rotation, Color, IsFromAtlas, SpriteName, Atlas);
            // The field is the gap between particles: 0.1 gives about ten a second.
            yield return new WaitForSeconds(RateOfParticles);
        }
    }

    private IEnumerator PlayParticleBurstsCo()
    {
        // BurstTimes are measured from Play and need at least one entry. Example: times {1, 3} and
        // amounts {5, 8} wait 1 s, emit 5, wait 2 s, then emit 8.
        yield return new WaitForSeconds(BurstTimes[0]);
        for (int i = 1; i < BurstTimes.Length; i++)
        {
            for (int p = 0; p < BurstAmounts[i - 1]; p++)
            {
                CreateParticle(gameObject, Image, Depth, SizeOfParticles, Emission, LifetimeOfParticles, FadeoutValue, Speed, SizeOverLifetime, GravityScale, IsUsingRandomSpeed, MinSpeed, MaxSpeed,
                    IsUsingRandomSize, IsRandomSizeUniform, MinSize, MaxSize, MinSizeUniform, MaxSizeUniform, IsAnimated, AnimationPath, FPS, EmissionBox, EmissionRadius, Force, Rotation, Color, IsFromAtlas, SpriteName, Atlas);
            }
            yield return new WaitForSeconds(BurstTimes[i] - BurstTimes[i - 1]);
        }
        // The last amount is emitted after the last wait. With times {2} and amounts {4}, the loop
        // above is skipped, so it waits 2 s and emits 4.
        for (int p = 0; p < BurstAmounts[BurstAmounts.Length - 1]; p++)
        {
            CreateParticle(gameObject, Image, Depth, SizeOfParticles, Emission, LifetimeOfParticles, FadeoutValue, Speed, SizeOverLifetime, GravityScale, IsUsingRandomSpeed, MinSpeed, MaxSpeed,
                IsUsingRandomSize, IsRandomSizeUniform, MinSize, MaxSize, MinSizeUniform, MaxSizeUniform, IsAnimated, AnimationPath, FPS, EmissionBox, EmissionRadius, Force, Rotation, Color, IsFromAtlas, SpriteName, Atlas);
        }
    }

    private IEnumerator StopParticleSystemCo(float delay)
    {
        yield return new WaitForSeconds(delay);
        StopCoroutine("PlayParticleSystemCo");
        StopCoroutine("PlayParticleBurstsCo");

        // Waits one particle lifetime so the last particles can finish before everything is
        // removed.
        yield return new WaitForSeconds(LifetimeOfParticles);
        DestroyAllParticles();
    }

    private void DestroyAllParticles()
    {
        List<GameObject> children = new List<GameObject>();
        // Collects all children and destroys each one, whether or not it is a particle.
        foreach (Transform t in transform)
        {
            children.Add(t.gameObject);
        }

        children.ForEach(delegate(GameObject child)
        {
            Destroy(child);
        }
        );
    }

    private NGUIParticle CreateParticle(GameObject parentObject, Sprite image, int depth, Vector2 size, EmissionType emission, float lifetime, float fadeoutValue, float speed, AnimationCurve sizeOverLifetime,
        float gravityScale, bool isUsingRandomSpeed, float minSpeed, float maxSpeed, bool isUsingRandomSize, bool isRandomSizeUniform, Vector2 minSize, Vector2 maxSize, float minSizeUniform, float maxSizeUniform,
        bool isAnimated, string animationPath, int fps, Vector2 emissionBox, float emissionRadius, Vector2 force, float rotation, Color color, bool isFromAtlas, string spriteName, UIAtlas atlas)
    {

        // Callers discard the result; the particle keeps working through the coroutines on its
        // widget.
        return new NGUIParticle(parentObject, image, depth, size, emission, lifetime, fadeoutValue, speed, sizeOverLifetime, gravityScale, isUsingRandomSpeed, minSpeed, maxSpeed,
            isUsingRandomSize, isRandomSizeUniform, minSize, maxSize, minSizeUniform, maxSizeUniform, isAnimated, animationPath, fps, emissionBox, emissionRadius, force, rotation, color, isFromAtlas, spriteName, atlas);
    }


    // Debugs
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Draws the emission area in the editor: a box for Box, and for Circular a sphere whose
        // radius matches the circle particles spawn on.
        if (Emission == NGUIParticleSystem.EmissionType.Box)
        {
            Gizmos.DrawWireCube(transform.position, new Vector3(EmissionBox.x, EmissionBox.y, 0));
        }
        else if (Emission == NGUIParticleSystem.EmissionType.Circular)
        {
            Gizmos.DrawWireSphere(transform.position, EmissionRadius);
        }
    }
}
