/*
 * Plays a sprite sheet on the renderer's material by shrinking the texture scale to one cell and
 * moving the texture offset cell by cell on a timer. Start sizes the cell from rows, cols and fps
 * and starts Animate by name, which lets RestartAnimation and StopAnimation stop it by the same
 * name.
 */
#region

using UnityEngine;
using System.Collections;

#endregion

public class SpriteAnimation : MonoBehaviour
{
    public int rows;
    public int cols;
    public float fps; 

    private float rowIncrement = 0;
    private float colIncrement = 0;
    private float frameDuration = 0;
    private bool shouldAnimate;

    public void RestartAnimation()
    {
        StopCoroutine("Animate");
        Start();
    }

	private void Start ()
	{


	    // rows divides the x axis and cols the y axis; fps must be above zero for the frame time
	    // to be finite.
	    rowIncrement = 1f/rows;
        colIncrement = 1f/cols;
        frameDuration = 1/fps;

        renderer.material.mainTextureScale = new Vector2(rowIncrement, colIncrement);


        StartCoroutine("Animate");
	}

    public void StopAnimation()
    {
        StopCoroutine("Animate");
        shouldAnimate = false;
        // Restores the full texture, so the material shows the whole sheet again.
        renderer.material.mainTextureScale = Vector2.one;
        renderer.material.mainTextureOffset = Vector2.zero;
    }

    private IEnumerator Animate()
    {
        shouldAnimate = true;
        while (shouldAnimate)
        {

            // Example with rows 4: x goes 0.25, 0.5, 0.75. The next step gives 1.0, which is above
            // 0.75, so x returns to 0 and y moves on by one cell. Past the last row, both return
            // to 0.
            renderer.material.mainTextureOffset = new Vector2(renderer.material.mainTextureOffset.x + rowIncrement, renderer.material.mainTextureOffset.y);
            if (renderer.material.mainTextureOffset.x > 1 - rowIncrement)
            {
                renderer.material.mainTextureOffset = new Vector2(0, renderer.material.mainTextureOffset.y + colIncrement);

                if (renderer.material.mainTextureOffset.y > 1 - colIncrement)
                {
                    renderer.material.mainTextureOffset = new Vector2(0, 0);
                }
            }
            yield return new WaitForSeconds(frameDuration);
        }
    }
}
