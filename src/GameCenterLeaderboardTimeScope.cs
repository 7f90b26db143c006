/*
 * Time spans a leaderboard query can cover, from today through all time.
 */
using UnityEngine;

public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}
