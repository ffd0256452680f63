/*
 * Declares the global entry points used at start-up: the running and initialisation checks, and
 * the accessors for the interface pointers that SteamUtils and CSteamUGC wrap. Program calls these
 * accessors only after SteamAPI_Init succeeds.
 */
using System;
using System.Runtime.InteropServices;

namespace SteamTest.SteamAPI
{
	public class SteamAPIInterop
	{
		[DllImport("Steam_api", EntryPoint = "SteamAPI_Init")]
		internal static extern bool SteamAPI_Init();

		[DllImport("Steam_api", EntryPoint = "SteamAPI_IsSteamRunning")]
		internal static extern bool SteamAPI_IsSteamRunning();

		[DllImport("Steam_api", EntryPoint = "SteamUtils")]
		internal static extern IntPtr SteamUtils();

		[DllImport("Steam_api", EntryPoint = "SteamUGC")]
		internal static extern IntPtr SteamUGC();

		[DllImport("Steam_api", EntryPoint = "SteamRemoteStorage")]
		internal static extern IntPtr SteamRemoteStorage();
	}
}
