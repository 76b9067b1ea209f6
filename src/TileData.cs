/*
 * A serializable record of one grid tile's layout and rules. It converts to and from a
 * string-keyed dictionary using the same seven keys both ways, so a round trip restores every
 * field.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class TileData{
    public int rotateAngle;

    public float x;
    public float y;

    public int position;

    /// <summary>
    /// An empty name means the tile shows no sprite when the grid is filled.
    /// </summary>
    public string textureName = string.Empty;

    public bool isPartOfSolution = true;

    public bool canRotate = true;

    public TileData() { }

    public TileData(Dictionary<string, object> dictionary) : this()
    {
        // Every key must be present, or the indexer throws KeyNotFoundException. Convert accepts
        // other numeric types or numeric strings, so a long 90 and the string "90" both give 90.
        rotateAngle = Convert.ToInt32(dictionary["rotateAngle"]);
        x = Convert.ToSingle(dictionary["x"]);
        y = Convert.ToSingle(dictionary["y"]);
        position = Convert.ToInt32(dictionary["position"]);
        // A value that is not a string throws InvalidCastException, and a null stays null.
        textureName = (string)dictionary["textureName"];
        isPartOfSolution = Convert.ToBoolean(dictionary["isPartOfSolution"]);
        canRotate = Convert.ToBoolean(dictionary["canRotate"]);
    }

    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        // Values are boxed with their field types, so the constructor reads them back unchanged.
        dict.Add("rotateAngle", rotateAngle);
        dict.Add("x", x);
        dict.Add("y", y);
        dict.Add("position", position);
        dict.Add("textureName", textureName);
        dict.Add("isPartOfSolution", isPartOfSolution);
        dict.Add("canRotate", canRotate);
        
        return dict;
    }
}
