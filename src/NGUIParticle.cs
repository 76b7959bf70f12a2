/*
 * Spawns one particle as an NGUI widget under the emitter and drives its whole life through
 * coroutines run on that widget. The constructor picks size and speed, builds a UISprite from an
 * atlas or a UI2DSprite, then starts fading, moving and optional frame animation, places the
 * particle and schedules its destruction after lifetime seconds. Move starts MoveCo before
 * Position runs, so MoveCo's first pass happens at the emitter with a zero direction, and Position
 * then sets the spawn point and the direction later passes use. Destroying the widget's GameObject
 * also ends every coroutine running on it.
 */
using UnityEngine;
using System.Collections;

public class NGUIParticle
{
    private UIWidget widget;

    private float speed = 1;
    private NGUIParticleSystem.EmissionType emission;
    private Vector2 size;
    private float lifetime;
    private float fadeoutValue;
    private AnimationCurve sizeOverTime;
    private float gravityScale;
    private Vector2 direction;
    private Vector2 emissionBox;
    private float emissionRadius;
    private float timeAlive;
    private Sprite[] animatedSprites;
    private int animatedIndex;
    private float fpsWait;
    private Vector2 force;
    private float rotation;
    private int rotationDirection;
    private bool isFromAtlas;


    public NGUIParticle(GameObject parentObject, Sprite texture, int depth, Vector2 size, NGUIParticleSystem.EmissionType emission, float lifetime, float fadeoutValue, float speed, AnimationCurve sizeOverTime,
                        float gravityScale, bool isUsingRandomSpeed, float minSpeed, float maxSpeed, bool isUsingRandomSize, bool isRandomSizeUniform, Vector2 minSize, Vector2 maxSize, float minSizeUniform, float maxSizeUniform,
                        bool isAnimated, string animationPath, int fps, Vector2 emissionBox, float emissionRadius, Vector2 force, float rotation, Color color, bool isFromAtlas, string spriteName, UIAtlas atlas)
    {
        this.isFromAtlas = isFromAtlas;
        this.rotation = rotation;
        this.sizeOverTime = sizeOverTime;
        // Picked at random, so about half the particles spin each way.
        this.rotationDirection = Random.value < 0.5f ? -1 : 1;

        // Example: fps 10 gives a 0.1 s wait between animation frames.
        this.fpsWait = 1.0f / fps;

        this.force = force;
        // Loads every Sprite under this Resources path even when the particle is not animated.
        animatedSprites = Resources.LoadAll<Sprite>(animationPath);

        this.emission = emission;
        this.emissionRadius = emissionRadius;
        this.emissionBox = emissionBox;

        this.gravityScale = gravityScale;

        // Create the widget
        if (isFromAtlas)
        {
            widget = new GameObject("NGUIParticle", typeof(UISprite)).GetComponent<UISprite>();
            ((UISprite)widget).atlas = atlas;
            ((UISprite)widget).spriteName = spriteName;
        }
        else
        {
            widget = new GameObject("NGUIParticle", typeof(UI2DSprite)).GetComponent<UI2DSprite>();
            ((UI2DSprite)widget).sprite2D = texture;
        }
        widget.gameObject.layer = 8;
        // Position reads this world position as the emitter centre, so it has to be set before
        // Position runs.
        widget.transform.position = parentObject.transform.position;
        widget.transform.parent = parentObject.transform;
        widget.transform.localScale = Vector3.one;
        widget.color = color;
        widget.depth = depth;

        // Set the size
        if (isUsingRandomSize)
        {
            if (isRandomSizeUniform)
            {
                float uniSize = Random.Range(minSizeUniform, maxSizeUniform);
                this.size = new Vector2(uniSize, uniSize);
            }
            else
            {
                this.size = new Vector2(Random.Range(minSize.x, maxSize.x), Random.Range(minSize.y, maxSize.y));
            }
        }
        else
        {
            this.size = size;
        }
        // The cast truncates: a random width of 12.7 becomes 12.
        widget.width = (int)this.size.x;
        widget.height = (int)this.size.y;

        // Lifetime
        this.lifetime = lifetime;
        this.fadeoutValue = fadeoutValue;

        // Speed
        if (isUsingRandomSpeed)
        {
            this.speed = Random.Range(minSpeed, maxSpeed);
        }
        else
        {
            this.speed = speed;
        }

        FadeOut();
        // MoveCo runs up to its first yield right here, so that pass moves by a zero direction and
        // samples sizeOverTime at 0 before the particle is placed.
        Move();
        if (isAnimated)
        {
            Animate();
        }
        Position();
        Destroy();
    }

