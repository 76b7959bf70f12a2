/*
 * Describes a tile's type, its rotation and an array of edge colors indexed by TileDirections.
 * RotateColorArray turns the colors a quarter turn and steps rotation to match, wrapping within 0
 * to 3.
 */
using UnityEngine;

public class TileConfig { 

	public TileTypes type;
	public TileRotations rotation;
	public TileColor[] colors;
	
	public TileConfig(TileTypes type, TileRotations rotation, TileColor[] colors)
	{
		this.type = type;
		this.rotation = rotation;
		this.colors = colors;
	}

	public TileConfig(TileTypes type)
	{
		this.type = type;
		this.rotation = TileRotations.Up;
		this.colors = null;
	}

	public void RotateColorArray(bool clockwise)
	{
		// North is copied first because the shifts below overwrite that slot before its color
		// reaches its new side.
		TileColor copiedColor = new TileColor(colors[(int)TileDirections.North].id);
		int curRot = (int)rotation;
			
		if (clockwise)
		{
			// Clockwise, West moves to North, South to West, East to South, and the old North to
			// East.
			colors[(int)TileDirections.North] = colors[(int)TileDirections.West];
			colors[(int)TileDirections.West] = colors[(int)TileDirections.South];
			colors[(int)TileDirections.South] = colors[(int)TileDirections.East];
			colors[(int)TileDirections.East] = copiedColor;
			
			// Do rotations
			curRot++;
			// Example: rotation 3 turned clockwise becomes 0.
			if (curRot > 3)
				curRot = 0;
		}
		else
		{
			colors[(int)TileDirections.North] = colors[(int)TileDirections.East];
			colors[(int)TileDirections.East] = colors[(int)TileDirections.South];
			colors[(int)TileDirections.South] = colors[(int)TileDirections.West];
			colors[(int)TileDirections.West] = copiedColor;


			// Do rotations
			curRot--;
			if (curRot < 0)
				curRot = 3;
		}

		rotation = (TileRotations)curRot;
	}

	public override string ToString ()
	{
		if(type == TileTypes.Normal)
		{
			// Only Normal tiles print their four colors; other types print just the type.
			return string.Format ("{0} {1} {2},{3},{4},{5}", type, rotation, colors[0], colors[1], colors[2], colors[3]);
		}
		else
		{
			return string.Format ("{0}", type);
		}
	}


}
