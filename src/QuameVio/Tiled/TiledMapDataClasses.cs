/*
 * Serializable classes that mirror a Tiled map in JSON form. TiledRegionData is the root, with map
 * size, tile size, layers and tilesets. A LayersData is either a tile layer with a flat data array
 * or an object layer with TileObjectData entries. MapProperties carries the level's difficulty,
 * start and finish strings and is also used by GroundData.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QuameVio.Tiled
{
    #region Data    
    [System.Serializable]
    public class TiledRegionData
    {
		public int height;
		public LayersData[] layers;
		public string orientation;
		public MapProperties properties;
		public int tileheight;
		public TileSetData[] tilesets;
		public int tilewidth;
		public int version;
		public int width;
		public string filename;
    }

    [System.Serializable]
    public class MapProperties
    { 
        #region trigger level properties -> specific member variables  
		public string difficulty;
		public string start;
		public string finish;      
        #endregion
    }    

    [System.Serializable]
    public class TileProperties
    {

    }
	
	[System.Serializable]
    public class LayersData
    {
		/// <summary>
		/// Tiled stores width × height global tile ids row by row; 0 marks an empty cell.
		/// </summary>
		public int[] data;
		public TileObjectData[] objects;
		public int height;
		public string name;
		public float opacity;
		public string type;
		public bool visible;
		public int width;
		public int x;
		public int y;
    }
    
    [System.Serializable]
    public class TileObjectData
    {
		public int gid;
		public int height;
		public string name;
		public TileProperties properties;
		public string type;
		public int width;
		public int x;
		public int y;
    }
    
    [System.Serializable]
    public class TileSetData
    {
		/// <summary>
		/// A gid belongs to the tileset with the largest firstgid not above it; with sets starting
		/// at 1 and 65, gid 70 is local tile 5 of the second set.
		/// </summary>
		public int firstgid;
		public string image;
		public int imageheight;
		public int imagewidth;
		public int margin;
		public string name;
		public Dictionary<string, string> properties;
		public Dictionary<string, Dictionary<string, string>> tileproperties;
		public int spacing;
		public int tileheight;
		public int tilewidth;
    }   
    #endregion
}
