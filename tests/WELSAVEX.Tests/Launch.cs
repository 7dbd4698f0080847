using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using WELSAVEX;

/// <summary>
/// Runs the program's forms in the test host as if the launcher were started from its own folder:
/// a fresh copy of the program as built becomes the working directory, and the process's first
/// argument names the launcher there, which is where Mono's Application.StartupPath looks.
/// </summary>
static class Launch
{
	[DllImport("__Internal")]
	static extern int mono_runtime_set_main_args(int argc, string[] argv);

	static string dir;

	/// <summary>A new copy of the program as built (the test's output folder holds it), the last one removed.</summary>
	public static string Folder(params string[] config)
	{
		if (dir != null)
			Directory.Delete(dir, true);
		dir = Path.Combine(Path.GetTempPath(), "welsavex-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Updates"));
		foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
			File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		Environment.CurrentDirectory = dir;
		mono_runtime_set_main_args(1, new[] { Path.Combine(dir, "WELSAVEXLauncher.exe") });
		for (int i = 0; i + 1 < config.Length; i += 2)
			SetConfig(config[i], config[i + 1]);
		return dir;
	}

	public static void SetConfig(string name, string value)
	{
		var doc = new XmlDocument();
		doc.Load("WELSAVEXConfig.xml");
		doc.GetElementsByTagName(name)[0].InnerText = value;
		doc.Save("WELSAVEXConfig.xml");
	}

	public static string Config(string name)
	{
		var doc = new XmlDocument();
		doc.Load("WELSAVEXConfig.xml");
		return doc.GetElementsByTagName(name)[0].InnerText;
	}

	public static T Get<T>(object form, string field)
	{
		return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	public static void Click(object form, string button)
	{
		typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(Get<Control>(form, button), new object[] { EventArgs.Empty });
	}

	public static string Registry(string name)
	{
		using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\WeatherTray\\"))
			return "" + key.GetValue(name);
	}

	public static WELSAVEXConnectForm WeatherWindow(LauncherForm launcher)
	{
		return Get<WELSAVEXConnectForm>(launcher, "welsavexForm");
	}

	/// <summary>
	/// Runs the steps, failing on an exception that a form's event handler raised. Application.Exit
	/// leaves a quit message behind, which would end the next modal dialog at once: it is drained here.
	/// </summary>
	public static void Run(Action steps)
	{
		Exception failure = null;
		ThreadExceptionEventHandler thrown = (s, e) => failure = failure ?? e.Exception;
		Application.ThreadException += thrown;
		try
		{
			steps();
		}
		finally
		{
			Application.ThreadException -= thrown;
			Thread.Sleep(200);
			Application.DoEvents();
		}
		if (failure != null)
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
	}

	/// <summary>Starts the program as its Main does, runs the steps on its two windows, then exits it.</summary>
	public static void Start(Action<LauncherForm, WELSAVEXConnectForm> steps)
	{
		Run(() =>
		{
			var launcher = new LauncherForm();
			launcher.Show();
			steps(launcher, WeatherWindow(launcher));
			launcher.ApplicationExit();
		});
	}

	/// <summary>Closes the next modal message boxes (one, or count) from a timer of the message loop it runs.</summary>
	public static System.Windows.Forms.Timer AnswerDialog(DialogResult answer, int count = 1)
	{
		var timer = new System.Windows.Forms.Timer { Interval = 300 };
		timer.Tick += (s, e) =>
		{
			Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
			if (box == null || box.DialogResult != DialogResult.None) return;
			if (--count == 0) timer.Dispose();
			box.DialogResult = answer;
		};
		timer.Start();
		return timer;
	}
}
