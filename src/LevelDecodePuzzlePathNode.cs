/*
 * One point on the player's path, holding the flags the manager checks on arrival and one
 * neighbour per move direction. A null neighbour means that move is not possible.
 */
using UnityEngine;

public class LevelDecodePuzzlePathNode : MonoBehaviour {

    public bool StartNode = false;
    public bool EndNode = false;
    public bool DropNode = false;
    public bool SpikeNode = false;
    public bool OBNode = false;

    public LevelDecodePuzzlePathNode UpNode;
    public LevelDecodePuzzlePathNode RightNode;
    public LevelDecodePuzzlePathNode DownNode;
    public LevelDecodePuzzlePathNode JumpNode;
}
