/*
 * Serializable containers for a column-based ground map. GroundData holds the map's size, tile
 * size and layers. Each GroundLayerData holds GroundColumnData columns, and each column is an
 * array of GroundStripData runs that pair a ground type id with the y where the run ends. Layers
 * can also carry TileObjectData objects, and map-level properties reuse MapProperties from
 * QuameVio.Tiled.
 */
using System;

using QuameVio.Tiled;

[Serializable]
public class GroundColumnData
{
    public GroundColumnData()
    {
    }

    /// <summary>
    /// Stores the array reference itself, so later changes to the caller's array show through in
    /// this column.
    /// </summary>
    public GroundColumnData(GroundStripData[] strips)
    {
        this.s = strips;
    }

    public GroundStripData[] s;
}

[Serializable]
public class GroundData
{
    public int    height;
    public GroundLayerData[] layers;
    public MapProperties  properties;
    public int    tileheight;
    public int    tilewidth;
    public int    version;
    public int    width;
    public string filename;
	public string orientation; 
}

[Serializable]
public class GroundLayerData
{
    public GroundColumnData[] columns;     

    public int    width;   
    public int    height; 

    public string name;
    public TileObjectData[] objects;
    public float  opacity;
    public string type;
    public bool   visible;
    public int    x;
    public int    y;
}

[Serializable]
public struct GroundStripData
{
    public GroundStripData(int type, int endY)
    {
        // Assigning a fresh value to this zeroes both fields before the two assignments below.
        this = new GroundStripData ();

        this.t = type;
        this.e = endY;
    }

    public int t; //  ground type id
    public int e; //  end y of the strip
}
