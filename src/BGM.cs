/*
 * Names the background music tracks: the start screen and two gameplay variants.
 */
using UnityEngine;

public enum BGM
{
	startscreen,
	gameplay,
	gameplay2
}
