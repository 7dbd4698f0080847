using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WELSAVEX;
using Xunit;

public class ServerTests : IClassFixture<WeatherServerFixture>
{
	readonly WeatherServerFixture server;

	public ServerTests(WeatherServerFixture server)
	{
		// xUnit creates the fixture once per class, so every test here talks to the same server
		// process.
		this.server = server;
	}

	[Fact]
	public void FetchFillsMessageBoxAndMovesAnsweringServerFirst()
	{
		Launch.Folder("countryId", "IT", "locationId", "ITXX0002", "selectedNewsId", "WORLD", "selectedIndexList", "|Dow Jones|",
			"serverURL", "127.0.0.1:1;127.0.0.1:8123", "connectinterval", "30");
		Launch.Start((launcher, window) =>
		{
			var box = Launch.Get<WELSAVEXMessageBox>(window, "msgBox");
			box.refreshMsgToLoopMsg(true);
			// WeatherServer builds each WEATHER line from the city record's "low high code"
			// columns and adds TEMP only on day 0. It converts degrees only when LUNIT is "f".
			Assert.Equal(new[] { "4", "12", "^cloud^", "9" }, new[] { box.GetWeather("WEATHER0").TemperatureLow,
				box.GetWeather("WEATHER0").TemperatureHigh, box.GetWeather("WEATHER0").DisplayCode, box.GetWeather("WEATHER0").TemperatureCurrent });
			// WEATHER4 is the fifth and last day that WeatherServer sends.
			Assert.Equal("11", box.GetWeather("WEATHER4").TemperatureHigh);
			Assert.Contains("Content:Markets open higher in Asia.", box.GetMessageListing());
			Assert.Contains("Content:Dow Jones: 38500", box.GetMessageListing());
			// The configured 30 is not what the timer gets: the window is expected to take the
			// server's ADMIN INTERVAL in seconds instead, as 2 giving 2000 shows below.
			Assert.Equal(60000, Launch.Get<Timer>(window, "connectServerTimer").Interval);
			Assert.Equal("127.0.0.1:8123;127.0.0.1:1", Launch.Config("serverURL"));
		});

		// A server answering the documented ADMIN line, whose entries put an INTERVAL of 0, with a one-minute timeout.
		Directory.CreateDirectory(Path.Combine(server.Files, "admin"));
		// The path /admin/GetMessageServer.aspx is not WeatherServer's exact path, so the request
		// falls through to static files and gets this text whatever the query is. The two lines
		// are joined by "\n".
		File.WriteAllText(Path.Combine(server.Files, "admin", "GetMessageServer.aspx"),
			"|ADMIN||INTERVAL||2||WEATHER||INTERVAL||2||MESSAGE||INTERVAL||0||LOG||0|\n|WEATHER0||DAY||0||LOW||1||HIGH||2||CODE||^sun^||TEMP||1|");
		Launch.Folder("countryId", "IT", "locationId", "ITXX0002", "serverURL", "127.0.0.1:8123/admin", "requestTimeout", "60000");
		Launch.Start((launcher, window) =>
		{
			var box = Launch.Get<WELSAVEXMessageBox>(window, "msgBox");
			box.refreshMsgToLoopMsg(true);
			Assert.Equal("2", box.GetWeather("WEATHER0").TemperatureHigh);
			// The ADMIN INTERVAL of 2 is expected to set 2000 ms, rather than the zero entries or
			// the 60000 ms request timeout.
			Assert.Equal(2000, Launch.Get<Timer>(window, "connectServerTimer").Interval);
		});
	}

	[Fact]
	public void ChangeSettingsSavesChoicesStartsTheLoopAndCancelWritesNothing()
	{
		Launch.Folder();
		// An empty config is expected to make the window ask for a location in a modal dialog,
		// which is answered OK.
		Launch.AnswerDialog(DialogResult.OK);
		Launch.Start((launcher, window) =>
		{
			Launch.Click(window, "btnChangeLocation");
			var countries = Launch.Get<ComboBox>(window, "cboSelectCountry");
			var cities = Launch.Get<ComboBox>(window, "cboSelectLocation");
			// Both lists come from WeatherServer: COUNTRY_LIST for the countries, then CITY_LIST
			// with the first country's id.
			Assert.Equal(new[] { "Italy", "France" }, countries.Items.Cast<string>());
			Assert.Equal(new[] { "Rome", "Milan", "Turin" }, cities.Items.Cast<string>());
			// Changing the country is expected to request that country's cities and refill the
			// city list synchronously.
			countries.SelectedIndex = 1;
			Assert.Equal(new[] { "Paris", "Nice" }, cities.Items.Cast<string>());
			cities.SelectedIndex = 1;
			Launch.Get<ComboBox>(window, "cboSelectNews").SelectedIndex = 2;
			Launch.Get<RadioButton>(window, "radioButtonDegF").Checked = true;
			Launch.Get<RadioButton>(window, "radampm").Checked = true;
			Launch.Get<TextBox>(window, "txtPerMsg").Text = "Hello";
			Launch.Click(window, "btnLocationChangeDone");
			string[] saved = { "countryId", "countryDesc", "locationId", "locationDesc", "selectedNewsId", "degreeFormat", "timeFormat", "personalmessage" };
			// City index 1 under France is Nice, with id FRXX0002, and news index 2 is SPORT.
			// Saving writes all eight values and starts the loop timer.
			Assert.Equal(new[] { "FR", "France", "FRXX0002", "Nice", "SPORT", "f", "ampm", "Hello" }, saved.Select(Launch.Config));
			Assert.True(Launch.Get<Timer>(window, "loopMessageTimer").Enabled);

			Launch.Click(window, "btnChangeLocation");
			countries.SelectedIndex = 0;
			Launch.Get<RadioButton>(window, "radioButtonDegC").Checked = true;
			Launch.Get<TextBox>(window, "txtPerMsg").Text = "Other";
			Launch.Click(window, "btnLocationChangeCancel");
			// Cancel is expected to discard the country, unit and message changes, leaving the
			// saved values as they were.
			Assert.Equal(new[] { "FR", "France", "FRXX0002", "Nice", "SPORT", "f", "ampm", "Hello" }, saved.Select(Launch.Config));
		});
	}

