/*
 * Reads an integer language code from native code on iPhone players and returns 0 on any other
 * platform.
 */
using UnityEngine;
using System.Runtime.InteropServices; // DllImportAttribute

public class iOSLocale {
	#region public methods and variables
	#endregion

	#region private methods and variables
	[DllImport("__Internal")] private static extern int _DeviceLanguageInit();
	#endregion //private

	#region public static methods and variables
	public static int	GetiOSLanguage()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			return _DeviceLanguageInit();
		}
		else
		{
			// No native call is made here.
			return 0;
		}
	}
	#endregion
}
