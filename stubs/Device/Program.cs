// The device: starts the app's launcher activity (or --start ClassName) on the Android stand-in,
// reads commands from stdin (one a line, '#' starts a comment) and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;

/// <summary>
/// Starts the app, then runs one stdin command per line, ignoring text after '#' and keeping quoted
/// spaces. Each command is dispatched to Host, then the program waits for the app to go idle and
/// prints the screen. Failures print "!" with the innermost reflection exception's message.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		int i = Array.IndexOf(args, "--start");
		string start = i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
		try { Host.Start(Assembly.Load("PrivoTec"), start); }
		catch (Exception e) { Console.WriteLine("! " + Inner(e).Message); }
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			var words = Split(line);
			string cmd = words[0];
			if (cmd == "quit") break;
			try { Execute(cmd, words, line); }
			catch (Exception e) { Console.WriteLine("! " + Inner(e).Message); }
			if (!Host.WaitIdle()) Console.WriteLine("(the app is still busy)");
			Print();
		}
		return 0;
	}

	static void Execute(string cmd, List<string> w, string line)
	{
		switch (cmd)
		{
			case "screen": break;
			case "tap": Host.Tap(Rest(line, 1)); break;
			case "type": Host.TypeText(w[1], Rest(line, 2)); break;
			case "pick": Host.Pick(w[1], int.Parse(w[2])); break;
			case "back": Host.Back(); break;
			case "home": Host.Home(); break;
			// The payment pages (a billing service) answer their "CSharp" interface themselves, unpaid.
			case "js" when w[1] == "CSharp": throw new InvalidOperationException("the payment page answers its interface itself");
			case "js": Host.Js(w[1], w[2], w.Skip(3).ToArray()); break;
			case "push":
				Host.Push(w.Skip(1).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : ""));
				break;
			case "gps" when w[1] == "on" || w[1] == "off": Android.Locations.LocationManager.SetGpsEnabled(w[1] == "on"); break;
			case "gps": Host.Gps(double.Parse(w[1], CultureInfo.InvariantCulture), double.Parse(w[2], CultureInfo.InvariantCulture)); break;
			case "net": Host.Net(w[1] == "on"); break;
			case "signin": Host.SignIn(w[1] == "cancel" ? null : Rest(line, 1)); break;
			case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(w[1], CultureInfo.InvariantCulture))); break;
			default: throw new Host.DeviceException("unknown command " + cmd);
		}
	}

	static void Print() { Console.Write(Host.Screen()); Console.WriteLine(); }

	/// <summary>The line after its first n words, quotes removed.</summary>
	static string Rest(string line, int n)
	{
		string rest = line;
		for (int k = 0; k < n; k++)
		{
			int sp = rest.IndexOf(' ');
			rest = sp < 0 ? "" : rest.Substring(sp + 1).TrimStart();
		}
		return rest.Length > 1 && rest[0] == '"' && rest[rest.Length - 1] == '"' ? rest.Substring(1, rest.Length - 2) : rest;
	}

	/// <summary>Words split on spaces; "double quotes" keep spaces inside a word.</summary>
	static List<string> Split(string line)
	{
		var words = new List<string>();
		var cur = new System.Text.StringBuilder();
		bool quoted = false, any = false;
		foreach (char c in line)
		{
			if (c == '"') { quoted = !quoted; any = true; }
			else if (c == ' ' && !quoted) { if (any) words.Add(cur.ToString()); cur.Clear(); any = false; }
			else { cur.Append(c); any = true; }
		}
		if (any) words.Add(cur.ToString());
		return words;
	}

	static Exception Inner(Exception e)
	{
		while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
		return e;
	}
}
