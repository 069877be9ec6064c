/*
 * Five tutorial sprite positions, from TopLeft at 0 to BottomRight at 4.
 */
using UnityEngine;

public enum TutoSpritePosition
{
	TopLeft,
	TopRight,
	Center,
	BottomLeft,
	BottomRight
}
