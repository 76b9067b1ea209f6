/*
 * A subset of SegmentDifficulty with the same numbers for Easy, Medium, Hard and Special, leaving
 * out Any, Gameplay and Transition.
 */
using UnityEngine;

public enum SegmentDifficulty_Editor
{
    Easy = 1,
    Medium = 2,
    Hard = 3,
    Special = 5
}
