/*
 * Maps a category string to the asset names listed under it, held in one fixed ordered list of
 * pairs. A name is picked by filtering the pairs on category and indexing into the matches, so
 * each index follows the list order within that category. The count method gives the bounds for
 * those indices. Both methods only read the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public static class BoardAssetsLookup
{

    /// <summary>
    /// Entries of one category need not sit next to each other, but their relative order sets their
    /// index: "Coloured Tiles" index 2 is "Green Tile". Category keys are matched by exact,
    /// case-sensitive string equality.
    /// </summary>
    private static List<KeyValuePair<string, string>> assetList = new List<KeyValuePair<string, string>>
    {
        //Basic tiles
        new KeyValuePair<string, string>("Basic Tiles", "Grass Tile 1"),
        new KeyValuePair<string, string>("Basic Tiles", "Grass Tile 2"),
        new KeyValuePair<string, string>("Basic Tiles", "Grass Tile 3"),
        new KeyValuePair<string, string>("Basic Tiles", "Grass Tile 4"),
        new KeyValuePair<string, string>("Basic Tiles", "Grass Tile Autumn 1"),
        new KeyValuePair<string, string>("Basic Tiles", "Grass Tile Autumn 2"),
        new KeyValuePair<string, string>("Basic Tiles", "Grass Tile Autumn 3"),
        new KeyValuePair<string, string>("Basic Tiles", "Autumn Leaves Tile"),
        new KeyValuePair<string, string>("Basic Tiles", "Snow Tile 1"),
        new KeyValuePair<string, string>("Basic Tiles", "Snow Tile 2"),
        new KeyValuePair<string, string>("Basic Tiles", "Snow Tile 3"),
        new KeyValuePair<string, string>("Basic Tiles", "Snow Tile 4"),
        new KeyValuePair<string, string>("Basic Tiles", "Bare Ground Tile 1"),
        new KeyValuePair<string, string>("Basic Tiles", "Bare Ground Tile 2"),
        //Coloured tiles
        new KeyValuePair<string, string>("Coloured Tiles", "Red Tile"),
        new KeyValuePair<string, string>("Coloured Tiles", "Blue Tile"),
        new KeyValuePair<string, string>("Coloured Tiles", "Green Tile"),
        new KeyValuePair<string, string>("Coloured Tiles", "Yellow Tile"),
        //Blocking tiles
        new KeyValuePair<string, string>("Blocking Tiles", "Edge Tile"),
        //Fatal tiles
        new KeyValuePair<string, string>("Fatal Tiles", "Pit Tile"),                            
		//Coloured pieces
        new KeyValuePair<string, string>("Coloured Pieces", "Red Ball"),
        new KeyValuePair<string, string>("Coloured Pieces", "Blue Ball"),
        new KeyValuePair<string, string>("Coloured Pieces", "Green Ball"),
        new KeyValuePair<string, string>("Coloured Pieces", "Yellow Ball"),
        //Rolling pieces
        new KeyValuePair<string, string>("Rolling Pieces", "Stone"),
        new KeyValuePair<string, string>("Rolling Pieces", "Stone Winter"),
        //Destroyable pieces
        new KeyValuePair<string, string>("Destroyable Pieces", "Destroyable Block"),
        new KeyValuePair<string, string>("Destroyable Pieces", "Destroyable Apples"),
        new KeyValuePair<string, string>("Destroyable Pieces", "Destroyable Snowman"),
        //Blocking pieces
        new KeyValuePair<string, string>("Blocking Pieces", "Tree1"),
        new KeyValuePair<string, string>("Blocking Pieces", "Tree2"),
        new KeyValuePair<string, string>("Blocking Pieces", "Tree3"),
        new KeyValuePair<string, string>("Blocking Pieces", "Tree1_Autumn"),
        new KeyValuePair<string, string>("Blocking Pieces", "Tree2_Autumn"),
        new KeyValuePair<string, string>("Blocking Pieces", "Tree1_Winter"),
        new KeyValuePair<string, string>("Blocking Pieces", "Tree2_Winter"),
        new KeyValuePair<string, string>("Blocking Pieces", "Tree3_Winter")
	};

	public static string GetAssetName(string type, int index)
	{
		// FindAll builds a new list on every call. An unknown category gives an empty list, so any
		// index throws ArgumentOutOfRangeException, as does a negative or too-large one: "Fatal
		// Tiles" index 0 gives "Pit Tile", while index 1 throws.
		return assetList.FindAll(a => a.Key == type)[index].Value;
	}

	public static int GetAssetVariationCount(String type)
	{
		// An unknown category gives 0. Valid indices for GetAssetName run from 0 to this count
		// minus one, for example 0 to 7 for "Blocking Pieces".
		return assetList.Count(a => a.Key == type);
	}
}
