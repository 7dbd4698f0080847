/*
 * Starts the launcher in fresh copies of the program folder and checks window titles, label
 * translation, restoring from the tray, and the handling of files waiting in Updates. Each test
 * gets its config through Launch.Folder, which also makes that copy the working directory.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WELSAVEX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LauncherTests
{
	[Fact]
	public void StartLoadsLabelsAndOpensWeatherWindowAskingForLocation()
	{
		string dir = Launch.Folder();
		Directory.Delete(Path.Combine(dir, "Updates"));
		// With no location configured, a modal dialog is expected to ask for one; AnswerDialog
		// closes it with OK from a timer.
		Launch.AnswerDialog(DialogResult.OK);
		Launch.Start((launcher, window) =>
		{
			Assert.True(window.Visible);
			Assert.Equal("Internet Weather Station", window.Text);
			Assert.Equal("Weather Station Launcher", launcher.Text);
			// A label missing from the translations is expected to come back as "???", not as an
			// exception or an empty string.
			Assert.Equal("???", launcher.getTranslateLabel("NoSuchLabel"));
			Assert.Equal("Quitter", launcher.getTranslateLabel("Exit", "FR"));
			Assert.Equal("0", Launch.Registry("Manual_Update"));
		});
	}

	[Fact]
	public void TrayRestoreShowsHiddenWeatherWindow()
	{
		Launch.Folder("locationId", "BAXX0001", "internetAccess", "N");
		Launch.Start((launcher, window) =>
		{
			window.Hide();
			Launch.Get<MenuItem>(launcher, "RestoreMI").PerformClick();
			Assert.True(window.Visible);
		});
	}

	[Fact]
	public void ProcessUpdateCopiesBacksUpAndEmptiesUpdates()
	{
		string dir = Launch.Folder("locationId", "BAXX0001", "internetAccess", "N");
		File.WriteAllText(Path.Combine(dir, "Updates", "new.txt"), "v2");
		Launch.Start((launcher, window) =>
		{
			Assert.Equal("v2", File.ReadAllText(Path.Combine(dir, "new.txt")));
			// The copied file is expected to be backed up under UpdateBackup in a folder named for
			// today's date in yyyyMMdd form.
			Assert.Equal("v2", File.ReadAllText(Path.Combine(dir, "UpdateBackup", DateTime.Now.ToString("yyyyMMdd"), "new.txt")));
			Assert.Empty(Directory.GetFiles(Path.Combine(dir, "Updates")));
			Assert.Contains("1 file(s) updated", Launch.Get<TextBox>(launcher, "txtMessage").Text);
		});
	}
}
