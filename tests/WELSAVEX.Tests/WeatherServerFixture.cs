/*
 * Starts WeatherServer under mono from the test output folder, serving a new temporary Files
 * folder. It waits until port 8123 accepts a connection, and on dispose it kills the process and
 * deletes that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>Runs the weather server stand-in on 127.0.0.1:8123, where the shipped settings point.</summary>
public class WeatherServerFixture : IDisposable
{
	public readonly string Files = Path.Combine(Path.GetTempPath(), "welsavex-files-" + Guid.NewGuid().ToString("N"));
	readonly Process server;

	public WeatherServerFixture()
	{
		Directory.CreateDirectory(Path.Combine(Files, "update"));
		server = Process.Start(new ProcessStartInfo("mono", "WeatherServer.exe 8123 " + Files)
		{
			WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
			UseShellExecute = false,
		});
		// The port is polled up to 100 times, 100 ms apart, about ten seconds in all, before the
		// fixture gives up.
		for (int i = 0; i < 100; i++)
		{
			try { new TcpClient("127.0.0.1", 8123).Close(); return; }
			catch (SocketException) { Thread.Sleep(100); }
		}
		throw new Exception("the weather server stand-in did not start");
	}

	public void Dispose()
	{
		server.Kill();
		Directory.Delete(Files, true);
	}
}
