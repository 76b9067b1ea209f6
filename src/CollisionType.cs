/*
 * Collision categories, numbered from Obstacle at zero to Other at five.
 */
using UnityEngine;

public enum CollisionType
{
	Obstacle = 0,
	Pickup,
	Powerup,
	EndGame,
	Sound,
	Other
}
