/*
 * Converts one minigame between typed fields and a tree of string-keyed dictionaries: the
 * dictionary constructor reads the tree and ToDictionary writes the same keys back. Piece
 * positions travel as x/y dictionaries through ReadPieces and WritePieces, and tile grids nest a
 * GridType name over tile indices written as strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One grid minigame: MinigameEditing exports it as JSON (Lorrorio.MiniJSON) and Puzzle plays it.
/// Parts that TrimDictionaries set to null are written as null and read back as null.
/// </summary>
public class MinigameData
{
	public string ID = string.Empty;
	public string name = string.Empty;
	public MinigameType type;
	public int rows;
	public int columns;
	public int solutions;
	public string backgroundImage = string.Empty;
	public float scaleFactorGid = 1f;
	public float scaleFactorBackground = 1f;
	public Dictionary<string, Vector2> PiecesStart;
	public Dictionary<string, Vector2> PiecesSolution;
	public Dictionary<GridType, Dictionary<int, TileData>> allTileData;

	public MinigameData()
	{
	}

	/// <summary>
	/// Every key must be present, or the indexer throws KeyNotFoundException; Convert accepts any
	/// boxed numeric type for the numbers, so a value read back as a long or double still converts.
	/// </summary>
	public MinigameData(Dictionary<string, object> dictionary)
	{
		ID = (string)dictionary["ID"];
		name = (string)dictionary["name"];
		// The type travels as its integer value, and the cast does not check that the value is a
		// defined MinigameType.
		type = (MinigameType)Convert.ToInt32(dictionary["type"]);
		rows = Convert.ToInt32(dictionary["rows"]);
		columns = Convert.ToInt32(dictionary["columns"]);
		solutions = Convert.ToInt32(dictionary["solutions"]);
		backgroundImage = (string)dictionary["backgroundImage"];
		scaleFactorGid = Convert.ToSingle(dictionary["scaleFactorGid"]);
		scaleFactorBackground = Convert.ToSingle(dictionary["scaleFactorBackground"]);
		PiecesStart = ReadPieces(dictionary["PiecesStart"]);
		PiecesSolution = ReadPieces(dictionary["PiecesSolution"]);

		// A null or non-dictionary value leaves allTileData null, the same null that ToDictionary
		// writes.
		Dictionary<string, object> grids = dictionary["allTileData"] as Dictionary<string, object>;
		if (grids != null)
		{
			allTileData = new Dictionary<GridType, Dictionary<int, TileData>>();
			foreach (KeyValuePair<string, object> grid in grids)
			{
				Dictionary<int, TileData> tiles = new Dictionary<int, TileData>();
				foreach (KeyValuePair<string, object> tile in (Dictionary<string, object>)grid.Value)
				{
					// Keys go through int.Parse, so a non-numeric key throws; "07" and "7" both
					// give tile 7, and whichever comes later overwrites the other through the
					// indexer.
					tiles[int.Parse(tile.Key)] = new TileData((Dictionary<string, object>)tile.Value);
				}
				// GridType names are parsed case-sensitively, as ToString wrote them.
				allTileData[(GridType)Enum.Parse(typeof(GridType), grid.Key)] = tiles;
			}
		}
	}

	public Dictionary<string, object> ToDictionary()
	{
		Dictionary<string, object> grids = null;
		if (allTileData != null)
		{
			grids = new Dictionary<string, object>();
			foreach (KeyValuePair<GridType, Dictionary<int, TileData>> grid in allTileData)
			{
				Dictionary<string, object> tiles = new Dictionary<string, object>();
				foreach (KeyValuePair<int, TileData> tile in grid.Value)
				{
					// Tile 12 is written under the key "12", which the constructor parses back
					// with int.Parse.
					tiles[tile.Key.ToString()] = tile.Value.ToDictionary();
				}
				grids[grid.Key.ToString()] = tiles;
			}
		}

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("ID", ID);
		dict.Add("name", name);
		dict.Add("type", (int)type);
		dict.Add("rows", rows);
		dict.Add("columns", columns);
		dict.Add("solutions", solutions);
		dict.Add("backgroundImage", backgroundImage);
		dict.Add("scaleFactorGid", scaleFactorGid);
		dict.Add("scaleFactorBackground", scaleFactorBackground);
		dict.Add("PiecesStart", WritePieces(PiecesStart));
		dict.Add("PiecesSolution", WritePieces(PiecesSolution));
		dict.Add("allTileData", grids);
		return dict;
	}

	/// <summary>
	/// Anything but a dictionary gives null; each entry must itself be a dictionary holding x and
	/// y, or the cast or the indexer throws.
	/// </summary>
	static Dictionary<string, Vector2> ReadPieces(object value)
	{
		Dictionary<string, object> raw = value as Dictionary<string, object>;
		if (raw == null)
		{
			return null;
		}

		Dictionary<string, Vector2> pieces = new Dictionary<string, Vector2>();
		foreach (KeyValuePair<string, object> piece in raw)
		{
			Dictionary<string, object> xy = (Dictionary<string, object>)piece.Value;
			pieces[piece.Key] = new Vector2(Convert.ToSingle(xy["x"]), Convert.ToSingle(xy["y"]));
		}
		return pieces;
	}

	static Dictionary<string, object> WritePieces(Dictionary<string, Vector2> pieces)
	{
		if (pieces == null)
		{
			return null;
		}

		Dictionary<string, object> raw = new Dictionary<string, object>();
		foreach (KeyValuePair<string, Vector2> piece in pieces)
		{
			Dictionary<string, object> xy = new Dictionary<string, object>();
			xy.Add("x", piece.Value.x);
			xy.Add("y", piece.Value.y);
			raw[piece.Key] = xy;
		}
		return raw;
	}
}
