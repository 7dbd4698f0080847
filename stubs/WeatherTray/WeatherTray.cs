// Stand-in for the device driver program WeatherTray and the USB weather clock it drives.
// About once a second it writes the device's registry values under HKEY_CURRENT_USER\SOFTWARE\WeatherTray\
// (Device_Option is "000", or the first command-line argument). When Weather.bin appears in its
// working folder it reads the 512 slots, prints what the clock would show, appends that line to
// WeatherTray.log, and deletes the file, as the device does once it has taken a frame.
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;

static class WeatherTray
{
	static void Main(string[] args)
	{
		string option = args.Length > 0 ? args[0] : "000";
		while (true)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\WeatherTray\\"))
			{
				key.SetValue("Device_Connected", "1");
				key.SetValue("TimeStamp", DateTime.Now.ToString("yyyyMMdd HH:mm:ss"));
				key.SetValue("Device_Option", option);
				key.SetValue("Scroll_Completed", "1");
			}
			if (File.Exists("Weather.bin"))
			{
				byte[] slot = File.ReadAllBytes("Weather.bin");
				string line = DateTime.Now.ToString("HH:mm:ss") + " " + ((slot[5] & 1) == 0 ? "24h" : "12h") + " " + ((slot[12] & 1) == 0 ? "C" : "F")
					+ " pattern=" + Convert.ToString(slot[13], 2).PadLeft(8, '0')
					+ " low=" + Signed(slot, 14) + " high=" + Signed(slot, 16) + " now=" + Signed(slot, 18)
					+ " text=\"" + new string(Array.ConvertAll(slot, b => (char)b), 45, slot[43] + 256 * slot[44] - 1) + "\"";
				Console.WriteLine(line);
				File.AppendAllText("WeatherTray.log", line + Environment.NewLine);
				File.Delete("Weather.bin");
			}
			Thread.Sleep(1000);
		}
	}

	static string Signed(byte[] slot, int at)
	{
		return (slot[at + 1] == 1 ? "-" : "") + slot[at];
	}
}
