using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using WELSAVEX;
using Xunit;

public class DeviceTests : IClassFixture<WeatherServerFixture>
{
	static void SetDevice(string timeStamp)
	{
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\WeatherTray\\"))
		{
			key.SetValue("Device_Connected", "1");
			key.SetValue("TimeStamp", timeStamp);
			key.SetValue("Device_Option", "000");
			key.SetValue("Scroll_Completed", "1");
		}
	}

	/// <summary>
	/// Calls the Timer's protected OnTick through reflection, so the loop handler runs at once and
	/// synchronously instead of after the timer's interval.
	/// </summary>
	static void Tick(WELSAVEXConnectForm window)
	{
		typeof(Timer).GetMethod("OnTick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(Launch.Get<Timer>(window, "loopMessageTimer"), new object[] { EventArgs.Empty });
	}

	[Fact]
	public void LoopTickWritesFrameForFreshDeviceAndNothingForStaleOne()
	{
		string dir = Launch.Folder("countryId", "IT", "locationId", "ITXX0002", "selectedNewsId", "SPORT",
			"degreeFormat", "f", "timeFormat", "ampm", "personalmessage", "hello");
		string frameFile = Path.Combine(dir, "Weather.bin");
		Launch.Start((launcher, window) =>
		{
			// The launched device driver stays, halted, so the loop finds it and the test drives the device.
			foreach (Process tray in Launch.Get<ArrayList>(launcher, "launchedProcesses"))
				Process.Start("kill", "-STOP " + tray.Id).WaitForExit();
			var trayIcon = Launch.Get<NotifyIcon>(launcher, "notifyIcon1");

			// A timestamp of now stands for a device that has just reported, which the test
			// expects to count as connected.
			SetDevice(DateTime.Now.ToString("yyyyMMdd HH:mm:ss"));
			Tick(window);
			Assert.Same(Launch.Get<Icon>(launcher, "connectedIcon"), trayIcon.Icon);
			byte[] frame = File.ReadAllBytes(frameFile);
			Assert.Equal(512, frame.Length);
			// Byte 5 is 0xC1 for the ampm format and byte 12 is 1 for Fahrenheit. The values
			// follow WeatherServer's Degrees: 4 gives 4*9/5.0+32 = 39.2, rounded to 39; 12 gives
			// 53.6, rounded to 54; and 9 gives 48.2, rounded to 48. These match the 4, 12 and 9
			// that ServerTests reads for ITXX0002, and each value is followed by a 0 sign byte.
			Assert.Equal(new byte[] { 0xC1, 1, 1, 39, 0, 54, 0, 48, 0 }, new[] { frame[5], frame[12], frame[13], frame[14], frame[15], frame[16], frame[17], frame[18], frame[19] });
			// The personal message comes first, then the news texts, each upper-cased and followed
			// by three spaces.
			string text = "HELLO   LOCAL TEAM WINS THE CUP FINAL.   MARATHON RECORD BROKEN BY TWO SECONDS.   ";
			Assert.Equal(text, System.Text.Encoding.ASCII.GetString(frame, 45, text.Length));
			// The stored length counts one byte past the text, the terminating NUL that
			// LibraryTests' Text checks.
			Assert.Equal(text.Length + 1, frame[43] + 256 * frame[44]);

			File.Delete(frameFile);
			// A timestamp 90 seconds old is expected to count as a stale device, so the tick
			// writes no frame.
			SetDevice(DateTime.Now.AddSeconds(-90).ToString("yyyyMMdd HH:mm:ss"));
			Tick(window);
			Assert.False(File.Exists(frameFile));
			Assert.Same(Launch.Get<Icon>(launcher, "disconnectedIcon"), trayIcon.Icon);
		});
	}

	[Fact]
	public void ExitEndsLaunchedProcessesAndWritesExitRegistryValues()
	{
		Launch.Folder("countryId", "IT", "locationId", "ITXX0001");
		// Run is used instead of Start because this test calls ApplicationExit itself and checks
		// what follows it.
		Launch.Run(() =>
		{
			var launcher = new LauncherForm();
			launcher.Show();
			// A copy is taken so that the checks after ApplicationExit look at the processes
			// started at launch, whatever the launcher's own list holds by then.
			var launched = (ArrayList)Launch.Get<ArrayList>(launcher, "launchedProcesses").Clone();
			Assert.Single(launched);
			Assert.False(((Process)launched[0]).HasExited);
			launcher.ApplicationExit();
			Assert.True(((Process)launched[0]).WaitForExit(5000));
			Assert.Equal("0", Launch.Registry("Device_Connected"));
		});
	}
}
