/*
 * Four tutorial pointer directions, from Left at 0 to Down at 3.
 */
using UnityEngine;

public enum TutoPointerToward
{
	Left,
	Right,
	Up,
	Down 

}
