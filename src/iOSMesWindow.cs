/*
 * Static wrappers over native message windows: a plain message, a wait message, and a two-button
 * choice. Each method forwards to its native counterpart only on an iPhone player and does nothing
 * elsewhere. CheckMessageEnd is the only method that returns a value.
 */
using UnityEngine;
using System.Runtime.InteropServices; // DllImportAttribute

public class iOSMesWindow  {
	#region public methods and variables
	#endregion

	#region private methods and variables
	/// <summary>
	/// These entry points are bound to the app binary itself through "__Internal", so they resolve
	/// only in an iOS player build.
	/// </summary>
	[DllImport("__Internal")] private static extern void MesWindowInit();
	[DllImport("__Internal")] private static extern void SetMesWindow(string title, string mes);
	[DllImport("__Internal")] private static extern int CheckMesWindowEnd();
	[DllImport("__Internal")] private static extern void MesWindowRelease();
	[DllImport("__Internal")] private static extern void MesWindowClr();
	[DllImport("__Internal")] private static extern void SetWaitMesWindow(string title, string mes);
	[DllImport("__Internal")] private static extern void EndWaitMesWindow();
	[DllImport("__Internal")] private static extern void SetMesSelect(string title, string mes, string ok, string cancel);

	#endregion //private

	#region public static methods and variables

	public static void Initialize()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			MesWindowInit();
		}
	}

	public static void SetMessage(string title, string mes)
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			SetMesWindow(title, mes);
		}
	}

	public static void MessageClr()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			MesWindowClr();
		}
	}

	/// <summary>
	/// The native result is passed through unchanged.
	/// </summary>
	public static int CheckMessageEnd()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			return CheckMesWindowEnd();
		}
		else
		{
			// Off-device there is no window, so this returns 1 at once rather than a native
			// result.
			return 1;
		}
	}

	public static void SetWaitMessage(string title, string mes)
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			SetWaitMesWindow(title, mes);
		}
	}
	
	/// <summary>
	/// Nothing here tracks whether SetWaitMessage was called first; the call is simply forwarded.
	/// </summary>
	public static void EndWaitMessage()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			EndWaitMesWindow();
		}
	}

	public static void MesRelease()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			MesWindowRelease();
		}
	}
	
	/// <summary>
	/// The ok and cancel strings go to native code unchanged along with the title and message.
	/// </summary>
	public static void SetMessageSelect(string title, string mes, string ok, string cancel)
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			SetMesSelect(title, mes, ok, cancel);
		}
	}
	#endregion
}
