using System.IO;

// dotnet run --project example -- SCRIPT
// Profiles (sc_profiles.txt) and settings (PlayerPrefs.txt) are kept in files under the current directory
// and last between runs, as on the phone: run from an empty directory for a first run.
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length != 1)
		{
			System.Console.Error.WriteLine("usage: dotnet run --project example -- SCRIPT");
			return 2;
		}
		if (!File.Exists(args[0]))
		{
			System.Console.Error.WriteLine("no such script: " + args[0]);
			return 2;
		}
		ScriptRunner.Run(File.ReadLines(args[0]), System.Console.Out);
		return 0;
	}
}
