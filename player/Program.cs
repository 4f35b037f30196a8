// The start: boots the launch scene (or the scene named on the command line) and reads a person's
// commands, one a line, until quit or the game ends.
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// a second argument: the seconds to run before the first command (20 at most by default)
			Runner.Boot(args.Length > 0 ? args[0] : "LanchPage", args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 20);
			string line;
			while (!UnityEngine.Application.QuitRequested && (line = Console.ReadLine()) != null)
				if (!Runner.Command(line)) break;
			return 0;
		}
	}
}
