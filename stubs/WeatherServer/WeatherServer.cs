// Stand-in for the weather, option and update server of the Internet weather station.
// HTTP on 127.0.0.1; usage: WeatherServer.exe <port> <folder of static files>.
// Every answer is computed from the request and the data file WeatherData.txt beside this program.
// Lines end with "\n" and no answer ends with a newline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

static class WeatherServer
{
	static List<string[]> data;
	static string staticFolder;

	static void Main(string[] args)
	{
		staticFolder = Path.GetFullPath(args[1]);
		data = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WeatherData.txt"))
			.Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
		listener.Start();
		Console.WriteLine("WeatherServer listening on 127.0.0.1:" + args[0] + ", files from " + staticFolder);
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			HttpListenerRequest request = context.Request;
			byte[] body = Answer(request.Url.AbsolutePath, request.QueryString);
			context.Response.StatusCode = body == null ? 404 : 200;
			body = body ?? new byte[0];
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + request.RawUrl + " -> " + context.Response.StatusCode + ", " + body.Length + " bytes");
		}
	}

	static IEnumerable<string[]> Records(string kind)
	{
		return data.Where(r => r[0] == kind);
	}

	static byte[] Answer(string path, System.Collections.Specialized.NameValueCollection query)
	{
		var lines = new List<string>();
		if (path == "/getOptionString.aspx")
		{
			switch (query["optionId"])
			{
				case "COUNTRY_LIST":
					lines.AddRange(Records("country").Select(r => "|" + r[1] + "||" + r[2] + "|"));
					break;
				case "CITY_LIST":
					lines.AddRange(Records("city").Where(r => r[1] == query["countryId"]).Select(r => "|" + r[2] + "||" + r[3] + "|"));
					break;
				case "NEWS_LIST":
					lines.AddRange(Records("news").Select(r => "|" + r[1] + "||" + r[2] + "|"));
					break;
				case "INDEX_LIST":
					lines.Add(string.Concat(Records("index").Select(r => "|" + r[1] + "|")));
					break;
			}
		}
		else if (path == "/GetMessageServer.aspx")
		{
			string[] city = Records("city").FirstOrDefault(r => r[2] == query["LCODE"]);
			if (city != null)
			{
				string unit = query["LUNIT"];
				string ldata = query["LDATA"] ?? "";
				lines.Add("|ADMIN||INTERVAL||" + Records("interval").First()[1] + "||LUNIT||" + unit + "|");
				if (ldata.Contains("W"))
				{
					for (int day = 0; day < 5; day++)
					{
						string[] lowHighCode = city[5 + day].Split(' ');
						lines.Add("|WEATHER" + day + "||DAY||" + day + "||LOW||" + Degrees(lowHighCode[0], unit) + "||HIGH||" + Degrees(lowHighCode[1], unit)
							+ "||CODE||" + lowHighCode[2] + (day == 0 ? "||TEMP||" + Degrees(city[4], unit) : "") + "|");
					}
				}
				string[] news = Records("news").FirstOrDefault(r => r[1] == query["newsid"]);
				if (ldata.Contains("N") && news != null)
				{
					for (int i = 3; i < news.Length; i++)
						lines.Add("|MSG" + (i - 3) + "||TEXT||" + news[i] + "|");
				}
				if (ldata.Contains("I"))
				{
					string asked = (query["indexList"] ?? "").Replace("_", " ");
					string[][] indexes = Records("index").Where(r => asked.Contains("|" + r[1] + "|")).ToArray();
					for (int i = 0; i < indexes.Length; i++)
						lines.Add("|INDEX" + i + "||TEXT||" + indexes[i][1] + ": " + indexes[i][2] + "|");
				}
			}
		}
		else
		{
			string file = Path.Combine(staticFolder, Uri.UnescapeDataString(path).TrimStart('/'));
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}
		return Encoding.UTF8.GetBytes(string.Join("\n", lines));
	}

	static string Degrees(string celsius, string unit)
	{
		int c = int.Parse(celsius);
		return "" + (unit == "f" ? (int)Math.Round(c * 9 / 5.0 + 32) : c);
	}
}
