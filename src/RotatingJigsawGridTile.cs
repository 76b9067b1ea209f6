using UnityEngine;

/// <summary>
/// One grid cell; Position holds its integer column and row in the manager's grid.
/// </summary>
public class RotatingJigsawGridTile : MonoBehaviour
{
    public RotatingJigsawPiece ConnectedPiece;

    public bool ExitTile;

    public Vector2 Position;
    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool Valid()
    {
        // A cell is free for placement only while no piece is connected to it.
        return ConnectedPiece == null;
    }

    public void Init()
    {
        ConnectedPiece = null;
    }

}
