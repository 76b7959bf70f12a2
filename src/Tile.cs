/*
 * Models one piece on the board. It builds the piece's sprite object under the Level object and
 * holds its grid cell, colour configuration and one status effect at a time, animating these with
 * coroutines started on MonoBehaviours because Tile itself is not one. Static helpers read the
 * shared ManagerMono.Tiles grid to link the tile at a cell with matching orthogonal neighbours
 * (CheckPatterns), to test whether any move remains (CheckForMoves) and to grade a fuse
 * (CanFuseTiles). CanFuseTiles relies on the links CheckPatterns stored. CheckTileBelow moves this
 * tile down its column and spawns new tiles under generators, while Remove clears the grid cell at
 * once and destroys the model ten fixed updates later. The constructor does not set config, so it
 * must be assigned before any colour or rotation method runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tile
{
    public static int TileTypesCount = 10;

    /// <summary>
    /// Board size as columns (x) by rows (y); every grid lookup in this class checks x against
    /// MaxCount.x and y against MaxCount.y, and CheckTileBelow moves tiles toward larger y.
    /// </summary>
    public static GridPosition MaxCount = new GridPosition(5, 8);
    public static Vector2 TileOffset = new Vector2(7, 7);
    public static Vector2 TileStartPos = new Vector2(-233, -185);
    public static float TileDimensions = 70;

    public static float FallSpeed = 24f;

    public static int RotateAmount = 90;
    public static int RotateIncrement = 10;
    public static float RotateTime = 0.05f;

    public static float GlowSpeedUp = 0.025f;
    public static float GlowSpeedDown = 0.05f;

    public static string[,] TileLayoutArray;
	public static float FallDistance;

    /// <summary>
    /// The instantiated sprite object; CheckPatterns and CheckForMoves skip a cell whose tile
    /// reports a null model.
    /// </summary>
    protected GameObject model;
    protected string spriteBaseName;
    /// <summary>
    /// Main tile face at depth 30; its spriteName is built from the visible colour ids, such as
    /// "24" for two different halves or "2" once both halves match.
    /// </summary>
    protected UISprite sprite;
    /// <summary>
    /// Overlay at depth 32 for frost and black matter, disabled while no such effect is shown; it
    /// is also the template cloned for the shield overlay.
    /// </summary>
    protected UISprite spriteEffects;
    protected TileMono script;
    protected GridPosition position;
    /// <summary>
    /// Four colour slots plus rotation and type; a horizontal tile shows slots 0 and 2, a vertical
    /// one slots 1 and 3.
    /// </summary>
    protected TileConfig config;

    /// <summary>
    /// Holds one status at a time; each effect method assigns it outright, replacing whatever
    /// status was there before.
    /// </summary>
    private TileEffectStatus effectStatus;

    /// <summary>
    /// Remaining frost layers; also the number at the end of the "Frosted" overlay sprite name.
    /// </summary>
    private int currentFrostType;

    /// <summary>
    /// Turn counters advanced by CheckForAnyEffects and zeroed when the matching effect is applied.
    /// </summary>
    private int turnsGreyedOutFor;
    private int turnsShieldedFor;

    private bool isFalling;
    private bool isFallingAccordingToManager;

    public List<Tile> AutoRemovePartners = new List<Tile>();
    public int PointsMultiplier = 1;

    public bool IsDoingEffect;
    public bool ShouldFadeIn;
    public bool ShouldRemoveTileFromAuto;
    public bool AlreadyRemovedFromAutoFuse;

    /// <summary>
    /// Clone of the effects sprite used as the shield overlay; replaced on each new shield and
    /// destroyed when the shield is removed.
    /// </summary>
    private UISprite shieldObjectOnEnemy;

    /// <summary>
    /// Set by CheckTileBelow to the number of rows the tile drops, e.g. 3 for a fall from row 1 to
    /// row 4.
    /// </summary>
    public float InternalFallSpeed;
    public bool IsFalling { get { return isFalling; } set { isFalling = value; } }
    public bool IsFallingAccordingToManager { get { return isFallingAccordingToManager; } set { isFallingAccordingToManager = value; } }

    public Tile(Vector3 pos, Quaternion rot, float scale, GridPosition gridPos)
    {
        // Tile is a plain class, so the prefab is instantiated through MonoBehaviour's static
        // method, and every coroutine below runs on the manager or on this tile's TileMono.
        model = MonoBehaviour.Instantiate(ManagerMono.PrefabTile, pos, rot) as GameObject;
        sprite = model.GetComponent<UISprite>();
        // Depths order the layers: face 30, effects overlay 32, shield clone 33.
        sprite.depth = 30;
        sprite.atlas = ManagerMono.GameAtlas;

        spriteEffects = model.transform.FindChild("Effects").GetComponent<UISprite>();
        spriteEffects.depth = 32;
        spriteEffects.enabled = false;
        spriteEffects.atlas = ManagerMono.GameAtlas;

        // Parenting happens before pos is written as localPosition, so pos ends up measured in the
        // Level object's space rather than in world space.
        model.transform.parent = GameObject.FindGameObjectWithTag("Level").transform;
        model.transform.localPosition = pos;

        position = gridPos;

        // Local scale is forced to one after parenting; the remove and hit animations grow and
        // shrink from this baseline.
        model.transform.localScale = Vector3.one;

        script = model.GetComponent<TileMono>();
        // Gives the TileMono a back-reference; CheckPatterns and CanFuseTiles later use its
        // LinkedTo list and glow through script.
        script.SetTile(this);
    }

    public TileConfig GetConfig() { return config; }
    public GridPosition GetPosition() { return position; }
    public GameObject GetModel() { return model; }
    public UISprite GetSprite() { return sprite; }
    public string GetSpriteBaseName() { return spriteBaseName; }
    public UISprite GetSpriteEffects() { return spriteEffects; }
    public TileMono GetScript() { return script; }
    public TileEffectStatus GetEffectStatus() { return effectStatus; }

    public void SetEffectStatus(TileEffectStatus effectStatus) { this.effectStatus = effectStatus; }
    public void SetGridPosition(GridPosition pos) { position = pos; }

    /// <summary>
    /// The multiplier check makes this run once: the "Double" suffix is appended and the wiggle
    /// coroutine started only the first time, so a second call leaves a name like "24Double"
    /// unchanged.
    /// </summary>
    public void MakeWorthDoublePoints()
    {
        if (PointsMultiplier != 2)
        {
            sprite.spriteName = sprite.spriteName + "Double";
            ManagerMono.Instance.StartCoroutine(GlowForDoublePointsCo());
            PointsMultiplier = 2;
        }
    }

    /// <summary>
    /// Wiggles the face: two steps clockwise, four back and two forward of about 0.67 degrees each,
    /// so the net rotation is zero. Each step waits one fixed update.
    /// </summary>
    IEnumerator GlowForDoublePointsCo()
    {
        Vector3 rot = Vector3.forward / 1.5f;
        while (sprite != null)
        {

            for (int i = 0; i < 2; i++)
            {
                if (sprite != null)
                {
                    sprite.transform.Rotate(rot);
                    yield return new WaitForFixedUpdate();
                }
            }

            for (int i = 0; i < 4; i++)
            {
                if (sprite != null)
                {
                    sprite.transform.Rotate(-rot);
                    yield return new WaitForFixedUpdate();
                }
            }

            for (int i = 0; i < 2; i++)
            {
                if (sprite != null)
                {
                    sprite.transform.Rotate(rot);
                    yield return new WaitForFixedUpdate();
                }
            }
            // One-second pause between wiggles; the loop ends once the sprite is destroyed, which
            // Unity reports as equal to null.
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Meant to run once per turn. Applying the effect zeroes the counter, so the third call
    /// afterwards clears it: the counts go 1, 2, 3 and at 3 the tile is restored. Frost and black
    /// matter are not timed here.
    /// </summary>
    public void CheckForAnyEffects()
    {
        switch (effectStatus)
        {
            case TileEffectStatus.GreyedOut:
                turnsGreyedOutFor++;
                if (turnsGreyedOutFor >= 3)
                {
                    GreyOutFromVintage(false);
                }
                break;
            case TileEffectStatus.Shielded:
                turnsShieldedFor++;
                if (turnsShieldedFor >= 3)
                {
                    ShieldTheEnemy(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Recolours the visible half on the pointer's side of the tile centre, rebuilds the two-colour
    /// sprite name and returns true when both visible halves end up the same colour. mousePos must
    /// be in the same space as the model's localPosition, because the side is chosen by comparing
    /// against it.
    /// </summary>
    public bool ChangeColorOfTileHalf(Vector3 mousePos, int powerupNumber)
    {
        // Up and Down split left and right over slots 3 and 1, while Right and Left split below
        // and above over slots 2 and 0. Down and Left build the name in the reverse slot order
        // from Up and Right.
        switch (config.rotation)
        {
            case TileRotations.Up:
                if (mousePos.x < model.transform.localPosition.x)
                {
                    config.colors[3].id = powerupNumber;
                }
                else
                {
                    config.colors[1].id = powerupNumber;
                }

                sprite.spriteName = config.colors[1].id + "" + config.colors[3].id;

                break;
            case TileRotations.Right:
                if (mousePos.y < model.transform.localPosition.y)
                {
                    config.colors[2].id = powerupNumber;
                }
                else
                {
                    config.colors[0].id = powerupNumber;
                }

                sprite.spriteName = config.colors[2].id + "" + config.colors[0].id;

                break;
            case TileRotations.Down:
                if (mousePos.x < model.transform.localPosition.x)
                {
                    config.colors[3].id = powerupNumber;
                }
                else
                {
                    config.colors[1].id = powerupNumber;
                }

                sprite.spriteName = config.colors[3].id + "" + config.colors[1].id;

                break;
            case TileRotations.Left:
                if (mousePos.y < model.transform.localPosition.y)
                {
                    config.colors[2].id = powerupNumber;
                }
                else
                {
                    config.colors[0].id = powerupNumber;
                }

                sprite.spriteName = config.colors[0].id + "" + config.colors[2].id;

                break;
        }

        // Odd rotations are horizontal, with visible slots 0 and 2. Example: an Up tile with slot
        // 1 = 2 and slot 3 = 4, clicked left of centre with powerupNumber 2, gets slot 3 = 2, so
        // the name becomes "2" and true is returned.
        if ((int)config.rotation % 2 != 0)
        {
            if (config.colors[0].id == config.colors[2].id)
            {
                sprite.spriteName = config.colors[0].id.ToString();
                return true;
            }
        }
        else
        {
            if (config.colors[1].id == config.colors[3].id)
            {
                sprite.spriteName = config.colors[1].id.ToString();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// If colorId already matches a visible half, the other half takes it too and the tile becomes
    /// one colour (true). Otherwise one visible half, chosen 50/50 by Random.value, is overwritten
    /// and the two-colour name is rebuilt (false). Example: a horizontal tile with slot 0 = 3 and
    /// slot 2 = 1, given colorId 1, gets slot 0 = 1 and sprite "1".
    /// </summary>
    public bool ChangeColorOfTileHalfWildOne(int colorId)
    {
        bool shouldMakeMove = false;
        switch ((int)config.rotation % 2)
        {
            case 1:
                if (colorId == config.colors[0].id || colorId == config.colors[2].id)
                {
                    if (colorId == config.colors[0].id)
                    {
                        config.colors[2].id = colorId;
                    }
                    else
                    {
                        config.colors[0].id = colorId;
                    }
                    sprite.spriteName = config.colors[0].id.ToString();
                    shouldMakeMove = true;
                }
                else
                {
                    if (Random.value < .5f)
                    {
                        config.colors[0].id = colorId;
                    }
                    else
                    {
                        config.colors[2].id = colorId;
                    }

                    // Same name order as ChangeColorOfTileHalf: Right lists slot 2 first, Left
                    // slot 0 first.
                    if (config.rotation == TileRotations.Right)
                    {
                        sprite.spriteName = config.colors[2].id + "" + config.colors[0].id;
                    }
                    else
                    {
                        sprite.spriteName = config.colors[0].id + "" + config.colors[2].id;
                    }
                }
                break;
            case 0:
                if (colorId == config.colors[1].id || colorId == config.colors[3].id)
                {
                    if (colorId == config.colors[1].id)
                    {
                        config.colors[3].id = colorId;
                    }
                    else
                    {
                        config.colors[1].id = colorId;
                    }

                    sprite.spriteName = config.colors[1].id.ToString();
                    shouldMakeMove = true;
                }
                else
                {
                    if (Random.value < .5f)
                    {
                        config.colors[1].id = colorId;
                    }
                    else
                    {
                        config.colors[3].id = colorId;
                    }

                    // Down lists slot 3 first and Up slot 1 first, matching ChangeColorOfTileHalf.
                    if (config.rotation == TileRotations.Down)
                    {
                        sprite.spriteName = config.colors[3].id + "" + config.colors[1].id;
                    }
                    else
                    {
                        sprite.spriteName = config.colors[1].id + "" + config.colors[3].id;
                    }
                }
                break;
        }
        return shouldMakeMove;
    }

    /// <summary>
    /// Both branches zero the counter. true applies a dark 0.2 grey tint and GreyedOut; false
    /// restores white and Normal, whatever status the tile had.
    /// </summary>
    public void GreyOutFromVintage(bool state)
    {
        if (state)
        {
            sprite.color = new Color(0.2f, 0.2f, 0.2f);
            turnsGreyedOutFor = 0;
            effectStatus = TileEffectStatus.GreyedOut;
        }
        else
        {
            sprite.color = Color.white;
            turnsGreyedOutFor = 0;
            effectStatus = TileEffectStatus.Normal;
        }
    }

    /// <summary>
    /// frostType is the number of frost layers and picks the overlay, e.g. 2 shows "Frosted2"; it
    /// replaces any current status.
    /// </summary>
    public void FrostTheTile(int frostType)
    {
        currentFrostType = frostType;
        spriteEffects.spriteName = "Frosted" + frostType;
        effectStatus = TileEffectStatus.Frosted;
        spriteEffects.enabled = true;
    }

    /// <summary>
    /// Does nothing unless the tile is frosted, so it can be called on every tile taking part in a
    /// fuse.
    /// </summary>
    public void UnfrostTheTile(bool isSameColorFuse)
    {
        if (GetEffectStatus() == TileEffectStatus.Frosted)
        {
            RemoveFrostLayer(isSameColorFuse);
        }
    }

    /// <summary>
    /// A fuse of matching colours strips two layers and any other fuse one layer. Each hit scores
    /// ScoreForBreakingLayerOfFrost; reaching zero or below also scores ScoreForKillingFrostTile,
    /// adds to the achievement total and hides the overlay. Example: 3 layers and a same-colour
    /// fuse leave 1 ("Frosted1"), then a mixed fuse takes it to 0 and clears it. From 1 layer, a
    /// same-colour fuse gives -1, which also clears it.
    /// </summary>
    private void RemoveFrostLayer(bool sameColorFuse)
    {
        ManagerMono.Instance.StartCoroutine(GotHitCo());
        // Particles take the overlay's sprite name before the layer count changes, so they show
        // the layer being broken.
        PoolManagerMono.Instance.SpawnBreakTileParticles(spriteEffects.spriteName, ManagerMono.TileWorldPositions[position.x, position.y], Vector2.zero, false);

        if (sameColorFuse)
        {
            currentFrostType -= 2;
            AudioManagerMono.Instance.PlayAudioFromPath("Sounds/RemoveOneFrost", 1f);
        }
        else
        {
            currentFrostType--;
            AudioManagerMono.Instance.PlayAudioFromPath("Sounds/RemoveHalfAFrost", 1f);
        }

        Player.AddPoints(ManagerMono.ScoreForBreakingLayerOfFrost, true, ManagerMono.TileWorldPositions[position.x, position.y]);

        if (currentFrostType < 1)
        {
            effectStatus = TileEffectStatus.Normal;
            spriteEffects.enabled = false;
            AchievementManager.AddToColdHeartedAchievementTotal(1);
            Player.AddPoints(ManagerMono.ScoreForKillingFrostTile, true, ManagerMono.TileWorldPositions[position.x, position.y]);
        }
        else
        {
            spriteEffects.spriteName = "Frosted" + currentFrostType;
        }
    }

    /// <summary>
    /// true zeroes the shield counter, tints the face to 0.8 grey and animates a shield in; false
    /// restores full white and Normal and animates the shield out.
    /// </summary>
    public void ShieldTheEnemy(bool state)
    {
        if (state)
        {
            turnsShieldedFor = 0;
            sprite.color = new Color(0.8f, 0.8f, 0.8f);
            effectStatus = TileEffectStatus.Shielded;

            ManagerMono.Instance.StartCoroutine(ApplyShieldToEnemy());
        }
        else
        {
            sprite.color = new Color(1, 1, 1);
            effectStatus = TileEffectStatus.Normal;

            ManagerMono.Instance.StartCoroutine(RemoveShieldFromEnemy());
        }
    }

    /// <summary>
    /// Any earlier shield object is destroyed first, so each tile carries one overlay. Over 12
    /// fixed updates, alpha climbs from 0.1 to 1.0, the overlay spins a full 360 degrees (12 × 30)
    /// and its scale grows from 0 to 1.44. The rotation is then reset, and two steps of 0.22 settle
    /// the scale at 1.0 before the camera shakes.
    /// </summary>
    IEnumerator ApplyShieldToEnemy()
    {
        if (shieldObjectOnEnemy != null)
        {
            GameObject.Destroy(shieldObjectOnEnemy.gameObject);
        }

        // Cloned from the effects sprite, so it copies that sprite's settings and is placed under
        // the same parent.
        shieldObjectOnEnemy = (GameObject.Instantiate(spriteEffects.gameObject, spriteEffects.gameObject.transform.position, Quaternion.identity) as GameObject).GetComponent<UISprite>();
        shieldObjectOnEnemy.enabled = true;
        shieldObjectOnEnemy.transform.parent = spriteEffects.transform.parent.transform;
        shieldObjectOnEnemy.transform.localScale = new Vector3(0, 0, 1);
        shieldObjectOnEnemy.alpha = 0.1f;
        shieldObjectOnEnemy.depth = 33;
        shieldObjectOnEnemy.spriteName = "Shield";
        for (int i = 0; i < 12; i++)
        {
            shieldObjectOnEnemy.alpha += 0.075f;
            shieldObjectOnEnemy.transform.eulerAngles += new Vector3(0, 0, 30);
            shieldObjectOnEnemy.transform.localScale += new Vector3(0.12f, 0.12f, 0);
            yield return new WaitForFixedUpdate();
        }
        shieldObjectOnEnemy.transform.eulerAngles = new Vector3(0, 0, 0);
        yield return new WaitForFixedUpdate();
        for (int i = 0; i < 2; i++)
        {
            shieldObjectOnEnemy.transform.localScale -= new Vector3(0.22f, 0.22f, 0);
            yield return new WaitForFixedUpdate();
        }

        ManagerMono.Instance.ShakeCamera();
    }

    /// <summary>
    /// Four fixed updates take alpha from 1.0 to 0 and scale from 1.0 to 0.2 before the object is
    /// destroyed; the shield field must hold an object applied earlier.
    /// </summary>
    IEnumerator RemoveShieldFromEnemy()
    {
        for (int i = 0; i < 4; i++)
        {
            shieldObjectOnEnemy.alpha -= 0.25f;
            shieldObjectOnEnemy.transform.localScale -= new Vector3(0.2f, 0.2f, 0);
            yield return new WaitForFixedUpdate();
        }
        GameObject.Destroy(shieldObjectOnEnemy.gameObject);
    }

    /// <summary>
    /// Hit pulse: five steps of +0.05, then ten of -0.025, grow the sprite by 0.25 and return it to
    /// its starting scale; steps stop once the sprite is destroyed.
    /// </summary>
    IEnumerator GotHitCo()
    {
        AudioManagerMono.Instance.PlayBlackHoleSpawn();
        for (int i = 0; i < 5; i++)
        {
            if (sprite != null)
            {
                sprite.transform.localScale += new Vector3(.05f, .05f, 0);
                yield return new WaitForFixedUpdate();
            }
        }

        for (int i = 0; i < 10; i++)
        {
            if (sprite != null)
            {
                sprite.transform.localScale -= new Vector3(.025f, .025f, 0);
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// true shows the black matter overlay and sets BlackMatter. false bursts particles named after
    /// the overlay, plays a sound, awards ScoreForBreakingBlackMatter and returns the tile to
    /// Normal without checking its current status.
    /// </summary>
    public void BlackMatterTheTile(bool state, TileEffectStatus tileEffectStatus = TileEffectStatus.BlackMatter)
    {
        if (state)
        {
            spriteEffects.spriteName = "BlackMatter";
            effectStatus = TileEffectStatus.BlackMatter;
            spriteEffects.enabled = true;
        }
        else
        {
            PoolManagerMono.Instance.SpawnBreakTileParticles(spriteEffects.spriteName, ManagerMono.TileWorldPositions[position.x, position.y], Vector2.zero, false);
            AudioManagerMono.Instance.PlayAudioFromPath("Sounds/RemoveBlackMatter", 1f);
            Player.AddPoints(ManagerMono.ScoreForBreakingBlackMatter, true, ManagerMono.TileWorldPositions[position.x, position.y]);

            effectStatus = TileEffectStatus.Normal;
            spriteEffects.enabled = false;
        }
    }

    /// <summary>
    /// With integer bounds Random.Range excludes the maximum, so rotationAmount is 0 to 3 quarter
    /// turns and 0 keeps Up. The colours shift clockwise once per quarter turn so the slots follow
    /// the picture, and a negative z angle turns clockwise in Unity. The angle is set absolutely
    /// while the colours shift from their current order, so the two agree when the tile starts at
    /// Up.
    /// </summary>
    public void RandomlyRotate()
    {
        float rotationChange = 0;
        TileRotations newRotation = TileRotations.Up;
        int rotationAmount = Random.Range(0, 4);

        switch (rotationAmount)
        {
            case 1:
                rotationChange = 90;
                newRotation = TileRotations.Right;
                break;
            case 2:
                rotationChange = 180;
                newRotation = TileRotations.Down;
                break;
            case 3:
                rotationChange = 270;
                newRotation = TileRotations.Left;
                break;
            default:
                break;
        }

        for (int i = 0; i < rotationAmount; i++)
        {
            config.RotateColorArray(true);
        }

        model.transform.eulerAngles = new Vector3(0, 0, -rotationChange);
        config.rotation = newRotation;
    }

	/// <summary>
	/// One clockwise colour shift plus a -90 degree angle turns an Up tile to Right; as in
	/// RandomlyRotate, the angle is set absolutely.
	/// </summary>
	public void MakeHorizontalOrientation()
	{
		config.RotateColorArray(true);
		model.transform.eulerAngles = new Vector3(0, 0, -90);
		config.rotation = TileRotations.Right;
	}

    /// <summary>
    /// Ignored while TileMono reports a rotation in progress, so repeated input cannot stack
    /// rotations.
    /// </summary>
    public void RotateTile(bool clockwise)
    {
        if (!script.IsRotating)
        {
            script.StartCoroutine(script.RotateTile(clockwise));
        }
    }

    /// <summary>
    /// Rebuilds the TileMono LinkedTo list of the tile at gridPos with the orthogonal neighbours it
    /// can fuse with. It glows on any link and resets the glow when none is found. Only Normal and
    /// SuperTile tiles take part, out-of-range or empty cells return false, and effect status is
    /// not checked. Only the centre tile's list and glow change; a neighbour's are rebuilt only
    /// when this runs for that neighbour's own cell.
    /// </summary>
    public static bool CheckPatterns(GridPosition gridPos)
    {
        bool foundPair = false;

        if (gridPos.x < 0 || gridPos.x >= MaxCount.x || gridPos.y < 0 || gridPos.y >= MaxCount.y)
            return foundPair;

        if (ManagerMono.Tiles[gridPos.x, gridPos.y] == null ||
            (ManagerMono.Tiles[gridPos.x, gridPos.y].config.type != TileTypes.Normal && ManagerMono.Tiles[gridPos.x, gridPos.y].config.type != TileTypes.SuperTile) ||
            ManagerMono.Tiles[gridPos.x, gridPos.y].GetModel() == null)
        {
            return foundPair;
        }

        ManagerMono.Tiles[gridPos.x, gridPos.y].script.LinkedTo.Clear();

        // The 3×3 scan, minus corners and centre, visits the four orthogonal neighbours in the
        // order x-1, y-1, y+1, x+1.
        for (int x = gridPos.x - 1; x <= gridPos.x + 1; x++)
        {
            for (int y = gridPos.y - 1; y <= gridPos.y + 1; y++)
            {
                if (x == gridPos.x - 1 && y == gridPos.y - 1 ||
                    x == gridPos.x + 1 && y == gridPos.y - 1 ||
                    x == gridPos.x - 1 && y == gridPos.y + 1 ||
                    x == gridPos.x + 1 && y == gridPos.y + 1)
                {
                    continue;
                }

                if (x == gridPos.x && y == gridPos.y)
                {
                    continue;
                }

                if (x < 0 || x >= MaxCount.x || y < 0 || y >= MaxCount.y)
                {
                    continue;
                }

                if (ManagerMono.Tiles[x, y] == null || (ManagerMono.Tiles[x, y].config.type != TileTypes.Normal && ManagerMono.Tiles[x, y].config.type != TileTypes.SuperTile))
                {
                    continue;
                }

                // Tiles of different orientation never link unless one of the two is a super tile.
                if (!ManagerMono.Tiles[x, y].HasSameOrientationAs(ManagerMono.Tiles[gridPos.x, gridPos.y]) && !ManagerMono.Tiles[x, y].IsSuperTile() && !ManagerMono.Tiles[gridPos.x, gridPos.y].IsSuperTile())
                {
                    continue;
                }

                // A super tile on either side links regardless of colours.
                if (ManagerMono.Tiles[x, y].IsSuperTile() || ManagerMono.Tiles[gridPos.x, gridPos.y].IsSuperTile())
                {
                    ManagerMono.Tiles[gridPos.x, gridPos.y].script.Glow();
                    ManagerMono.Tiles[gridPos.x, gridPos.y].script.LinkedTo.Add(ManagerMono.Tiles[x, y]);
                    foundPair = true;
                    continue;
                }

                // Horizontal centre: a neighbour in another column links when slot 0 matches slot
                // 0 or slot 2 matches slot 2. A neighbour at lower y needs this slot 0 to equal
                // its slot 2, and one at higher y needs this slot 2 to equal its slot 0. Example:
                // a tile at (1,3) with slot 0 = 2 links to a horizontal tile at (1,2) whose slot 2
                // is 2.
                if (ManagerMono.Tiles[gridPos.x, gridPos.y].IsHorizontal())
                {
                    if (x < gridPos.x || x > gridPos.x)
                    {
                        if (ManagerMono.Tiles[gridPos.x, gridPos.y].config.colors[0].id == ManagerMono.Tiles[x, y].config.colors[0].id ||
                            ManagerMono.Tiles[gridPos.x, gridPos.y].config.colors[2].id == ManagerMono.Tiles[x, y].config.colors[2].id)
                        {
                            ManagerMono.Tiles[gridPos.x, gridPos.y].script.Glow();
                            ManagerMono.Tiles[gridPos.x, gridPos.y].script.LinkedTo.Add(ManagerMono.Tiles[x, y]);
                            foundPair = true;
                        }
                    }
                    else
                    {
                        if (y < gridPos.y)
                        {
                            if (ManagerMono.Tiles[gridPos.x, gridPos.y].config.colors[0].id == ManagerMono.Tiles[x, y].config.colors[2].id)
                            {
                                ManagerMono.Tiles[gridPos.x, gridPos.y].script.Glow();
                                ManagerMono.Tiles[gridPos.x, gridPos.y].script.LinkedTo.Add(ManagerMono.Tiles[x, y]);
                                foundPair = true;
                            }
                        }
                        else
                        {
                            if (y > gridPos.y)
                            {
                                if (ManagerMono.Tiles[gridPos.x, gridPos.y].config.colors[2].id == ManagerMono.Tiles[x, y].config.colors[0].id)
                                {
                                    ManagerMono.Tiles[gridPos.x, gridPos.y].script.Glow();
                                    ManagerMono.Tiles[gridPos.x, gridPos.y].script.LinkedTo.Add(ManagerMono.Tiles[x, y]);
                                    foundPair = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Vertical centre: a neighbour in another row links when slot 3 or slot 1
                    // matches the same slot. A neighbour at lower x needs this slot 3 to equal its
                    // slot 1, and one at higher x needs this slot 1 to equal its slot 3.
                    if (y < gridPos.y || y > gridPos.y)
                    {
                        if (ManagerMono.Tiles[gridPos.x, gridPos.y].config.colors[3].id == ManagerMono.Tiles[x, y].config.colors[3].id ||
                            ManagerMono.Tiles[gridPos.x, gridPos.y].config.colors[1].id == ManagerMono.Tiles[x, y].config.colors[1].id)
                        {
                            ManagerMono.Tiles[gridPos.x, gridPos.y].script.Glow();
                            ManagerMono.Tiles[gridPos.x, gridPos.y].script.LinkedTo.Add(ManagerMono.Tiles[x, y]);
                            foundPair = true;
                        }
                    }
                    else
                    {
                        if (x < gridPos.x)
                        {
                            if (ManagerMono.Tiles[gridPos.x, gridPos.y].config.colors[3].id == ManagerMono.Tiles[x, y].config.colors[1].id)
                            {
                                ManagerMono.Tiles[gridPos.x, gridPos.y].script.Glow();
                                ManagerMono.Tiles[gridPos.x, gridPos.y].script.LinkedTo.Add(ManagerMono.Tiles[x, y]);
                                foundPair = true;
                            }
                        }
                        else
                        {
                            if (x > gridPos.x)
                            {
                                if (ManagerMono.Tiles[gridPos.x, gridPos.y].config.colors[1].id == ManagerMono.Tiles[x, y].config.colors[3].id)
                                {
                                    ManagerMono.Tiles[gridPos.x, gridPos.y].script.Glow();
                                    ManagerMono.Tiles[gridPos.x, gridPos.y].script.LinkedTo.Add(ManagerMono.Tiles[x, y]);
                                    foundPair = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        if (!foundPair)
        {
            ManagerMono.Tiles[gridPos.x, gridPos.y].script.ResetGlow();
        }

        return foundPair;
    }

    /// <summary>
    /// A looser test than CheckPatterns: the tile and a neighbour must both be Normal type with
    /// Normal status, and any colour id shared between their slots counts, whatever the orientation
    /// or side. Scanning continues after a hit, and the result only says whether any neighbour
    /// qualified.
    /// </summary>
    public static bool CheckForMoves(GridPosition gridPos)
    {
        bool moveFound = false;

        if (gridPos.x < 0 || gridPos.x >= MaxCount.x || gridPos.y < 0 || gridPos.y >= MaxCount.y)
            return false;

        // Tiles of any type other than Normal, or with any status other than Normal, count for no
        // move at this cell.
        if (ManagerMono.Tiles[gridPos.x, gridPos.y] == null || 
            ManagerMono.Tiles[gridPos.x, gridPos.y].config.type != TileTypes.Normal || 
            ManagerMono.Tiles[gridPos.x, gridPos.y].effectStatus != TileEffectStatus.Normal)
        {
            return false;
        }

        if (ManagerMono.Tiles[gridPos.x, gridPos.y].GetModel() == null)
        {
            return false;
        }

        for (int x = gridPos.x - 1; x <= gridPos.x + 1; x++)
        {
            for (int y = gridPos.y - 1; y <= gridPos.y + 1; y++)
            {
                if (x == gridPos.x - 1 && y == gridPos.y - 1 ||
                    x == gridPos.x + 1 && y == gridPos.y - 1 ||
                    x == gridPos.x - 1 && y == gridPos.y + 1 ||
                    x == gridPos.x + 1 && y == gridPos.y + 1)
                {
                    continue;
                }

                if (x == gridPos.x && y == gridPos.y)
                {
                    continue;
                }

                if (x < 0 || x >= MaxCount.x || y < 0 || y >= MaxCount.y)
                {
                    continue;
                }

                if (ManagerMono.Tiles[x, y] == null || 
                    ManagerMono.Tiles[x, y].config.type != TileTypes.Normal || 
                    ManagerMono.Tiles[x, y].effectStatus != TileEffectStatus.Normal)
                {
                    continue;
                }

                if (ManagerMono.Tiles[x, y].IsSuperTile() || ManagerMono.Tiles[gridPos.x, gridPos.y].IsSuperTile())
                {
                    moveFound = true;
                }
                else
                {
                    // Counts every colour id across both tiles' four slots; any id seen twice
                    // counts as a move. Ids must lie in 0..4 or the index overflows; -1 marks an
                    // empty slot and is skipped. For example slots (2,-1,3,-1) and (-1,3,-1,0)
                    // give colorCounts[3] = 2, so a move is found.
                    int[] colorCounts = new int[5];
                    TileColor[] colorArray = ManagerMono.Tiles[x, y].GetConfig().colors;
                    for (int i = 0; i < colorArray.Length; i++)
                    {
                        if (colorArray[i].id != -1)
                        {
                            colorCounts[colorArray[i].id]++;
                        }                 
                    }

                    colorArray = ManagerMono.Tiles[gridPos.x, gridPos.y].GetConfig().colors;
                    for (int i = 0; i < colorArray.Length; i++)
                    {
                        if (colorArray[i].id != -1)
                        {
                            colorCounts[colorArray[i].id]++;
                        }                 
                    }

                    for (int i = 0; i < colorCounts.Length; i++)
                    {
                        if (colorCounts[i] > 1)
                        {
                            moveFound = true;
                        }
                    }
                }
            }
        }
        return moveFound;
    }

    public bool IsNotUnderEffect()
    {
        return effectStatus == TileEffectStatus.Normal;
    }

    public bool IsNormalTile()
    {
        return config.type == TileTypes.Normal;
    }

    public bool IsSuperTile()
    {
        return config.type == TileTypes.SuperTile;
    }

    /// <summary>
    /// Exactly these five types count as enemies.
    /// </summary>
    public bool IsEnemy()
    {
        return (config.type == TileTypes.BlackDeath ||
                config.type == TileTypes.BlackHole ||
                config.type == TileTypes.Leech ||
                config.type == TileTypes.Vintage ||
                config.type == TileTypes.WildOne);
    }

    /// <summary>
    /// Odd rotation values count as horizontal; the colour and pattern methods rely on this to
    /// choose slots 0 and 2.
    /// </summary>
    public bool IsHorizontal()
    {
        return (int)config.rotation % 2 == 1;
    }

    public bool HasSameOrientationAs(Tile tile)
    {
        return this.IsHorizontal() == tile.IsHorizontal();
    }

    /// <summary>
    /// Compares the two visible colours regardless of order or orientation, so (2,4) matches (4,2).
    /// </summary>
    public bool HasSameColorsAs(Tile tile)
    {
        bool sameColors = false;

        int[] colors1 = GetColorsAsIntArray();
        int[] colors2 = tile.GetColorsAsIntArray();
        if ((colors1[0] == colors2[0] && colors1[1] == colors2[1]) || 
                (colors1[0] == colors2[1] && colors1[1] == colors2[0]))
        {
            sameColors = true;
        }

        return sameColors;
    }

    /// <summary>
    /// Returns the visible pair: slots 0 and 2 when horizontal, slots 1 and 3 otherwise, in that
    /// order.
    /// </summary>
    public int[] GetColorsAsIntArray()
    {
        int[] colors;
        if (this.IsHorizontal())
        {
            colors = new int[] { config.colors[0].id, config.colors[2].id };
        }
        else
        {
            colors = new int[] { config.colors[1].id, config.colors[3].id };
        }
        return colors;
    }

    /// <summary>
    /// Compares grid cells only, so any tile now in the same cell counts as equal.
    /// </summary>
    public static bool PositionsAreEqual(Tile tile1, Tile tile2)
    {
        return (tile1.GetPosition().x == tile2.GetPosition().x && tile1.GetPosition().y == tile2.GetPosition().y);
    }

    /// <summary>
    /// Returns 2 when exactly one tile is a super tile. Otherwise it returns 2 when tile2 is linked
    /// with the same colour pair, 1 when linked with different colours and 0 when not linked. Links
    /// are read from tile1's LinkedTo, so CheckPatterns must have run for tile1's cell, and two
    /// super tiles also go through that lookup. Example: tile1 (2,4) linked to tile2 (4,2) gives 2;
    /// linked to (2,3) gives 1.
    /// </summary>
    public static int CanFuseTiles(Tile tile1, Tile tile2)
    {
        int canFuse = 0;

        if ((tile1.IsSuperTile() && !tile2.IsSuperTile()) || (tile2.IsSuperTile() && !tile1.IsSuperTile()))
        {
            canFuse = 2;
        }
        else
        {

            foreach (Tile t in tile1.script.LinkedTo)
            {
                if (Tile.PositionsAreEqual(t, tile2))
                {
                    if (tile1.HasSameColorsAs(tile2))
                    {
                        canFuse = 2;
                    }
                    else
                    {
                        canFuse = 1;
                    }
                    break;
                }
            }
        }

        return canFuse;
    }

    /// <summary>
    /// Returns the cells at y-1, y+1, x+1 and x-1 in that order without bounds checks, so entries
    /// can lie outside the grid.
    /// </summary>
    public static List<GridPosition> GetSurroundingTilePositions(GridPosition gridPos)
    {
        List<GridPosition> possibleTilePositions = new List<GridPosition>();

        possibleTilePositions.Add(new GridPosition(gridPos.x, gridPos.y - 1));
        possibleTilePositions.Add(new GridPosition(gridPos.x, gridPos.y + 1));
        possibleTilePositions.Add(new GridPosition(gridPos.x + 1, gridPos.y));
        possibleTilePositions.Add(new GridPosition(gridPos.x - 1, gridPos.y));

        return possibleTilePositions;
    }

    /// <summary>
    /// Acts only when the cell below is empty. fallAmount starts one row down and advances while
    /// the next row is empty, stopping at the last row. tilesWaiting counts the extra rows, so
    /// tilesWaiting + 1 cells are involved.
    /// </summary>
    public void CheckTileBelow()
    {
        if (position.y + 1 < MaxCount.y && ManagerMono.Tiles[position.x, position.y + 1] == null)
        {
            int fallAmount = position.y + 1;
            int tilesWaiting = 0;

            GridPosition saveTilePosition = new GridPosition(position.x, position.y);

            // A generator stays put and fills the gap. Example with MaxCount.y 8: a generator at
            // row 0 with rows 1-3 empty and row 4 filled ends with fallAmount 3 and tilesWaiting
            // 2. New tiles fill rows 3, 2 and 1 with InternalFallSpeed 3, 2 and 1, all spawned at
            // the generator's world position.
            if (ManagerMono.Tiles[position.x, position.y].config.type == TileTypes.Generator)
            {
                while (fallAmount < Tile.MaxCount.y - 1 && ManagerMono.Tiles[position.x, fallAmount + 1] == null)
                {
                    tilesWaiting++;
                    fallAmount++;
                }

                for (int i = 0; i <= tilesWaiting; i++)
                {
                    ManagerMono.Tiles[position.x, fallAmount - i] = new NormalTile(ManagerMono.TileWorldPositions[saveTilePosition.x, saveTilePosition.y], Quaternion.identity, 1f, new GridPosition(position.x, fallAmount - i), true);
                    ManagerMono.Tiles[position.x, fallAmount - i].InternalFallSpeed = Mathf.Abs(position.y - (fallAmount - i));
                    ManagerMono.Tiles[saveTilePosition.x, fallAmount - i].GetModel().name = "NewTile";
                    ManagerMono.WaitForFalling();
                    ManagerMono.Tiles[saveTilePosition.x, fallAmount - i].IsFalling = true;
                }
            }
            else
            {
                // A normal tile marks itself falling and drops its glow, since links from its old
                // cell no longer hold.
                ManagerMono.WaitForFalling();
                IsFalling = true;
                script.ResetGlow();

                bool shouldMakeNewTile = false;
                // A generator directly above means the cells this tile vacates are refilled from
                // that generator.
                if(saveTilePosition.y - 1 >= 0 && 
                    ManagerMono.Tiles[position.x, saveTilePosition.y - 1] != null && 
                    ManagerMono.Tiles[position.x, saveTilePosition.y - 1].config.type == TileTypes.Generator)
                {
                    shouldMakeNewTile = true;
                }

                while (fallAmount < Tile.MaxCount.y - 1 && ManagerMono.Tiles[position.x, fallAmount + 1] == null)
                {
                    tilesWaiting++;
                    fallAmount++;
                }

                // Example: a tile at row 2 under a generator at row 1, with rows 3 and 4 empty and
                // row 5 filled, gives fallAmount 4, tilesWaiting 1 and speed 2. The tile moves to
                // row 4, and new tiles fill rows 3 and 2 with speeds 2 and 1.
                ManagerMono.Tiles[position.x, position.y].InternalFallSpeed = Mathf.Abs(position.y - fallAmount);

                // The reference is copied to its new cell before the old cell is cleared, and
                // position changes last because the lines above index by the old row.
                ManagerMono.Tiles[position.x, fallAmount] = ManagerMono.Tiles[position.x, position.y];
                ManagerMono.Tiles[position.x, saveTilePosition.y] = null;
                position = new GridPosition(position.x, fallAmount);

                if (shouldMakeNewTile)
                {
                    // The new tiles fill the cells above the fallen tile, starting at fallAmount -
                    // 1, and are spawned at the generator's position; as under a generator, each
                    // falls as fast as the cells it drops.
                    for (int i = 0; i <= tilesWaiting; i++)
                    {
                        ManagerMono.Tiles[position.x, fallAmount - 1 - i] = new NormalTile(ManagerMono.TileWorldPositions[saveTilePosition.x, saveTilePosition.y - 1], Quaternion.identity, 1f, new GridPosition(position.x, fallAmount - 1 - i), true);
                        ManagerMono.Tiles[position.x, fallAmount - 1 - i].InternalFallSpeed = Mathf.Abs(saveTilePosition.y - 1 - (fallAmount - 1 - i));
                        ManagerMono.Tiles[saveTilePosition.x, fallAmount - 1 - i].GetModel().name = "NewTile";
                        ManagerMono.WaitForFalling();
                        ManagerMono.Tiles[saveTilePosition.x, fallAmount - 1 - i].IsFalling = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Normal tiles report their colours to Player first. The grid cell empties at once so falling
    /// and matching see the gap, while the model stays for the removal animation before it is
    /// destroyed.
    /// </summary>
    public void Remove(bool shouldPlayRemoveEffect = true)
    {
        if (config.type == TileTypes.Normal)
        {
            Player.AddMergedColors(config.colors);
        }

        ManagerMono.Tiles[position.x, position.y] = null;
        ManagerMono.Instance.StartCoroutine(RemoveEffectCo(model, shouldPlayRemoveEffect));
    }

    /// <summary>
    /// With the effect, particles burst and the scale goes up five steps of 0.06 (1.0 to 1.3), then
    /// down five of 0.206 (to about 0.27). Without it the coroutine waits ten fixed updates, so
    /// both paths last ten steps before destruction.
    /// </summary>
    IEnumerator RemoveEffectCo(GameObject go, bool shouldPlayRemoveEffect)
    {
        bool hasPlayedEffect = false;

        if (shouldPlayRemoveEffect)
        {
            // Remove leaves position unchanged, so this still looks up the world position of the
            // tile's cell.
            PoolManagerMono.Instance.SpawnBreakTileParticles(spriteBaseName, ManagerMono.TileWorldPositions[position.x, position.y], Vector2.zero, false);
            for (int i = 0; i < 5; i++)
            {
                if (go != null)
                {
                    go.transform.localScale += new Vector3(.06f, .06f, 0);
                }

                yield return new WaitForFixedUpdate();
            }

            for (int i = 0; i < 5; i++)
            {
                if (!hasPlayedEffect && i > 2)
                {
                    hasPlayedEffect = true;
                }

                if (go != null)
                {
                    go.transform.localScale -= new Vector3(.206f, .206f, 0);
                }

                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForFixedUpdate();
            }
        }

        MonoBehaviour.Destroy(model);
    }

    /// <summary>
    /// Empty defaults that subclasses can override for per-turn behaviour and destruction checks.
    /// </summary>
    public virtual void DoEffect() { }
    public virtual void IncrementTurnCount() { }
    public virtual void CheckIfShouldDestroy(List<Tile> tilesRemoved) { }
}
