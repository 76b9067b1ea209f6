/*
 * Segment difficulty values: Easy to Special run from one to five, Any and Gameplay are negative,
 * and no member is zero.
 */
using UnityEngine;

public enum SegmentDifficulty
{
    Any =           -2,
    Gameplay =      -1,
    Easy =          1,
    Medium =        2,
    Hard =          3,
    Transition  =   4,
    Special =       5
}
