using System;
using System.Threading.Tasks;

namespace SteamTest.SteamAPI;

/// <summary>
/// Raw API for SteamUGC
/// </summary>
public interface ISteamUGC
{
	/// <summary>
	/// Native pointer to the underlying interface; every other member here is expected to act
	/// through it, so it must stay valid for the lifetime of this wrapper.
	/// </summary>
	nint GetIntPtr();

	/// <summary>
	/// <para>creates a new workshop item with no content attached yet</para>
	/// </summary>
	ulong CreateItem(uint nConsumerAppId, EWorkshopFileType eFileType);
	
	/// <summary>
	/// <para>update an existing workshop item</para>
	/// <para>note that all metadata in the UGCUpdateHandle_t must be set, not only things that need to be changed</para>
	/// </summary>
	ulong StartItemUpdate(uint nConsumerAppId, ulong nPublishedFileID);
	
	/// <summary>
	/// <para>change these things on an item</para>
	/// </summary>
	bool SetItemTitle(ulong handle, string pchTitle);
	/// <summary>
	/// Like the other setters, this only stages a change on the update handle and returns whether
	/// it was accepted; nothing reaches the server until SubmitItemUpdate is called with the same
	/// handle.
	/// </summary>
	bool SetItemDescription(ulong handle, string pchDescription);

	/// <summary>
	/// <para>changes the content folder used to generate the content manifest for an item</para>
	/// </summary>
	bool SetItemContent(ulong handle, string pszContentFolder);

	/// <summary>
	/// <para>sets a new image / video preview file for an item, which should already be uploaded to UGC</para>
	/// </summary>
	bool SetItemPreview(ulong handle, string pszPreviewFile);

	/// <summary>
	/// <para>commit update process, returns a handle to track update progress</para>
	/// </summary>
	ulong SubmitItemUpdate(ulong handle, string pchChangeNote);

	/// <summary>
	/// <para>unsubscribe from a workshop item. This will result in the content being</para>
	/// <para>deleted and reclaimed by Steam if there are no remaining subscriptions.</para>
	/// </summary>
	ulong UnsubscribeItem(ulong nPublishedFileID);
	
	/// <summary>
	/// <para>return the number of subscribed workshop items</para>
	/// </summary>
	uint GetNumSubscribedItems();

	/// <summary>
	/// <para>get list of subscribed workshop items, returns number actually written</para>
	/// </summary>
	uint GetSubscribedItems(ulong[] pvecPublishedFileID);

	/// <summary>
	/// <para>get info about an item the user is subscribed to</para>
	/// </summary>
	bool GetItemInstallInfo(ulong nPublishedFileID, out ulong punSizeOnDisk, byte[] pchFolder, uint cchFolderSize, out uint punTimeStamp);

	/// <summary>
	/// <para>Deletes the item without prompting the user.</para>
	/// </summary>
	ulong DeleteItem(ulong nPublishedFileID);
}


/// <summary>
/// Raw API for SteamUtils
/// </summary>
public interface ISteamUtils
{
	/// <summary>
	/// <para>checks if a specific API call has completed</para>
	/// <para>if the call has completed, the bFailed flag signifies whether the call has failed (network error, out of memory, etc)</para>
	/// <para>note that the API call must have had a chance to complete and the results retrieved before its callResult is unregistered.</para>
	/// </summary>
	bool IsAPICallCompleted(ulong hSteamAPICall, out bool pbFailed);

	/// <summary>
	/// <para>gets the reason for an API call failure, if any</para>
	/// </summary>
	ESteamAPICallFailure GetAPICallFailureReason(ulong hSteamAPICall);

	/// <summary>
	/// <para>get the data from a completed async API call. returns false if specified SteamAPICall_t is not completed</para>
	/// <para>or there is a mismatch between cubCallback and the size of the expected callback, in which case the call failure</para>
	/// <para>reason will be set to k_ESteamAPICallFailureMismatchedCallback</para>
	/// <para>CallResult object types may define a new function call with a typesafe wrapper to retrieve their data</para>
	/// </summary>
	bool GetAPICallResult(ulong hSteamAPICall, nint pCallback, int cubCallback, int iCallbackExpected, out bool pbFailed);

	/// <summary>
	/// <para>waits for an async API call to complete and returns its result</para>
	/// </summary>
	Task<T> WaitForAPICall<T>(ulong apiCall, T result) where T : struct, IResult;
}
