using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The World class represents the world and its state.
/// The world can be rotated to a maximum of + or - 90 degrees.
/// As the world rotates in a specific direction, the directions in which it can rotate further changes.
/// E.g., the world can rotate left when the world is rotated right. This is to implement a more natural
/// feel where the game can be harder than just keeping the car balanced in the middle of the lane.
/// </summary>
public class World : SingletonBehaviour<World> {
    public const float MAX_ABSOLUTE_ROTATION = 90;

    private float _worldRotation;

    private List<Direction> _allDirections = new List<Direction>() {Direction.Left, Direction.None, Direction.Right};
    private List<Direction> _positiveDirections = new List<Direction>() {Direction.None, Direction.Right};
    private List<Direction> _negativeDirections = new List<Direction>() {Direction.Left, Direction.None};

    #region PUBLIC PROPERTIES

    public float WorldRotation {
        get { return _worldRotation; }
    }

    /// <summary>
    /// Below ±90 every direction is allowed. At or past the limit only None and the direction back
    /// toward zero are allowed, so -90 gives None or Right.
    /// </summary>
    public List<Direction> GetValidDirections() {
        if (Mathf.Abs(_worldRotation) < MAX_ABSOLUTE_ROTATION) return _allDirections;
        if (_worldRotation < 0) return _positiveDirections;
        return _negativeDirections;
    }

    #endregion

    #region PUBLIC METHODS

    /// <summary>
    /// Stored as given, with no clamping to MAX_ABSOLUTE_ROTATION.
    /// </summary>
    public void UpdateWorldRotation(float newRotation) {
        _worldRotation = newRotation;
    }

    #endregion
}
