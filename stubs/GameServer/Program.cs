// A stand-in for the game's web services, which cannot be had: runs GameServer until Ctrl+C or SIGTERM.
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

internal static class Program {
	private static int Main() {
		GameServer server = new GameServer();
		server.Log = Console.Out;
		try {
			server.Start();
		} catch (HttpListenerException e) {
			Console.Error.WriteLine("Cannot listen on {0}: {1}", string.Join(" ", server.Prefixes), e.Message);
			return 1;
		}
		Console.WriteLine("Listening on {0} (Ctrl+C to stop)", string.Join(" ", server.Prefixes));

		using (ManualResetEvent stopped = new ManualResetEvent(false))
		using (PosixSignalRegistration sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stopped.Set(); }))
		using (PosixSignalRegistration sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stopped.Set(); })) {
			stopped.WaitOne();
		}
		server.Stop();
		Console.WriteLine("Stopped");
		return 0;
	}
}
