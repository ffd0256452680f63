/*
 * Checks rules in-process: how a platform result is packed into an error code, how @-file
 * arguments expand, that bad arguments are rejected early, and how strings convert to and from
 * zero-terminated UTF-8.
 */
using System.IO;
using System.Threading.Tasks;
using SteamTest.SteamAPI;
using Xunit;

namespace SteamTest.Tests
{
	public class RulesTests
	{
		[Fact]
		public void MakeBadResultPacksThePlatformResultAboveTheLowByte()
		{
			// 518 is 2 × 256 + 6, so the result 2 sits in the second byte and the low byte holds
			// 6.
			Assert.Equal((WorkshopError)518, CommandHandler.MakeBadResult((EResult)2));
			Assert.Equal(WorkshopError.BadResult, (WorkshopError)((int)CommandHandler.MakeBadResult(EResult.k_EResultRemoteCallFailed) & 0xFF));
		}

		[Fact]
		public void AtFileArgumentStandsForTheFilesLines()
		{
			var file = Path.GetTempFileName();
			File.WriteAllLines(file, new[] { "delete", "42" });

			// The missing file expands to nothing, which leaves three arguments; indexes outside
			// them give null.
			var args = new CommandLineArgs(new[] { "@" + file, "@" + file + ".missing", "last" });

			Assert.Equal(3, args.Count);
			Assert.Equal("delete", args[0]);
			Assert.Equal("42", args[1]);
			Assert.Equal("last", args[2]);
			Assert.Null(args[3]);
			Assert.Null(args[-1]);
		}

		[Theory]
		[InlineData("publish")]
		[InlineData("submit", "x1", ".")]
		[InlineData("submit", "1", "no/such/folder")]
		[InlineData("unsubscribe", "x1")]
		[InlineData("delete")]
		public async Task BadArgumentsReturnBeforeAnySteamCall(params string[] args)
		{
			var handler = new CommandHandler(null, new InMemoryCommandOutput());

			Assert.Equal(WorkshopError.BadArguments, await handler.Execute(args));
		}

		[Fact]
		public void StringsCrossAsZeroTerminatedUtf8()
		{
			Assert.Equal(new byte[] { 0x61, 0xC3, 0xA9, 0 }, Util.StringToUTF8Bytes("aé"));
			Assert.Equal(new byte[] { 0 }, Util.StringToUTF8Bytes(null));
			// Decoding stops at the first zero, so the trailing 0x62 is dropped.
			Assert.Equal("aé", Util.BytesToString(new byte[] { 0x61, 0xC3, 0xA9, 0, 0x62, 0 }));
		}
	}
}
