/*
 * Maps a screen's width-to-height ratio to one of the supported AspectRatio values by comparing it
 * with twelve fixed ratios within a tolerance of 0.01. The width/height overload divides and
 * forwards to the ratio overload, which tries each known ratio in turn and takes the first one
 * inside its band. A ratio outside every band falls back to a default. At play time, wider than
 * 16:9 becomes Wide16x9, narrower than 9:16 becomes Tall9x16, and anything between stays
 * Wide16x10. Outside play mode an error is logged and Wide16x10 is returned.
 */
using System;
using TeenPatti.AspectRatio;
using UnityEngine;

/// <summary>
/// Utility class for aspect ratio calculations.
/// </summary>
public static class AspectRatioHelper
{
    private const float RATIO_3x4 = 3.0f / 4.0f;
    private const float RATIO_4x3 = 4.0f / 3.0f;
    private const float RATIO_3x2 = 3.0f / 2.0f;
    private const float RATIO_2x3 = 2.0f / 3.0f;
    private const float RATIO_16x9 = 16.0f / 9.0f;
    private const float RATIO_9x16 = 9.0f / 16.0f;
    private const float RATIO_16x10 = 16.0f / 10.0f;
    private const float RATIO_10x16 = 10.0f / 16.0f;
    private const float RATIO_5x3 = 5.0f / 3.0f;
    private const float RATIO_3x5 = 3.0f / 5.0f;
    private const float RATIO_5x4 = 5.0f / 4.0f;
    private const float RATIO_4x5 = 4.0f / 5.0f;
    /// <summary>
    /// The closest pair of listed ratios, 3:5 = 0.6 and 10:16 = 0.625, is 0.025 apart, more than
    /// twice this tolerance, so at most one band can match.
    /// </summary>
    private const float MAX_DIFFERENCE = 0.01f;

    public static AspectRatio GetAspectRatio(float width, float height)
    {
        // Float division: 1920 by 1080 gives about 1.778, which matches 16:9, while a zero height
        // with a positive width gives infinity, which at play time ends as Wide16x9.
        return GetAspectRatio(width / height);
    }

    public static AspectRatio GetAspectRatio(float aspectRatioToFind)
    {
        // Kept when nothing matches outside play mode, or when an unmatched ratio lies between
        // 9:16 and 16:9.
        var aspectRatio = AspectRatio.Wide16x10;

        if (Math.Abs(aspectRatioToFind - RATIO_10x16) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Tall10x16;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_16x10) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Wide16x10;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_5x3) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Wide5x3;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_3x5) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Tall3x5;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_5x4) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Wide5x4;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_4x5) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Tall4x5;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_16x9) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Wide16x9;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_9x16) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Tall9x16;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_2x3) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Tall2x3;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_3x2) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Wide3x2;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_3x4) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Tall3x4;
        }
        else if (Math.Abs(aspectRatioToFind - RATIO_4x3) < MAX_DIFFERENCE)
        {
            aspectRatio = AspectRatio.Wide4x3;
        }
        else if(!Application.isPlaying)
        {
            Debug.LogError("Unsupported aspect ratio: " + aspectRatioToFind + " Add support for it!");
        }
        else if(aspectRatioToFind > RATIO_16x9)
        {
            // If the game is actually running. Hope for the best.
            aspectRatio = AspectRatio.Wide16x9;
        }
        else if (aspectRatioToFind < RATIO_9x16)
        {
            // If the game is actually running. Hope for the best.
            aspectRatio = AspectRatio.Tall9x16;
        }

        return aspectRatio;
    }
}
