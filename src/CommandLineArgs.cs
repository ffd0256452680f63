/*
 * Holds the argument list with response-file expansion: an argument starting with @ is replaced by
 * the lines of the named file. Lookups past either end return null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SteamTest
{
	public class CommandLineArgs
	{
		readonly List<string> args;
		public CommandLineArgs(string[] args)
		{
			this.args = new List<string>();
			for (var i = 0; i < args.Length; ++i)
			{
				// A missing or unreadable file drops the argument without any error.
				if (args[i] != null && args[i].StartsWith("@"))
					try
					{
						var file = args[i].Substring(1);
						if (File.Exists(file))
							this.args.AddRange(File.ReadAllLines(file));
					} catch {}
				else
					this.args.Add(args[i]);
			}
		}

		public string this[int i]
		{
			get { if (i >= args.Count || i < 0) return null; return args[i]; }
		}

		public int Count
		{
			get { return args.Count; }
		}
	}
}
