/*
 * Defines the sink that command results are written to. The console version prefixes each line
 * with cc_out:, and the in-memory version keeps the lines in a list.
 */
using System;
using System.Collections.Generic;

namespace SteamTest
{
	public interface ICommandOutput
	{
		void WriteOutput(string output);
	}

	public class ConsoleCommandOutput : ICommandOutput
	{
		public void WriteOutput(string output)
		{
			Console.WriteLine("cc_out:" + output);
		}
	}

	public class InMemoryCommandOutput : ICommandOutput
	{
		public InMemoryCommandOutput()
		{
			Output = new List<string>();
		}

		public void WriteOutput(string output)
		{
			Output.Add(output);
		}

		public List<string> Output { get; private set; }
	}
}
