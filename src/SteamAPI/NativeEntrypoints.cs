/*
 * Declares the flat C entry points of the native library, each taking the interface instance
 * pointer first. Methods that return UInt64 start an asynchronous call and return its handle,
 * which is later polled through the ISteamUtils functions. Strings travel as null-terminated UTF-8
 * byte arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace SteamTest.SteamAPI
{
	// internal class NativeEntrypoints for calling into SteamAPI directly...
	internal class NativeEntrypoints
	{
		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		internal static extern UInt64 SteamAPI_ISteamUGC_CreateItem(
			IntPtr instancePtr, UInt32 nConsumerAppId, UInt32 eFileType);

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		internal static extern UInt64 SteamAPI_ISteamUGC_StartItemUpdate(
			IntPtr instancePtr, UInt32 nConsumerAppId, UInt64 nPublishedFileID);

		/// <summary>
		/// U1 marshals the return as a single byte, matching a one-byte native bool instead of the
		/// four-byte default.
		/// </summary>
		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool SteamAPI_ISteamUGC_SetItemTitle(
			IntPtr instancePtr, UInt64 handle, byte[] pchTitle);

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool SteamAPI_ISteamUGC_SetItemDescription(
			IntPtr instancePtr, UInt64 handle, byte[] pchDescription);

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool SteamAPI_ISteamUGC_SetItemContent(
			IntPtr instancePtr, UInt64 handle, byte[] pszContentFolder);

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool SteamAPI_ISteamUGC_SetItemPreview(
			IntPtr instancePtr, UInt64 handle, byte[] pszPreviewFile);

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		internal static extern UInt64 SteamAPI_ISteamUGC_SubmitItemUpdate(
			IntPtr instancePtr, UInt64 handle, byte[] pchChangeNote);

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		internal static extern UInt64 SteamAPI_ISteamUGC_UnsubscribeItem(
			IntPtr instancePtr, UInt64 nPublishedFileID);

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		internal static extern UInt32 SteamAPI_ISteamUGC_GetNumSubscribedItems(
			IntPtr instancePtr);

		/// <summary>
		/// Fills up to cMaxEntries ids into the array and returns how many it wrote.
		/// </summary>
		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		internal static extern UInt32 SteamAPI_ISteamUGC_GetSubscribedItems(
			IntPtr instancePtr, UInt64[] pvecPublishedFileID, UInt32 cMaxEntries);

		/// <summary>
		/// Writes the install folder into pchFolder, using at most cchFolderSize bytes. It returns
		/// false when the item has no install info.
		/// </summary>
		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool SteamAPI_ISteamUGC_GetItemInstallInfo(
			IntPtr instancePtr, UInt64 nPublishedFileID, out UInt64 punSizeOnDisk, byte[] pchFolder,
			UInt32 cchFolderSize, out UInt32 punTimeStamp);

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		internal static extern UInt64 SteamAPI_ISteamRemoteStorage_DeletePublishedFile(
			IntPtr instancePtr, UInt64 unPublishedFileId);

		/// <summary>
		/// Returns whether the call has finished, with pbFailed set when it failed.
		/// </summary>
		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool SteamAPI_ISteamUtils_IsAPICallCompleted(
			IntPtr instancePtr, ulong hSteamAPICall, [MarshalAs(UnmanagedType.U1)] out bool pbFailed );

		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int SteamAPI_ISteamUtils_GetAPICallFailureReason(
			IntPtr instancePtr, ulong hSteamAPICall );

		/// <summary>
		/// Copies the finished call's result struct into the unmanaged buffer pCallback of
		/// cubCallback bytes. iCallbackExpected is the id that the struct type is tagged with.
		/// </summary>
		[DllImport("Steam_api", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool SteamAPI_ISteamUtils_GetAPICallResult(
			IntPtr instancePtr, ulong hSteamAPICall, IntPtr pCallback, int cubCallback, int iCallbackExpected, 
			[MarshalAs(UnmanagedType.U1)] out bool pbFailed );
	}
}
