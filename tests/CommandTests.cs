/*
 * Runs the compiled program end to end: each test spawns it through dotnet, then checks its exit
 * code, its cc_out: lines and its error stream. Each test instance gets a fresh temp tree, which
 * Dispose removes, so ids and files never leak between tests. Ids from Create feed later submit,
 * list, unsubscribe and delete runs.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace SteamTest.Tests
{
	/// <summary>
	/// Runs the built program as a process against the Steam library's stand-in (stubs/steam_api.c),
	/// each test in a fresh STEAM_STUB_DIR and working folder.
	/// </summary>
	public class CommandTests : System.IDisposable
	{
		/// <summary>
		/// Root of the per-test tree; the stub, work and content folders all sit under it, so one
		/// recursive delete clears everything.
		/// </summary>
		readonly string folder = Directory.CreateTempSubdirectory("steamtest").FullName;
		readonly string stubDir;
		readonly string work;

		public CommandTests()
		{
			stubDir = Directory.CreateDirectory(Path.Combine(folder, "stub")).FullName;
			work = Directory.CreateDirectory(Path.Combine(folder, "work")).FullName;
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		(int code, string[] lines, string error) Run(params string[] args)
		{
			var start = new ProcessStartInfo("dotnet") { WorkingDirectory = work, RedirectStandardOutput = true, RedirectStandardError = true };
			start.ArgumentList.Add(typeof(CommandHandler).Assembly.Location);
			foreach (var arg in args)
				start.ArgumentList.Add(arg);
			start.Environment["STEAM_STUB_DIR"] = stubDir;

			using var process = Process.Start(start);
			var output = process.StandardOutput.ReadToEnd();
			var error = process.StandardError.ReadToEnd();
			process.WaitForExit();

			// Substring(7) drops the seven-character "cc_out:" prefix and TrimEnd removes a
			// carriage return, so "cc_out:42\r" becomes "42".
			var lines = output.Split('\n').Where(line => line.StartsWith("cc_out:")).Select(line => line.Substring(7).TrimEnd('\r')).ToArray();
			return (process.ExitCode, lines, error);
		}

		string Create(string title = "Item")
		{
			// no-preview.png is never written, so creation has to succeed without a readable
			// preview.
			var (code, lines, _) = Run("create", title, "no-preview.png", "note");
			Assert.Equal(0, code);
			return Assert.Single(lines);
		}

		string ContentFolder(string name)
		{
			return Directory.CreateDirectory(Path.Combine(folder, name)).FullName;
		}

		[Fact]
		public void CreatePrintsTheNewItemsId()
		{
			var first = Create();
			var second = Create();

			Assert.True(ulong.Parse(first) > 0);
			Assert.NotEqual(first, second);
		}

		[Fact]
		public void ListShowsSubmittedContentAndSkipsItemsWithout()
		{
			var withContent = Create();
			Create();
			var content = ContentFolder("content");
			File.WriteAllText(Path.Combine(folder, "preview.png"), "png");

			Assert.Equal(0, Run("submit", withContent, content, Path.Combine(folder, "preview.png"), "v1").code);

			var (code, lines, _) = Run("list");
			Assert.Equal(0, code);
			// list prints one "id,content folder" line per item; the second item got no content,
			// so it is absent.
			Assert.Equal(new[] { withContent + "," + content }, lines);
		}

		[Fact]
		public void SubmitToAnUnknownItemGivesBadResult()
		{
			// Id 999 was never created in this fresh stub folder, so submit exits with BadResult.
			Assert.Equal((int)WorkshopError.BadResult, Run("submit", "999", ContentFolder("content"), "none", "v1").code);
		}

		[Fact]
		public void UnsubscribeTakesTheItemOffTheList()
		{
			var id = Create();
			Run("submit", id, ContentFolder("content"), "none", "v1");

			Assert.Equal(0, Run("unsubscribe", id).code);

			Assert.Empty(Run("list").lines);
		}

		[Fact]
		public void DeleteRemovesTheItemSoASecondDeleteFails()
		{
			var id = Create();

			Assert.Equal(0, Run("delete", id).code);
			Assert.Equal((int)WorkshopError.BadResult, Run("delete", id).code);
		}

		[Fact]
		public void ArgumentsComeFromAnAtFile()
		{
			File.WriteAllLines(Path.Combine(work, "args.txt"), new[] { "create", "From a file", "none", "note" });

			// An @ argument is replaced by the lines of the named file, found here relative to the
			// working folder.
			var (code, lines, _) = Run("@args.txt");

			Assert.Equal(0, code);
			Assert.Single(lines);
		}

		[Fact]
		public void WithoutSteamRunningTheProgramExitsNotRunning()
		{
			// With the stub folder gone, the program reports NotRunning.
			Directory.Delete(stubDir);

			Assert.Equal((int)WorkshopError.NotRunning, Run("list").code);
		}

		[Fact]
		public void AnAppIdFileWithoutANumberFailsInit()
		{
			File.WriteAllText(Path.Combine(work, "steam_appid.txt"), "none");

			Assert.Equal((int)WorkshopError.FailInit, Run("list").code);
		}

		[Fact]
		public void AMismatchedAppIdFailsTheCallWithItsReason()
		{
			File.WriteAllText(Path.Combine(work, "steam_appid.txt"), "480");

			var (code, lines, error) = Run("create", "Item", "none", "note");

			Assert.Equal((int)WorkshopError.BadResult, code);
			Assert.Empty(lines);
			// Assert.Equal compares the whole error text, so nothing but the failure name may
			// appear there.
			Assert.Equal("k_ESteamAPICallFailureInvalidHandle", error);
		}
	}
}
