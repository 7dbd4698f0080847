/*
 * Unit tests of library classes that need no running forms. They cover Location lookups and its
 * wrapping city cursor, toPCFormat notations, message listing, and building a device frame from a
 * message box. They also cover JsListToArray, DataTable sorting and row copying, and
 * ValueDescPairList. Box builds a message box with one fixed weather line, numbered MSG lines and
 * the personal message "hi". Text checks and reads the frame's text field.
 */
using System;
using WELSAVEX;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void LocationKeepsCitiesAndIdsPerCountry()
	{
		var loc = new Location();
		// An empty Location gives "" from the cursor instead of throwing.
		Assert.Equal("", loc.getNextCity());
		// Padded names are expected to be trimmed: " Italy " counts together with "Italy", and the
		// cursor returns "Rome".
		loc.addLocation(" Italy ", " Rome ", "IT001");
		loc.addLocation("Italy", "Milan", "IT002");
		loc.addLocation("France", "Paris", "FR001");
		Assert.Equal("IT002", loc.getLocationID("Italy", "Milan"));
		Assert.Equal("", loc.getLocationID("France", "Rome"));
		Assert.Equal(2, loc.getCityCount("Italy"));
		Assert.Equal(0, loc.getCityCount("Spain"));
		// The cursor walks the cities in insertion order across countries and wraps, so the fourth
		// call returns Rome again.
		Assert.Equal(new[] { "Rome", "Milan", "Paris", "Rome" },
			new[] { loc.getNextCity(), loc.getNextCity(), loc.getNextCity(), loc.getNextCity() });
	}

	[Fact]
	public void ToPCFormatReadsEachNotation()
	{
		var dev = new WeatherStationDeviceConnector("");
		// Each notation gives one char of the same value: decimal 200, hex C8 and binary 11001000
		// are all 200, and BIN5 "01001" is 9. An unknown notation gives null.
		Assert.Equal(new[] { (char)200 }, dev.toPCFormat("DEC8", "200"));
		Assert.Equal(new[] { (char)200 }, dev.toPCFormat("HEX8", "C8"));
		Assert.Equal(new[] { (char)200 }, dev.toPCFormat("BIN8", "11001000"));
		Assert.Equal(new[] { (char)9 }, dev.toPCFormat("BIN5", "01001"));
		Assert.Null(dev.toPCFormat("OCT8", "310"));
	}

	[Fact]
	public void MessageListingListsLiveNews()
	{
		var box = new WELSAVEXMessageBox();
		box.SetData("|MSG0||TEXT||first|");
		box.SetData("|INDEX0||TEXT||Index one: 5|");
		box.refreshMsgToLoopMsg(true);
		// Each entry is written as "Name: X Content:Y" followed by "\n\r", and INDEX entries are
		// listed with MSG entries in the order they were added.
		Assert.Equal("Name: MSG0 Content:first\n\rName: INDEX0 Content:Index one: 5\n\r", box.GetMessageListing());
	}

	static WELSAVEXMessageBox Box(params string[] news)
	{
		var box = new WELSAVEXMessageBox();
		box.SetTimeFormat("ampm");
		box.SetDegreeFormatTemp("f");
		box.SetData("|WEATHER0||DAY||0||LOW||-5||HIGH||12||CODE||^cloud^^2_rain^||TEMP||3|");
		for (int i = 0; i < news.Length; i++)
			box.SetData("|MSG" + i + "||TEXT||" + news[i] + "|");
		box.setPersonalMessage("hi");
		box.refreshMsgToLoopMsg(true);
		return box;
	}

	static string Text(char[] frame)
	{
		// The length is little-endian in bytes 43 and 44, so 300 would be stored as 44 and 1. It
		// includes the trailing NUL, so the text is one char shorter.
		int length = frame[43] + 256 * frame[44];
		Assert.Equal('\0', frame[45 + length - 1]);
		return new string(frame, 45, length - 1);
	}

	[Fact]
	public void FrameCarriesFlagsWeatherAndTextLeavingWhatDoesNotFit()
	{
		var dev = new WeatherStationDeviceConnector("");
		string longNews = new string('x', 450);
		WELSAVEXMessageBox box = Box("hello news", longNews);
		char[] frame = dev.GetCharArrayFromMessage(box);
		Assert.Equal(0xC1, frame[5]);
		Assert.Equal(1, frame[12]);
		Assert.Equal(0x11, frame[13]);
		// Each value is a magnitude byte followed by a sign byte: a low of -5 gives 5 and 1, while
		// 12 and 3 give a sign byte of 0. The values are sent as given, even though byte 12 flags
		// Fahrenheit.
		Assert.Equal(new[] { 5, 1, 12, 0, 3, 0 }, new int[] { frame[14], frame[15], frame[16], frame[17], frame[18], frame[19] });
		// The 450-char news does not fit after "HELLO NEWS", so it is left out of this frame. The
		// next call on the same box sends it alone.
		Assert.Equal("HI   HELLO NEWS   ", Text(frame));
		Assert.Equal("HI   " + longNews.ToUpper() + "   ", Text(dev.GetCharArrayFromMessage(box)));
		Assert.Equal("HI   ONE   TWO   ", Text(dev.GetCharArrayFromMessage(Box("one", "two"))));
		// A single item too long to fit is cut: "HI   " plus 449 Y's, "..." and three spaces comes
		// to 460 characters.
		Assert.Equal("HI   " + new string('Y', 449) + "...   ", Text(dev.GetCharArrayFromMessage(Box(new string('y', 470)))));
	}

	[Fact]
	public void JsListToArrayKeepsCommasAndRejectsPlainText()
	{
		// Items are delimited by bars, so a comma inside one is kept. Text without the outer bars
		// throws exactly Exception, as Assert.Throws requires.
		Assert.Equal(new[] { "a,b", "c" }, CollectionUtilLight.JsListToArray("|a,b||c|"));
		Assert.Throws<Exception>(() => CollectionUtilLight.JsListToArray("a||b"));
	}

	[Fact]
	public void SortDataTableAndCopyDataRowKeepNullsAndDates()
	{
		var dt = new System.Data.DataTable();
		dt.Columns.Add("name");
		dt.Columns.Add("n", typeof(int));
		dt.Columns.Add("d", typeof(DateTime));
		// The milliseconds in this time show whether the sorted copy keeps the full DateTime.
		var when = new DateTime(2020, 1, 2, 3, 4, 5, 678);
		dt.Rows.Add("b", 2, when);
		dt.Rows.Add("a", DBNull.Value, DBNull.Value);
		// Ascending by name puts row "a" first, and its DBNull values are expected to survive the
		// sort and the copy.
		System.Data.DataTable sorted = CollectionUtilLight.SortDataTable(dt, "name", SortMethod.String, SortDirection.Asc);
		Assert.True(sorted.Rows[0].IsNull("n"));
		Assert.Equal(when, sorted.Rows[1]["d"]);
		System.Data.DataRow copy = dt.NewRow();
		CollectionUtilLight.CopyDataRow(sorted.Rows[0], copy);
		Assert.True(copy.IsNull("d"));
	}

	[Fact]
	public void ValueDescPairListReplacesDescriptionOfKnownValue()
	{
		var list = new ValueDescPairList();
		// The first call reads a bar-encoded value and description. Adding the same value again
		// replaces the description, so the count stays 1.
		list.AddValueDescPair("|IT||Italy|");
		list.AddValueDescPair("IT", "Italia");
		Assert.Equal(1, list.Count);
		Assert.Equal("Italia", list.GetPair("IT").PairDesc);
	}
}
