/*
 * Holds shared game data and helpers: two small value structs for grid positions and tile colour
 * ids, a table of colour pairs, and a table of board sizes. The static methods build four-slot
 * tile colour arrays from random, weighted or given pairs, split strings, and fade NGUI widgets.
 * Fade runs on ManagerMono's coroutine runner and can call a callback once the fade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public struct GridPosition
{
	#region PUBLIC

	public int x;
	public int y;

	#endregion

	#region CTOR

	public GridPosition (int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	#endregion

	#region METHODS

	public override string ToString ()
	{
		return string.Format("({0},{1})", x, y);
	}
	
	#endregion
}

public struct TileColor
{
	#region PUBLIC

	public int id;

	#endregion

	#region CTOR

	public TileColor (int id)
	{
		this.id = id;
	}

	#endregion

	#region METHODS

	public override string ToString ()
	{
		return string.Format("{0}", id);
	}
	
	#endregion
}

public class Helper : MonoBehaviour
{
	#region PUBLIC

	/// <summary>
	/// Lists the ten unordered pairs of distinct colour ids 0 to 4, one pair per row.
	/// </summary>
	public static int[,] TileFormations =
	{
		{ 0, 1 },
		{ 0, 2 },
		{ 0, 3 },
		{ 0, 4 },
		{ 1, 2 },
		{ 1, 3 },
		{ 1, 4 },
		{ 2, 3 },
		{ 2, 4 },
		{ 3, 4 }
	};

	/// <summary>
	/// Maps a tile count to two dimensions whose product is that count, for example 18 to (3, 6)
	/// and 45 to (5, 9).
	/// </summary>
	public static Dictionary<int, GridPosition> sizeLayoutDict = new Dictionary<int, GridPosition> () {
		{ 8, new GridPosition(2, 4) },
		
		{ 10, new GridPosition(2, 5) },
		
		{ 12, new GridPosition(3, 4) },
		
		{ 14, new GridPosition(2, 7) },
		
		{ 16, new GridPosition(4, 4) },
		
		{ 18, new GridPosition(3, 6) },
		
		{ 20, new GridPosition(4, 5) },
		
		{ 21, new GridPosition(3, 7) },
		
		{ 24, new GridPosition(4, 6) },
		
		{ 25, new GridPosition(5, 5) },
		
		{ 28, new GridPosition(4, 7) },
		
		{ 30, new GridPosition(5, 6) },
		
		{ 32, new GridPosition(4, 8) },
		
		{ 35, new GridPosition(5, 7) },
		
		{ 36, new GridPosition(4, 9) },
		
		{ 45, new GridPosition(5, 9) }
	};

	#endregion

	#region STATIC METHODS

	public static TileColor[] GetRandomTileColors ()
	{
		// The integer overload of Random.Range excludes its upper bound, so the row index is 0 to
		// 9.
		int formationIndex = Random.Range (0, TileFormations.GetLength(0));

		// Slots 0 and 2 hold -1, and slots 1 and 3 hold the chosen pair.
		return new TileColor[] { 
			new TileColor(-1), 
			new TileColor(TileFormations[formationIndex, 0]), 
			new TileColor(-1), 
			new TileColor(TileFormations[formationIndex, 1])
		};
	}

	public static TileColor[] GetTileColors (int color1, int color2)
	{
		return new TileColor[] { 
			new TileColor(-1), 
			new TileColor(color1), 
			new TileColor(-1), 
			new TileColor(color2)
		};
	}

	public static TileColor[] GetRandomTileColorsFromPercentage ()
	{
		float rng = Random.value;
		int formationIndex = -1;

		// The probabilities are read as rising cumulative thresholds, and the first threshold
		// above rng wins. For example, with thresholds 0.3 and 0.6, an rng of 0.45 selects row 1,
		// the pair {0, 2}.
		for (int i = 0; i < Tile.TileTypesCount; ++i)
		{
			if (rng < ManagerMono.TileSpawnProbabilities[i])
			{
				// If no threshold exceeds rng, formationIndex stays -1 and the TileFormations lookup
				// throws.
				formationIndex = i;
				break;
			}
		}

		return new TileColor[] { 
			new TileColor(-1), 
			new TileColor(TileFormations[formationIndex, 0]), 
			new TileColor(-1), 
			new TileColor(TileFormations[formationIndex, 1])
		};
	}

	public static string[] SplitString (string text,
	                                    string splitDelimiter,
	                                    bool ignoreLast = false)
	{
		// StringSplitOptions.None keeps empty entries, so "a,b," split on "," gives "a", "b" and
		// "".
		string[] splitText = text.Split (new string[] {
			splitDelimiter
		}, System.StringSplitOptions.None);

		if (ignoreLast) {
			// Drops the last piece, so the trailing empty entry from "a,b," is removed. An empty
			// input yields an empty array.
			return splitText.Take (splitText.Length - 1).ToArray ();
		}

		return splitText;
	}

	public static void Fade (GameObject go, bool fadeIn, float fadeLength = 1.0f,
	                         System.Action endCallback = null)
	{
		ManagerMono.Instance.StartCoroutine (FadeCo (go, fadeIn, fadeLength, endCallback));
	}

	private static IEnumerator FadeCo (GameObject go,
	                                 bool fadeIn,
	                                 float fadeLength,
	                                 System.Action endCallback)
	{
		// With the default length of 1 second and a fixed step of 0.02, this gives 50 steps of
		// 0.02 each.
		int stepCount = (int)(fadeLength / Time.fixedDeltaTime);
		// If fadeLength is shorter than one fixed step, stepCount is 0 and increment is infinite, but
		// the loop does not run.
		float increment = 1f / stepCount;
		List<UIWidget> widgets = new List<UIWidget> ();
		UIPanel panel = go.GetComponent<UIPanel> ();

		// The widget list is gathered once, so children added during the fade are not affected.
		foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>()) {
			widgets.Add (widget);
		}

		for (int i = 0; i < stepCount; ++i) 
		{
			foreach (UIWidget widget in widgets) {
				// Alpha changes relative to its current value, so a fade-in should start from 0
				// and a fade-out from 1.
				widget.alpha += (fadeIn) ? increment : -increment;
			}

			if (panel != null) {
				panel.alpha += (fadeIn) ? increment : -increment;
			}

			yield return new WaitForFixedUpdate ();
		}

		// The callback runs only after every step has finished.
		if (endCallback != null) {
			endCallback ();
		}
	}

	/// <summary>
	/// This overload reads the Color's r, g and b as values from 0 to 255.
	/// </summary>
	public static Color RgbToColor (Color color)
	{
		return RgbToColor (color.r, color.g, color.b, color.a);
	}

	public static Color RgbToColor (float r, float g, float b, float a)
	{
		// Only r, g and b are divided by 255; alpha passes through. For example, (255, 128, 0, 1)
		// becomes about (1, 0.502, 0, 1).
		return new Color (r / 255, g / 255, b / 255, a);
	}

	#endregion
}
