/*
 * A UI puzzle piece with a rows-by-columns definition; Awake creates the empty list before
 * parsing, so pieceDefinition is never null after Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class Piece : MonoBehaviour {

public int rows;
public int columns;
public TextAsset file;

public bool validPosition = false;

	List<string[]> _pieceDefinition;
	public List<string[]> pieceDefinition
	{
		get { return _pieceDefinition; }
	}
	
	void Awake()
	{
		_pieceDefinition = new List<string[]>();
		ParsePieceDefinition();
	}
	
	void ParsePieceDefinition()
	{

	}
}
