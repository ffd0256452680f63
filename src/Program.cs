/*
 * Starts the tool. It checks that Steam is running, makes sure steam_appid.txt exists, initialises
 * the API, wires the native wrappers into a Workshop and runs the command. The WorkshopError value
 * becomes the process exit code. ResultIdAttribute tags each result struct with the callback id
 * that result polling asks for.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SteamTest.SteamAPI;
using System.IO;

namespace SteamTest
{
	class Program
	{
		static int Main(string[] args)
		{
			var run = Entry(new CommandLineArgs(args));
			run.Wait();

			return (int)run.Result;
		}

		static async Task<WorkshopError> Entry(CommandLineArgs args)
		{
			if (!SteamAPIInterop.SteamAPI_IsSteamRunning())
				return WorkshopError.NotRunning;

			if (!File.Exists("steam_appid.txt"))
			{
				// Written before SteamAPI_Init so the file is present when initialisation runs.
				// The same id is given to Workshop below.
				File.WriteAllText("steam_appid.txt", "367670");
			}

			try
			{
				if (!SteamAPIInterop.SteamAPI_Init())
					return WorkshopError.FailInit;

				var workshop = new Workshop(367670,
					new CSteamUGC(SteamAPIInterop.SteamUGC(), SteamAPIInterop.SteamRemoteStorage()),
					new SteamUtils(SteamAPIInterop.SteamUtils()));

				var output = new ConsoleCommandOutput();

				var handler = new CommandHandler(workshop, output);

				return await handler.Execute(args);
			}
			catch (APICallFailedException ex)
			{
				Console.Error.Write(ex.ErrorCode.ToString());
				return CommandHandler.MakeBadResult(EResult.k_EResultRemoteCallFailed);
			}
		}
	}
	
	public class ResultIdAttribute : Attribute
	{
		public ResultIdAttribute(int id)
		{
			Id = id;
		}

		public int Id { get; set; }

		/// <summary>
		/// Returns -1 when T carries no ResultId, which WaitForAPICall treats as a mismatched
		/// callback.
		/// </summary>
		public static int GetResultId<T>()
		{
			var attr = typeof(T).GetCustomAttributes(typeof(ResultIdAttribute), false).FirstOrDefault() as ResultIdAttribute;

			if (attr != null)
				return attr.Id;

			return -1;
		}
	}
}