	[Fact]
	public void OptionsListsIndexesAndSavesTheCheckedOnes()
	{
		Launch.Folder("countryId", "IT", "locationId", "ITXX0001");
		Launch.Start((launcher, window) =>
		{
			Launch.Click(window, "btnSelectIndex");
			var indexes = Launch.Get<CheckedListBox>(window, "indexCheckList");
			Assert.Equal(new[] { "Dow Jones", "FTSE 100", "Nikkei 225" }, indexes.Items.Cast<string>());
			indexes.SetItemChecked(0, true);
			indexes.SetItemChecked(2, true);
			Launch.Click(window, "btnSelectIndexDone");
			// The checked items are saved in list order, each wrapped in bars: items 0 and 2 give
			// the two bar-wrapped names.
			Assert.Equal("|Dow Jones||Nikkei 225|", Launch.Config("selectedIndexList"));
		});
	}

	[Fact]
	public void ChoosingLanguageWritesItAndRelabelsBothWindows()
	{
		Launch.Folder("countryId", "IT", "locationId", "ITXX0001");
		Launch.Start((launcher, window) =>
		{
			// Setting SelectedItem fires the change handler synchronously, so the config and both
			// titles can be checked right away.
			Launch.Get<ComboBox>(window, "selLanguage").SelectedItem = "FR";
			Assert.Equal("FR", Launch.Config("language"));
			Assert.Equal("Station météo Internet", window.Text);
			Assert.Equal("Lanceur de la station météo", launcher.Text);
		});
	}

	[Fact]
	public void SoftwareUpdateDownloadsNewListOnceAndNotAListWithAFailedFile()
	{
		string dir = Launch.Folder("countryId", "IT", "locationId", "ITXX0001");
		Directory.CreateDirectory(Path.Combine(server.Files, "update", "files"));
		// The list's first line is its id. Each later line holds a target name and a path under
		// the update folder, separated by a tab.
		File.WriteAllText(Path.Combine(server.Files, "update", "list.txt"), "U7\nnew.txt\tfiles/new.txt");
		File.WriteAllText(Path.Combine(server.Files, "update", "files", "new.txt"), "v7");
		string downloaded = Path.Combine(dir, "Updates", "new.txt");
		// The first run downloads into Updates and logs |U7|. The second run finds U7 already
		// logged, so it downloads nothing.
		for (int run = 0; run < 2; run++)
		{
			Launch.Start((launcher, window) =>
			{
				// The timer must start before the click, because Click blocks inside the modal
				// box's message loop and the timer closes the box from that loop.
				Launch.AnswerDialog(DialogResult.OK);
				Launch.Click(launcher, "btnSoftwareUpdate");
			});
			Assert.Equal(run == 0, File.Exists(downloaded));
			Assert.Equal("|U7|\n", File.ReadAllText(Path.Combine(dir, "updateLog.txt")));
			// Deleting the download lets the second run show that nothing new arrives.
			File.Delete(downloaded);
		}

		// A list with a file the server lacks is reported as failed and not logged, so it is tried again.
		File.WriteAllText(Path.Combine(server.Files, "update", "list.txt"), "U8\nnew.txt\tfiles/new.txt\ngone.txt\tfiles/gone.txt");
		Launch.Start((launcher, window) =>
		{
			// Two boxes are expected here. The using statement disposes the timer, which stops it
			// even if fewer boxes appear.
			using (Launch.AnswerDialog(DialogResult.OK, 2))
				Launch.Click(launcher, "btnSoftwareUpdate");
		});
		// The log still holds only U7, so U8 would be tried again on the next update.
		Assert.Equal("|U7|\n", File.ReadAllText(Path.Combine(dir, "updateLog.txt")));
	}
}
