/*
 * Recycles three kinds of effect objects: break-tile particle systems, score labels and thunder
 * particles. Awake loads the prefabs and, two seconds later, fills each pool with inactive copies
 * placed off screen, one per fixed update. Each Spawn method reuses the first inactive pooled
 * object, sets it up and shows it, then hands it to a send-back helper that parents it under its
 * pool container and deactivates it after a delay; being inactive is what marks an object as free.
 * When every pooled object is busy, or the pools are not yet filled, a fresh copy is made and
 * destroyed on a timer instead of joining the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolManagerMono : MonoBehaviour {

    /// <summary>
    /// Holds whichever instance ran Awake last; other code reaches the pools through it.
    /// </summary>
    public static PoolManagerMono Instance;

    private GameObject breakTileParticlesPoolParentObject;
    private GameObject _scorePoolParentObject;
    private GameObject _thunderParticlesPoolParentObject;

    private GameObject breakTileParticlesPrefab;
    private GameObject _scorePrefab;
    private GameObject _thunderParticlePrefab;

    private List<ParticleSystem> breakTileParticlesPoolObjects = new List<ParticleSystem>();
    private List<GameObject> _scorePoolObjects = new List<GameObject>();
    private List<GameObject> _thunderParticlesPoolObjects = new List<GameObject>();

    /// <summary>
    /// Far-off spot where pooled copies are instantiated so they stay out of view.
    /// </summary>
    private Vector3 _offScreenPosition = new Vector3(4000,4000,0);

    private void Awake()
    {
        Instance = this;

        breakTileParticlesPrefab = (GameObject)Resources.Load("Prefabs/Particles/BreakTileParticles");
        _scorePrefab = (GameObject)Resources.Load("Prefabs/DisplayScore");
        _thunderParticlePrefab = (GameObject)Resources.Load("Prefabs/Particles/ThunderEffectParticles");

        StartCoroutine(GeneratePoolObjects());
    }

    IEnumerator GeneratePoolObjects()
    {
        // Until this wait ends the lists are empty, so every Spawn call takes its fallback path
        // and creates a throwaway copy.
        yield return new WaitForSeconds(2f);

        // The three fillers run side by side; at one object per fixed update the score pool, at
        // 50, finishes last.
        StartCoroutine(GenerateBreakTileParticlePoolObjectsCo(40));
        StartCoroutine(GenerateScorePoolObjectsCo(50));
        StartCoroutine(GenerateThunderParticlesPoolObjectsCo(20));
    }

    IEnumerator GenerateBreakTileParticlePoolObjectsCo(int count)
    {
        // Unlike the other two pools, this container is created rather than looked up in the
        // scene.
        breakTileParticlesPoolParentObject = new GameObject("NGUIBreakTileParticlesContainer");

        for (int i = 0; i < count; i++)
        {
            ParticleSystem particleSystem = (Instantiate(breakTileParticlesPrefab, _offScreenPosition, breakTileParticlesPrefab.transform.rotation) as GameObject).GetComponent<ParticleSystem>();
            particleSystem.transform.parent = breakTileParticlesPoolParentObject.transform;
            particleSystem.gameObject.SetActive(false);

            breakTileParticlesPoolObjects.Add(particleSystem);

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator GenerateScorePoolObjectsCo(int count)
    {
        // Requires an active scene object with this name; GameObject.Find returns null otherwise
        // and the parenting below would throw.
        _scorePoolParentObject = GameObject.Find("ScoresPoolContainer");

        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(_scorePrefab, _offScreenPosition, _scorePrefab.transform.rotation) as GameObject;
            go.transform.parent = _scorePoolParentObject.transform;
            go.SetActive(false);

            _scorePoolObjects.Add(go);

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator GenerateThunderParticlesPoolObjectsCo(int count)
    {
        _thunderParticlesPoolParentObject = GameObject.Find("ThunderParticlesPoolContainer");

        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(_thunderParticlePrefab, _offScreenPosition, _thunderParticlePrefab.transform.rotation) as GameObject;
            go.transform.parent = _thunderParticlesPoolParentObject.transform;
            // Starts every copy with the regular thunder texture; SpawnThunderParticle picks the
            // texture again on each spawn.
            go.renderer.material.mainTexture = ManagerMono.Instance.ThunderTex;
            go.SetActive(false);

            _thunderParticlesPoolObjects.Add(go);

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Returns the reused or new thunder object placed at position. A pooled one goes inactive
    /// after delayBeforeRemoving; a fallback copy is instead destroyed after its particle start
    /// lifetime, without using that delay.
    /// </summary>
    public GameObject SpawnThunderParticle(Vector3 position, Quaternion rotation, float delayBeforeRemoving, bool isShootingThunder = false)
    {
        for (int i = 0; i < _thunderParticlesPoolObjects.Count; i++)
        {
            if (!_thunderParticlesPoolObjects[i].activeInHierarchy)
            {
                // Stopping before the move and playing after it makes emission start fresh at the
                // new position.
                _thunderParticlesPoolObjects[i].particleSystem.Stop();
                _thunderParticlesPoolObjects[i].SetActive(true);
                _thunderParticlesPoolObjects[i].transform.localPosition = position;
                _thunderParticlesPoolObjects[i].renderer.material.mainTexture = isShootingThunder ? ManagerMono.Instance.ThunderShootTex : ManagerMono.Instance.ThunderTex;
                _thunderParticlesPoolObjects[i].particleSystem.Play();

                // Reparents it under the thunder container at once and schedules its stop and
                // deactivation.
                SendThunderBackToPool(_thunderParticlesPoolObjects[i], _thunderParticlesPoolParentObject, delayBeforeRemoving);

                return _thunderParticlesPoolObjects[i];
            }
        }

        // Did not find a particle system
        GameObject go = Instantiate(_thunderParticlePrefab, _offScreenPosition, _thunderParticlePrefab.transform.rotation) as GameObject;
        // This copy is not added to _thunderParticlesPoolObjects; the Destroy below is its only
        // cleanup.
        go.particleSystem.Stop();
        go.SetActive(true);
        go.transform.localPosition = position;
        go.renderer.material.mainTexture = isShootingThunder ? ManagerMono.Instance.ThunderShootTex : ManagerMono.Instance.ThunderTex;
        go.particleSystem.Play();
        Destroy(go, go.particleSystem.startLifetime);

        return go;
    }

    /// <summary>
    /// Shows amount as text at position with the given UILabel depth and returns the label's
    /// object. A pooled label goes inactive after delayBeforeRemoving; a fallback copy is destroyed
    /// after a fixed two seconds.
    /// </summary>
    public GameObject SpawnScore(int amount, Vector3 position, int depth, float delayBeforeRemoving)
    {
        for (int i = 0; i < _scorePoolObjects.Count; i++)
        {
            if (!_scorePoolObjects[i].activeInHierarchy)
            {
                // Score
                UILabel label = _scorePoolObjects[i].GetComponent<UILabel>();
                label.depth = depth;
                label.text = amount.ToString();

                // Negative amounts get a black effect colour; zero and positive ones get (1, 0,
                // 0.5). For example -50 shows white on black, 50 white on magenta.
                if (amount < 0)
                {
                    label.color = Color.white;
                    label.effectColor = Color.black;
                }
                else
                {
                    label.color = Color.white;
                    label.effectColor = new Color(1f, 0, .5f);
                }
                // Parenting under the current level object puts position in that object's local
                // space; the send-back call afterwards moves the label under the score container
                // at once, and Unity keeps its world position through that change.
                _scorePoolObjects[i].transform.parent = ManagerMono.Instance.currentLevelObject.transform;

                _scorePoolObjects[i].transform.localScale = Vector3.one;

                // Position
                _scorePoolObjects[i].transform.localPosition = position;

                // Activate
                _scorePoolObjects[i].SetActive(true);

                // Display effect
                _scorePoolObjects[i].GetComponent<DisplayScoreMono>().StartEffect();

                // Send it back
                SendObjectBackToPool(_scorePoolObjects[i], _scorePoolParentObject, delayBeforeRemoving);

                return _scorePoolObjects[i];
            }
        }

        // Did not find a score object
        GameObject go = Instantiate(_scorePrefab, _offScreenPosition, _scorePrefab.transform.rotation) as GameObject;
        // Mirrors the pooled branch, but this copy stays under the level object because it is
        // never sent to a container.
        UILabel labelCache = go.GetComponent<UILabel>();
        labelCache.depth = depth;
        labelCache.text = amount.ToString();

        if (amount < 0)
        {
            labelCache.color = Color.white;
            labelCache.effectColor = Color.black;
        }
        else
        {
            labelCache.color = Color.white;
            labelCache.effectColor = new Color(1f, 0, .5f);
        }

        go.transform.parent = ManagerMono.Instance.currentLevelObject.transform;
        go.transform.localScale = Vector3.one;

        // Position
        go.transform.localPosition = position;

        // Display effect
        go.GetComponent<DisplayScoreMono>().StartEffect();

        Destroy(go, 2f);

        return go;
    }

    /// <summary>
    /// Shows a tile-break burst at a world position using the texture named by spriteName, loaded
    /// from the GameTiles resource folder unless overrideTexturePath marks spriteName as a full
    /// resource path. A pooled system goes inactive after its particle start lifetime.
    /// </summary>
    public ParticleSystem SpawnBreakTileParticles(string spriteName, Vector3 position, Vector2 velocity = default(Vector2), bool overrideTexturePath = false)
    {
        for (int i = 0; i < breakTileParticlesPoolObjects.Count; i++)
        {
            if (!breakTileParticlesPoolObjects[i].gameObject.activeInHierarchy)
            {
                // First set the sprite
                if(overrideTexturePath)
                {
                    breakTileParticlesPoolObjects[i].renderer.material.mainTexture = (Texture)Resources.Load(spriteName);

                }
                else
                {
                    breakTileParticlesPoolObjects[i].renderer.material.mainTexture = (Texture)Resources.Load("Sources/NewSources/GameTiles/" + spriteName);
                    
                }

                // Transform
                breakTileParticlesPoolObjects[i].transform.parent = ManagerMono.Instance.currentLevelObject.transform;
                breakTileParticlesPoolObjects[i].transform.localScale = Vector3.one;
                // Set in world space, unlike the score and thunder spawns, so callers pass a world
                // point.
                breakTileParticlesPoolObjects[i].transform.position = position;

                // Activate
                breakTileParticlesPoolObjects[i].gameObject.SetActive(true);

                // Start emitting particles
                breakTileParticlesPoolObjects[i].Play();

                // Send it back
                SendObjectBackToPool(breakTileParticlesPoolObjects[i].gameObject, breakTileParticlesPoolParentObject, breakTileParticlesPoolObjects[i].startLifetime);

                return breakTileParticlesPoolObjects[i];
            }
        }

        // Did not find a particle system
        ParticleSystem ps = (Instantiate(breakTileParticlesPrefab, _offScreenPosition, breakTileParticlesPrefab.transform.rotation) as GameObject).GetComponent<ParticleSystem>();
        // Same texture choice as the pooled branch; this copy has no parent and is destroyed after
        // one particle lifetime.
        ps.renderer.material.mainTexture = overrideTexturePath ? (Texture)Resources.Load(spriteName) : (Texture)Resources.Load("Sources/NewSources/GameTiles/" + spriteName);
        ps.transform.localScale = Vector3.one;
        ps.transform.position = position;
        ps.Play();
        Destroy(ps.gameObject, ps.startLifetime);

        return ps;
    }

    /// <summary>
    /// Shared send-back for scores and break-tile particles. Reparenting happens right away, so the
    /// object stays visible under its pool container; only deactivation waits for delay.
    /// </summary>
    void SendObjectBackToPool(GameObject go, GameObject poolContainer, float delay)
    {
        go.transform.parent = poolContainer.transform;
        // Assigning transform.parent keeps the world pose, which can change local scale, so it is
        // reset to one.
        go.transform.localScale = Vector3.one;

        ManagerMono.ExecuteDelayedFunction(delay, () =>
        {
            // The object or container may be destroyed before the callback runs; Unity's
            // overloaded null check then skips deactivation, as does a missing parent.
            if (go != null && go.transform.parent != null && poolContainer != null)
            {
                go.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Thunder variant of SendObjectBackToPool that also stops emission before deactivating.
    /// </summary>
    void SendThunderBackToPool(GameObject go, GameObject poolContainer, float delayBeforeRemoving)
    {
        go.transform.parent = poolContainer.transform;
        go.transform.localScale = Vector3.one;

        ManagerMono.ExecuteDelayedFunction(delayBeforeRemoving , () =>
        {
            if (go != null && go.transform.parent != null && poolContainer != null)
            {
                go.particleSystem.Stop();
                go.SetActive(false);
            }
        });
    }
}
