/*
 * Runs a puzzle in which tiles dropped into ordered slots move a player object along a graph of
 * path nodes, one move per drop. Start sorts the slots by Order and resets to the start node. Each
 * drop calls MovePlayerObject with the tile's direction and SetNextSlot to advance CurrentSlot.
 * Update animates each move over about one second, adding a hop for jumps, then reacts to the node
 * reached: drop nodes start a downward move, out-of-bounds and spike nodes reset the puzzle, and
 * the end node reports success.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDecodePuzzleManager : DecodePuzzleManager {

    public DecodePuzzleCodeSlot CurrentSlot;

    private LevelDecodePuzzlePathNode _nextNode;
    private LevelDecodePuzzlePathNode _currentNode;

    public LevelDecodePuzzlePathNode StartNode;

    public GameObject PlayerObject;

    /// <summary>
    /// After Start this is the same list object as _slots, not a copy.
    /// </summary>
    public List<DecodePuzzleCodeSlot> List = new List<DecodePuzzleCodeSlot>();

    private float _movementTimer = 1.0f;

    // Use this for initialization
    void Start () {
        // An exchange sort by ascending Order, so orders 3, 1, 2 become 1, 2, 3.
        for (int i = 0; i < _slots.Count; ++i)
        {
            for (int j = i + 1; j < _slots.Count; ++j)
            {
                if (_slots[i].Order > _slots[j].Order)
                {
                    DecodePuzzleCodeSlot temp = _slots[j];
                    _slots[j] = _slots[i];
                    _slots[i] = temp;
                }
            }
        }

        Reset();
        List = _slots;
    }

    public void MovePlayerObject(LevelDecodePuzzleTileType direction)
    {
        switch(direction)
        {
            case LevelDecodePuzzleTileType.DOWN:
                if(_currentNode.DownNode != null)
                {
                    _nextNode = _currentNode.DownNode;
                }
                break;
            case LevelDecodePuzzleTileType.JUMP:
                if (_currentNode.JumpNode != null)
                {
                    _nextNode = _currentNode.JumpNode;
                }
                break;
            case LevelDecodePuzzleTileType.RIGHT:
                if (_currentNode.RightNode != null)
                {
                    _nextNode = _currentNode.RightNode;
                }
                break;
            case LevelDecodePuzzleTileType.UP:
                if (_currentNode.UpNode != null)
                {
                    _nextNode = _currentNode.UpNode;
                }
                break;
        }
        // The one-second timer restarts even when the target did not change, so Moving() reports
        // true for that second.
        _movementTimer = 0.0f;
    }

    public void SetNextSlot()
    {
        for (int i = 0; i < _slots.Count; ++i)
        {
            // On the last slot no match passes the bound check, so CurrentSlot stays on the last
            // slot.
            if (CurrentSlot == _slots[i] && i < _slots.Count-1)
            {
                CurrentSlot = _slots[i + 1];
                break;
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
        _currentNode = _nextNode = StartNode;
        PlayerObject.transform.position = _currentNode.transform.position;

        if(_slots.Count > 0)
        {
            CurrentSlot = _slots[0];
        }

    }

    public bool Moving()
    {
        return _movementTimer < 1.0f;
    }

	// Update is called once per frame
	void Update () 
    {
        foreach (DecodePuzzleCodeSlot slot in _slots)
        {
            slot.ValidLink();
        }

        if (_movementTimer < 1.0f)
        {
            _movementTimer += Time.deltaTime;

            // The timer is the lerp fraction, and Vector3.Lerp clamps it to 0..1, so a move takes
            // about one second.
            PlayerObject.transform.position = Vector3.Lerp(_currentNode.gameObject.transform.position,_nextNode.gameObject.transform.position, _movementTimer);

            // The hop is (0.5 - |t - 0.5|) * 45, which is 0 at both ends and peaks at 22.5 when t
            // is 0.5. At t = 0.25 it is 11.25.
            if (_nextNode == _currentNode.JumpNode )
            {
                PlayerObject.transform.position = new Vector3(PlayerObject.transform.position.x,
                    (-Mathf.Abs(_movementTimer-0.5f)+0.5f)*45.0f + PlayerObject.transform.position.y,
                    PlayerObject.transform.position.z);
            }

            // Node flags are checked in this order. A drop node with no DownNode keeps the player
            // in place and retriggers the move every second.
            if (_movementTimer >= 1.0f)
            {
                _currentNode = _nextNode;
                if (_currentNode.DropNode)
                {
                    MovePlayerObject(LevelDecodePuzzleTileType.DOWN);
                }
                else if (_currentNode.OBNode)
                {
                    Reset();
                }
                else if (_currentNode.SpikeNode)
                {
                    Reset();
                }
                else if (_currentNode.EndNode == true)
                {
                    // The timer is now at or above 1 and is not restarted, so success is sent once
                    // per arrival.
                    SendMessageUpwards("SucceedPuzzle");
                }
            }
        }
	}
}
