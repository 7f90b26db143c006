/*
 * Drives a native friend picker and turns its reply into C# events. SelectFriends joins ids and
 * aliases into comma-separated strings for the native call. The result comes back through the
 * public instance methods, which split or pass on the reply and raise the static events.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class iOSGameCenterFriend : MonoBehaviour
{
	[DllImport("__Internal")]
	private static extern void _iOSGameCenterFriendSelect(string playerIds, string playerAlias);
	
	public static event Action<List<string>> selectFriendFinished;
	public static event Action<string> selectFriendFailed;
	
	
	public static void	SelectFriends(string[] playerIdArray, string[] playerAliasArray)
	{
		// The native call is made only on an iPhone player; elsewhere no reply ever arrives.
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			_iOSGameCenterFriendSelect( string.Join(",", playerIdArray), string.Join(",", playerAliasArray) );
		}
	}
	
	
	public void		selectFriendDidFinish(string playerIds)
	{
		// Empty entries are dropped, so "a,,b" gives [a, b] and an empty reply gives an empty
		// list.
		List<string> playerIdList = new List<string>( playerIds.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries) );
		// The event is raised only when a handler is subscribed.
		if( selectFriendFinished != null ) selectFriendFinished(playerIdList);
	}
	
	public void		selectFriendDidFail(string error)
	{
		if( selectFriendFailed != null ) selectFriendFailed(error);
	}
}
