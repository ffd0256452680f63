/*
 * Mirrors the native result structs that asynchronous workshop calls deliver, and wraps the
 * content and remote-storage interface pointers behind ISteamUGC. Each result struct starts zeroed
 * and reports HasResult once m_eResult is non-zero, which is how WaitForAPICall knows the native
 * side has filled it in. CSteamUGC converts strings to null-terminated UTF-8 and forwards each
 * call to its NativeEntrypoints counterpart.
 */
using System;
using System.Runtime.InteropServices;

namespace SteamTest.SteamAPI
{
	// steam_api.h structure
	[ResultId(3403)]
	public struct CreateItemResult_t : IResult
	{
		/// <summary>
		/// Field order and sizes define the layout that Marshal copies to and from the native
		/// buffer, so reordering them would misread the result.
		/// </summary>
		public EResult m_eResult;
		public ulong m_nPublishedFileId;
		/// <summary>
		/// A one-byte bool, as in the native struct.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)]
		public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;

		/// <summary>
		/// Zero means the buffer has not been filled yet.
		/// </summary>
		public bool HasResult()
		{
			return m_eResult != 0;
		}
	}

	// steam_api.h structure
	[ResultId(3404)]
	public struct SubmitItemUpdateResult_t : IResult
	{
		public EResult m_eResult;
		[MarshalAs(UnmanagedType.U1)]
		public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;

		public bool HasResult()
		{
			return m_eResult != 0;
		}
	}

	// steam_api.h structure
	[ResultId(1315)]
	public struct RemoteStorageUnsubscribePublishedFileResult_t : IResult
	{
		public EResult m_eResult;
		public ulong m_nPublishedFileId;

		public bool HasResult()
		{
			return m_eResult != 0;
		}
	}

	// steam_api.h structure
	[ResultId(1311)]
	public struct RemoteStorageDeletePublishedFileResult_t : IResult
	{
		public EResult m_eResult;
		public ulong m_nPublishedFileId;

		public bool HasResult()
		{
			return m_eResult != 0;
		}
	}

	public class CSteamUGC : ISteamUGC
	{
		readonly IntPtr m_pSteamUGC;
		/// <summary>
		/// Used only by DeleteItem, which goes through remote storage instead of the content
		/// interface.
		/// </summary>
		readonly IntPtr m_pSteamRemoteStorage;

		public CSteamUGC(IntPtr steamUGC, IntPtr steamRemoteStorage)
		{
			this.m_pSteamUGC = steamUGC;
			this.m_pSteamRemoteStorage = steamRemoteStorage;
		}

		public IntPtr GetIntPtr() { return m_pSteamUGC; }

		public ulong CreateItem(uint nConsumerAppId, EWorkshopFileType eFileType)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_CreateItem(
				this.m_pSteamUGC, nConsumerAppId, (uint)eFileType);
		}

		public ulong StartItemUpdate(uint nConsumerAppId, ulong nPublishedFileID)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_StartItemUpdate(
				this.m_pSteamUGC, nConsumerAppId, nPublishedFileID);
		}

		public bool SetItemTitle(ulong handle, string pchTitle)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_SetItemTitle(
				this.m_pSteamUGC, handle, Util.StringToUTF8Bytes(pchTitle));
		}

		public bool SetItemDescription(ulong handle, string pchDescription)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_SetItemDescription(
				this.m_pSteamUGC, handle, Util.StringToUTF8Bytes(pchDescription));
		}

		public bool SetItemContent(ulong handle, string pszContentFolder)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_SetItemContent(
				this.m_pSteamUGC, handle, Util.StringToUTF8Bytes(pszContentFolder));
		}

		public bool SetItemPreview(ulong handle, string pszPreviewFile)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_SetItemPreview(
				this.m_pSteamUGC, handle, Util.StringToUTF8Bytes(pszPreviewFile));
		}

		public ulong SubmitItemUpdate(ulong handle, string pchChangeNote)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_SubmitItemUpdate(
				this.m_pSteamUGC, handle, Util.StringToUTF8Bytes(pchChangeNote));
		}

		public ulong UnsubscribeItem(ulong nPublishedFileID)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_UnsubscribeItem(
				this.m_pSteamUGC, nPublishedFileID);
		}

		public uint GetNumSubscribedItems()
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_GetNumSubscribedItems(
				this.m_pSteamUGC);
		}

		/// <summary>
		/// The array length is the maximum count, so the caller sizes the buffer to cap the result.
		/// </summary>
		public uint GetSubscribedItems(ulong[] pvecPublishedFileID)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_GetSubscribedItems(
				this.m_pSteamUGC, pvecPublishedFileID, (uint)pvecPublishedFileID.Length);
		}

		public bool GetItemInstallInfo(ulong nPublishedFileID,
			out ulong punSizeOnDisk, byte[] pchFolder, uint cchFolderSize,
			out uint punTimeStamp)
		{
			return NativeEntrypoints.SteamAPI_ISteamUGC_GetItemInstallInfo(
				this.m_pSteamUGC, nPublishedFileID, out punSizeOnDisk, pchFolder, cchFolderSize, out punTimeStamp);
		}

		/// <summary>
		/// Deletion returns a call handle from remote storage, which is answered by
		/// RemoteStorageDeletePublishedFileResult_t.
		/// </summary>
		public ulong DeleteItem(ulong nPublishedFileID)
		{
			return NativeEntrypoints.SteamAPI_ISteamRemoteStorage_DeletePublishedFile(
				this.m_pSteamRemoteStorage, nPublishedFileID);
		}
	}
}
