/*
 * Provides the workshop operations the command handler needs, on top of ISteamUGC and ISteamUtils.
 * Each asynchronous operation issues one native call that returns a call handle, then hands that
 * handle and a zeroed result struct to WaitForAPICall. Item updates follow a fixed order:
 * StartItemUpdate gives a handle, optional fields are set on it, and SubmitItemUpdate sends them
 * with the change note. WorkshopError values double as the process exit code.
 */
using SteamTest.SteamAPI;
using System.Threading.Tasks;

namespace SteamTest
{
	public enum WorkshopError
	{
		None = 0,
		NotRunning = 1,
		FailInit = 2,
		NotLoggedIn = 3,
		BadArguments = 4,
		NeedsToAcceptAgreement = 5,
		/// <summary>
		/// MakeBadResult keeps this value in the low byte and stores the native result above it.
		/// </summary>
		BadResult = 6,
		Timeout = 7,
	}

	public interface IWorkshop
	{
		int GetSubscribedItems(ulong[] items);
		string GetInstallFolder(ulong itemId);

		Task<CreateItemResult_t> CreateItem();

		Task<SubmitItemUpdateResult_t> SubmitItemUpdate(ulong itemId, string contentFolder, string imagePreviewPath, string message);
		Task<SubmitItemUpdateResult_t> UpdateItemDetails(ulong itemId, string title, string imagePreviewPath, string message);

		Task<RemoteStorageUnsubscribePublishedFileResult_t> Unsubscribe(ulong itemId);
		Task<RemoteStorageDeletePublishedFileResult_t> DeleteItem(ulong itemId);
	}

	class Workshop : IWorkshop
	{
		readonly uint appId;
		readonly ISteamUGC ugc;
		readonly ISteamUtils utils;

		public Workshop(uint appId, ISteamUGC ugc, ISteamUtils utils)
		{
			this.appId = appId;
			this.ugc = ugc;
			this.utils = utils;
		}

		public Task<CreateItemResult_t> CreateItem()
		{
			// Every item is created with the first workshop file type.
			var apiCall = ugc.CreateItem(appId, EWorkshopFileType.k_EWorkshopFileTypeFirst);

			return utils.WaitForAPICall(apiCall, new CreateItemResult_t());
		}

		public string GetInstallFolder(ulong itemId)
		{
			ulong size;
			uint timestamp;
			// The buffer size is passed as the limit, so the native side writes at most 2048
			// bytes.
			var bytes = new byte[2048];

			if (!ugc.GetItemInstallInfo(itemId, out size, bytes, (uint)bytes.Length, out timestamp))
				return null;

			return Util.BytesToString(bytes);
		}

		public int GetSubscribedItems(ulong[] items)
		{
			return (int)ugc.GetSubscribedItems(items);
		}

		public Task<SubmitItemUpdateResult_t> SubmitItemUpdate(ulong itemId, string contentFolder, string imagePreviewPath, string message)
		{
			var handle = ugc.StartItemUpdate(appId, itemId);

			// Null fields are left unset, so only the given parts of the item change.
			if (contentFolder != null)
				ugc.SetItemContent(handle, contentFolder);

			if (imagePreviewPath != null)
				ugc.SetItemPreview(handle, imagePreviewPath);

			var apiCall = ugc.SubmitItemUpdate(handle, message);

			return utils.WaitForAPICall(apiCall, new SubmitItemUpdateResult_t());
		}

		public Task<RemoteStorageUnsubscribePublishedFileResult_t> Unsubscribe(ulong itemId)
		{
			var apiCall = ugc.UnsubscribeItem(itemId);

			return utils.WaitForAPICall(apiCall, new RemoteStorageUnsubscribePublishedFileResult_t());
		}

		public Task<RemoteStorageDeletePublishedFileResult_t> DeleteItem(ulong itemId)
		{
			var apiCall = ugc.DeleteItem(itemId);

			return utils.WaitForAPICall(apiCall, new RemoteStorageDeletePublishedFileResult_t());
		}

		public Task<SubmitItemUpdateResult_t> UpdateItemDetails(ulong itemId, string title, string imagePreviewPath, string message)
		{
			var handle = ugc.StartItemUpdate(appId, itemId);

			if (title != null)
				ugc.SetItemTitle(handle, title);

			if (imagePreviewPath != null)
				ugc.SetItemPreview(handle, imagePreviewPath);

			var apiCall = ugc.SubmitItemUpdate(handle, message);

			return utils.WaitForAPICall(apiCall, new SubmitItemUpdateResult_t());
		}
	}
}
