/*
 * Queries a native boolean on iPhone players and returns false on any other platform, so callers
 * need no platform check.
 */
using UnityEngine;
using System.Runtime.InteropServices; // DllImportAttribute

public class iOSSystem {
	#region public methods and variables
	#endregion

	#region private methods and variables
	[DllImport("__Internal")] private static extern bool _isEnableUpdateOS6();
	#endregion //private

	#region public static methods and variables
	public static bool IsEnableUpdateOS6()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			// The native result is passed through unchanged.
			return _isEnableUpdateOS6();
		}
		else
		{
			return false;
		}
	}
	#endregion
}
