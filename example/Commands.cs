// The typed commands of the example: frames, seconds, key, hold, release, tap, click, drag, scene, print, tree, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// Parses with the invariant culture, so "1.5" reads the same on any machine locale. A
	/// malformed number throws FormatException, which Run reports instead of stopping.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Runs one command line; false when the program should stop.
	public static bool Run(string line)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps,
		// so "tap  1   2" gives exactly three words.
		var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # do nothing and keep the loop going.
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		try
		{
			// A missing argument makes a[1], a[2] or a[3] throw IndexOutOfRangeException, which is
			// caught below. The input commands step one frame after acting so that an Update sees
			// the change.
			switch (a[0])
			{
				case "quit": return false;
				case "frames": Host.RunFrames(int.Parse(a[1])); break;
				case "seconds": Host.RunSeconds(F(a[1])); break;
				case "key": Host.PressKey(Key(a[1])); Host.Step(); break;
				case "hold": Host.HoldKey(Key(a[1])); Host.Step(); break;
				case "release": Host.ReleaseKey(Key(a[1])); Host.Step(); break;
				case "tap": Tap(new Vector3(F(a[1]), F(a[2]), 0f)); break;
				case "click": UICamera.SimulateClick(Find(a[1])); Host.Step(); break;
				case "drag": UICamera.SimulateDrag(Find(a[1]), new Vector3(F(a[2]), F(a[3]), 0f)); Host.Step(); break;
				case "scene": Host.LoadSceneNow(a[1]); Host.Step(); break;
				case "print": Print(Find(a[1])); break;
				case "tree": foreach (var root in Host.Roots()) Tree(root.transform, ""); break;
				default: Host.Print("unknown command: " + a[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// Only these three exception types become a printed message. Any other exception
			// leaves Run.
			Host.Print("bad command: " + line.Trim() + " (" + e.Message + ")");
		}
		return true;
	}

	/// <summary>
	/// Case is ignored, so "space" and "Space" both give KeyCode.Space. An unknown name throws
	/// ArgumentException, which Run reports.
	/// </summary>
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	// A touch at a world point: pressed for one frame, released the next.
	public static void Tap(Vector3 world)
	{
		// Without a main camera, the given point is used as a screen point as it stands.
		var screen = Camera.main != null ? Camera.main.WorldToScreenPoint(world) : world;
		Host.SetMouse(screen, true);
		Host.Step();
		Host.SetMouse(screen, false);
		Host.Step();
	}

	// The object at a hierarchy path such as "UI Root/PauseMenu/ResumeButton", active or not.
	public static GameObject Find(string path)
	{
		// A count of 2 keeps the rest of the path whole, so "UI Root/PauseMenu/ResumeButton" gives
		// "UI Root" and "PauseMenu/ResumeButton", and Transform.Find walks the rest level by
		// level.
		var parts = path.Split(new[] { '/' }, 2);
		foreach (var root in Host.Roots())
		{
			// Several roots may share a name. The first one that holds the rest of the path wins.
			if (root.name != parts[0]) continue;
			var t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			if (t != null) return t.gameObject;
		}
		// Throwing ArgumentException lets Run print "bad command" instead of stopping.
		throw new ArgumentException("no object at " + path);
	}

	static void Tree(Transform t, string indent)
	{
		Host.Print(indent + t.name + (t.gameObject.activeInHierarchy ? "" : " (inactive)"));
		for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), indent + "  ");
	}

	static void Print(GameObject go)
	{
		Host.Print(go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position + " scale=" + go.transform.localScale);
		foreach (var c in go.GetComponents<Component>())
		{
			Host.Print("  " + c.GetType().Name);
			// Lists only public instance fields declared in the component's own assembly or on its
			// own type. This drops fields inherited from engine base classes.
			foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType.Assembly == c.GetType().Assembly || f.DeclaringType == c.GetType()))
				Host.Print("    " + f.Name + " = " + Show(f.GetValue(c)));
		}
	}

	static string Show(object v)
	{
		if (v == null) return "null";
		// The Unity bool conversion treats a destroyed object as false, so it prints "null"; a
		// live object prints its name.
		if (v is UnityEngine.Object o) return o ? o.name : "null";
		// Collections print only their count, such as "[3]" for three entries.
		if (v is System.Collections.ICollection list) return "[" + list.Count + "]";
		return v.ToString();
	}
}
