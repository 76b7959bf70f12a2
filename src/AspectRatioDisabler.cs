using TeenPatti.AspectRatio;
using UnityEngine;

/// <summary>
/// Will disable the game object on Start when the aspect ratio does [not] match.
/// </summary>
public class AspectRatioDisabler : MonoBehaviour
{
    /// <summary>
    /// Which aspect ratio to check
    /// </summary>
    public AspectRatio aspectRatio;

    /// <summary>
    /// If true, it will disable if the aspect ratio does NOT match. Otherwise it will disable if the aspect ratio matches.
    /// </summary>
    public bool disableIfOtherRatio;

    void Start ()
    {		
	    CheckAspectRatio();
	}

    /// <summary>
    /// OnEnable runs before Start, so the first activation checks twice; once disabled here, the
    /// object never re-enables itself.
    /// </summary>
    public void OnEnable()
    {
        CheckAspectRatio();
    }

    private void CheckAspectRatio()
    {
        Debug.Log("Determining which UI version is required based on aspect ratio.");

        AspectRatio aspectRatio = AspectRatioHelper.GetAspectRatio(Screen.width, Screen.height);

        // Disables on a match unless inverted, or on a mismatch when inverted.
        if (aspectRatio == this.aspectRatio && !disableIfOtherRatio
            || aspectRatio != this.aspectRatio && disableIfOtherRatio)
        {
            NGUITools.SetActive(gameObject, false);
        }
    }
}