    private void Destroy()
    {
        widget.StartCoroutine(DestroyCo());
    }

    private void Animate()
    {
        widget.StartCoroutine(AnimateCo());
    }

    private IEnumerator AnimateCo()
    {
        while (animatedSprites.Length > 0)
        {
            // Wraps after the last sprite in the folder; an empty folder shows no animation.
            if (animatedIndex > animatedSprites.Length - 1)
            {
                animatedIndex = 0;
            }
            if (isFromAtlas)
            {
            }
            else
            {

                ((UI2DSprite)widget).sprite2D = animatedSprites[animatedIndex++];
            }
            // Each frame waits fpsWait and then the next fixed step, so it shows a little longer
            // than 1/fps.
            yield return new WaitForSeconds(fpsWait);
            yield return new WaitForFixedUpdate();
        }
    }

    private void Position()
    {
        Vector2 newPos = Vector2.zero;

        if (emission == NGUIParticleSystem.EmissionType.Circular)
        {
            float angle = Random.Range(0.0f, 360.0f) * Mathf.Deg2Rad;
            // Particles spawn on the circle's edge, not inside it. Example: radius 100 and angle
            // 90 degrees give an offset of (+100, 0).
            newPos = new Vector2(widget.transform.position.x + emissionRadius * Mathf.Sin(angle), widget.transform.position.y + emissionRadius * Mathf.Cos(angle));

            if (emissionRadius <= 0)
            {
                // With no radius, every particle starts at the centre, so each axis gets a random
                // value in [-1, 1]. The vector is not normalized, so its length varies up to about
                // 1.41.
                direction = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
            }
            else
            {
                // Points away from the emitter, whose position the widget still holds here.
                direction = (newPos - (Vector2)widget.transform.position).normalized;
            }
        }
        else if (emission == NGUIParticleSystem.EmissionType.Box)
        {
            // Example: a box of (200, 100) gives x offsets within ±100 and y offsets within ±50.
            Vector2 halfEmission = new Vector2(emissionBox.x / 2, emissionBox.y / 2);

            newPos = new Vector2(widget.transform.position.x + Random.Range(-halfEmission.x, halfEmission.x), widget.transform.position.y + Random.Range(-halfEmission.y, halfEmission.y));
        }


        // Box particles reach this point with a zero direction from Move, so their motion comes
        // from force alone.
        direction += force;

        widget.transform.position = new Vector3(newPos.x, newPos.y, 0);
    }

    private void Move()
    {
        if (emission == NGUIParticleSystem.EmissionType.Box)
        {
            direction = Vector3.zero;
        }

        widget.StartCoroutine(MoveCo());
    }

    private void FadeOut()
    {
        widget.StartCoroutine(FadeOutCo());
    }

    private IEnumerator DestroyCo()
    {
        yield return new WaitForSeconds(lifetime);
        // Destroying the GameObject also ends the move, fade and animation coroutines.
        Object.Destroy(widget.gameObject);
    }

    private IEnumerator MoveCo()
    {
        // startTime is fixed on the first pass. The gravity step added per pass grows with
        // timeAlive, so the fall speeds up: with gravityScale -1, one second in, each pass adds
        // -1.
        float startTime = Time.time;
        while (true)
        {
            // Measured from the start, since each pass waits 0.02 s whatever the frame time.
            timeAlive = Time.time - startTime;

            // Movement part
            widget.transform.localPosition += new Vector3(direction.x, direction.y, 0) * speed;

            //Gravity
            widget.transform.localPosition += new Vector3(0, gravityScale * timeAlive, 0);

            //Rotation
            widget.transform.Rotate(new Vector3(0, 0, rotation) * rotationDirection);

            //Size
            widget.transform.localScale = new Vector3(1, 1, 0) * sizeOverTime.Evaluate(timeAlive);

            // The fixed 0.02 s wait gives about 50 passes a second whatever the frame rate.
            // Direction (1, 0) at speed 2 moves about 100 local units a second.
            yield return new WaitForSeconds(0.02f);
        }
    }

    private IEnumerator FadeOutCo()
    {
        if (fadeoutValue != 0)
        {
            // Example: lifetime 2 and fadeoutValue 0.75 start the fade 1.5 s in. A value of 0
            // skips fading.
            yield return new WaitForSeconds(lifetime * fadeoutValue);
            while (true)
            {
                // Alpha falls by about 2 a second, so it reaches 0 about half a second after
                // fading starts. The loop only ends when DestroyCo removes the widget.
                widget.alpha -= Time.deltaTime * 2.0f;
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
