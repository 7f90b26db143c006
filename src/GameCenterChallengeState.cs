/*
 * Challenge states with fixed integer values, where zero marks an invalid state.
 */
using UnityEngine;

public enum GameCenterChallengeState
{
	Invalid = 0,
	Pending = 1,
	Completed = 2,
	Declined = 3
}
