/*
 * Dispatches a parsed command name to one workshop operation and turns the outcome into a
 * WorkshopError code. Execute picks the handler from the first argument. Each handler checks its
 * string arguments, awaits the matching IWorkshop call, and maps any native result other than OK
 * through MakeBadResult. Data meant for the caller, such as item ids and install folders, goes to
 * the ICommandOutput sink, not into the return value.
 */
using System;
using System.Threading.Tasks;
using SteamTest.SteamAPI;
using System.IO;

namespace SteamTest
{
	public class CommandHandler
	{
		readonly IWorkshop workshop;
		readonly ICommandOutput output;

		public CommandHandler(IWorkshop workshop, ICommandOutput output)
		{
			this.workshop = workshop;
			this.output = output;
		}

		public async Task<WorkshopError> Execute(params string[] args)
		{
			return await Execute(new CommandLineArgs(args));
		}

		public async Task<WorkshopError> Execute(CommandLineArgs args)
		{
			// A missing argument comes back from the indexer as null instead of throwing, so a
			// short command line reaches its handler with null values. An unknown or absent
			// command name falls through to BadArguments.
			switch (args[0])
			{
				case "list":
					return ListCommand();

				case "create":
					return await CreateCommand(args[1], args[2], args[3]);

				case "submit":
					return await SubmitCommand(args[1], args[2], args[3], args[4]);

				case "unsubscribe":
					return await UnsubscribeCommand(args[1]);

				case "delete":
					return await DeleteCommand(args[1]);
			}

			return WorkshopError.BadArguments;
		}

		/// <summary>
		/// Reads at most 256 subscribed ids, because the buffer length is the cap passed to the
		/// native call. It writes one id,folder line for each item that has an install folder and
		/// skips items with none.
		/// </summary>
		public WorkshopError ListCommand()
		{
			const int MAX_COUNT = 256;

			var items = new ulong[MAX_COUNT];

			var count = workshop.GetSubscribedItems(items);

			for (var i = 0; i < count; ++i)
			{
				var id = items[i];
				var folder = workshop.GetInstallFolder(id);

				if (folder != null)
					output.WriteOutput(id + "," + folder);
			}

			return WorkshopError.None;
		}

		public async Task<WorkshopError> CreateCommand(string title, string imagePath, string message)
		{
			// A missing preview file is dropped rather than rejected, so the item is created
			// without a preview.
			if (!File.Exists(imagePath))
				imagePath = null;

			var createResult = await workshop.CreateItem();

			if (createResult.m_eResult != EResult.k_EResultOK)
				return MakeBadResult(createResult.m_eResult);

			// The new id is written before the details are set, so the caller learns it even when
			// the following update fails.
			output.WriteOutput(createResult.m_nPublishedFileId.ToString());

			var submitResult = await workshop.UpdateItemDetails(
				createResult.m_nPublishedFileId, title, imagePath, message ?? "");

			if (submitResult.m_eResult != EResult.k_EResultOK)
				return MakeBadResult(submitResult.m_eResult);

			return WorkshopError.None;
		}

		public async Task<WorkshopError> SubmitCommand(string itemIdStr, string contentFolder, string imagePath, string message)
		{
			ulong itemId;
			if (!ulong.TryParse(itemIdStr, out itemId))
				return WorkshopError.BadArguments;

			// The content folder must exist, unlike the preview image, which is optional.
			if (!Directory.Exists(contentFolder))
				return WorkshopError.BadArguments;

			if (!File.Exists(imagePath))
				imagePath = null;

			var result = await workshop.SubmitItemUpdate(itemId, contentFolder, imagePath, message ?? "");

			if (result.m_eResult != EResult.k_EResultOK)
				return MakeBadResult(result.m_eResult);

			return WorkshopError.None;
		}

		public async Task<WorkshopError> UnsubscribeCommand(string itemIdStr)
		{
			ulong itemId;
			if (!ulong.TryParse(itemIdStr, out itemId))
				return WorkshopError.BadArguments;

			var result = await workshop.Unsubscribe(itemId);

			if (result.m_eResult != EResult.k_EResultOK)
				return MakeBadResult(result.m_eResult);

			return WorkshopError.None;
		}

		public async Task<WorkshopError> DeleteCommand(string itemIdStr)
		{
			ulong itemId;
			if (!ulong.TryParse(itemIdStr, out itemId))
				return WorkshopError.BadArguments;

			var result = await workshop.DeleteItem(itemId);

			if (result.m_eResult != EResult.k_EResultOK)
				return MakeBadResult(result.m_eResult);

			return WorkshopError.None;
		}

		/// <summary>
		/// Packs the native result into the bits above the low byte and keeps BadResult in the low
		/// byte, so one integer carries both. For example, an EResult of value 2 gives (2 &lt;&lt;
		/// 8) | 6 = 518.
		/// </summary>
		public static WorkshopError MakeBadResult(EResult result)
		{
			const int RESULT_SHIFT = 8;
			const int BAD_RESULT = (int)WorkshopError.BadResult;

			return (WorkshopError)(((int)result << RESULT_SHIFT) | BAD_RESULT);
		}
	}
}
