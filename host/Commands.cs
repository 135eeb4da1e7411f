/*
 * Runs one text command per call and answers on standard output. Each command either advances game
 * time through EngineHost.Frame, or acts on the scene through reflection or simulated touch and
 * key input. Tap and TypeText share Resolve, which turns "Type[i].member rest" into the i-th found
 * component of that type, a member name and the trailing arguments. Bad input prints "not found";
 * other exceptions print as one line, and the session goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The player's commands: one a line, answers on standard output.</summary>
public static class Commands
{
	const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	const float AheadDistance = 60f;
	static readonly Assembly gameAssembly = typeof(Initializer).Assembly;
	/// <summary>
	/// Groups: type name, optional [index], member, rest; "MainMenu[1].rateBtn x" gives MainMenu,
	/// 1, rateBtn, "x".
	/// </summary>
	static readonly Regex target = new Regex(@"^(\w+)(?:\[(\d+)\])?\.(\w+)\s*(.*)$");
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	/// Runs one command line; false when the program should stop.
	public static bool Execute(string line)
	{
		// A null separator splits on whitespace, and the limit of 2 keeps everything after the
		// command word together.
		string[] parts = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		string rest = parts.Length > 1 ? parts[1].Trim() : "";
		try
		{
			switch (parts[0])
			{
				// Seconds become whole frames; the small subtraction stops float error from adding
				// a frame: a quotient of 30.0000004 gives 30, not 31.
				case "wait": Run((int)Math.Ceiling(float.Parse(rest, inv) / EngineHost.FrameTime - 1e-3)); break;
				case "tap": Tap(rest); break;
				case "type": TypeText(rest); break;
				case "swipe": Swipe(rest); break;
				case "key": Key(rest); break;
				case "screen": Screen(); break;
				case "world": World(); break;
				case "seed": UnityEngine.Random.InitState(int.Parse(rest, inv)); break;
				case "quit": return false;
				default: NotFound(line); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
		{
			// Number and enum parse failures and Swipe's unknown direction all arrive here as
			// ArgumentException, FormatException or OverflowException.
			NotFound(line);
		}
		catch (Exception e)
		{
			PrintException(e);
		}
		// The game may have asked to quit during the command, which also ends the session.
		return !EngineHost.QuitRequested;
	}

	/// Runs frames of game time; stops early when the game quits.
	public static void Run(int frames)
	{
		// An exception in one frame is printed and the next frame still runs.
		for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
		{
			try { EngineHost.Frame(); }
			catch (Exception e) { PrintException(e); }
		}
	}

	static void NotFound(string what) => Console.WriteLine("not found: " + what);

	static void PrintException(Exception e)
	{
		// Reflection's Invoke wraps the game's exception; unwrapping reports the real one.
		if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
		string at = e.StackTrace?.Split('\n')[0].Trim() ?? "";
		Console.WriteLine($"[Exception] {e.GetType().Name}: {e.Message} {at}".TrimEnd());
	}

	#region tap, type, swipe, key

	static void Tap(string text)
	{
		if (!Resolve(text, out Component c, out string member, out string args)) return;
		string name = c.GetType().Name + "." + member;
		string[] tokens = args.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// A method matches when its argument count, not counting PointerEventData, equals the
		// token count; a one-parameter string method also takes several tokens, so "Foo.Say hello
		// world" passes "hello world".
		var method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.Where(m => m.Name == member)
			.FirstOrDefault(m => Arity(m) == tokens.Length || (Arity(m) == 1 && tokens.Length > 1 && m.GetParameters().Any(p => p.ParameterType == typeof(string))));
		if (method != null)
		{
			int t = 0;
			// PointerEventData parameters get a fresh event; the others take the tokens in order,
			// or the whole argument text when there is one.
			object[] values = method.GetParameters().Select(p => p.ParameterType == typeof(PointerEventData)
				? new PointerEventData(EventSystem.current)
				: Parse(p.ParameterType, Arity(method) == 1 ? args : tokens[t++])).ToArray();
			// Printed before invoking, so the handler's own output follows it.
			Console.WriteLine("tapped " + name);
			method.Invoke(c, values);
		}
		else if (Pressable(FieldValue(c, member)) is Selectable s && (s is Button || s is Toggle) && s.IsActive() && s.interactable)
		{
			// With no matching method, only an active, interactable Button or Toggle field (or
			// GameObject holding one) is pressed; a Toggle flips isOn.
			Console.WriteLine("tapped " + name);
			if (s is Button b) b.onClick.Invoke();
			else ((Toggle)s).isOn = !((Toggle)s).isOn;
		}
		else
		{
			NotFound(name);
			return;
		}
		// One frame lets the press take effect; a miss returns before it.
		Run(1);
	}

	/// A Button or Toggle field, or a GameObject field holding one.
	static object Pressable(object field) => field is GameObject go ? go.GetComponent<Selectable>() : field;

	/// <summary>
	/// PointerEventData parameters are filled by Tap, so they take no token.
	/// </summary>
	static int Arity(MethodInfo m) => m.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData));

	static object Parse(Type type, string value)
	{
		// Enum names match without case; other types convert with invariant culture, so "1.5"
		// parses as a float everywhere.
		if (type == typeof(string)) return value;
		if (type.IsEnum) return Enum.Parse(type, value, true);
		return Convert.ChangeType(value, type, inv);
	}

	static void TypeText(string text)
	{
		if (!Resolve(text, out Component c, out string member, out string value)) return;
		// Sets text only on an active InputField, Text or TMP_Text field; no frame is run.
		switch (FieldValue(c, member))
		{
			case InputField f when f.IsActive(): f.text = value; break;
			case Text t when t.IsActive(): t.text = value; break;
			case TMP_Text t when t.IsActive(): t.text = value; break;
			default: NotFound(c.GetType().Name + "." + member); return;
		}
		Console.WriteLine($"typed {c.GetType().Name}.{member}: {value}");
	}

	/// Finds the i-th active instance of the named type; prints "not found" when it is not there.
	static bool Resolve(string text, out Component c, out string member, out string rest)
	{
		c = null;
		var m = target.Match(text);
		member = m.Groups[3].Value;
		rest = m.Groups[4].Value;
		Type type = m.Success ? FindType(m.Groups[1].Value) : null;
		// Index defaults to 0; an index too big for int throws OverflowException, which Execute
		// reports as not found.
		int index = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
		var found = type == null ? null : UnityEngine.Object.FindObjectsOfType(type);
		// An index past the found count leaves c null.
		if (found != null && index < found.Length) c = (Component)found[index];
		// When the pattern matched, only the "Type[i].member" word is reported.
		if (c == null) NotFound(m.Success ? text.Split(' ')[0] : text);
		return c != null;
	}

	/// <summary>
	/// The game assembly is searched before the engine's, so on a name clash its Component type
	/// wins.
	/// </summary>
	static Type FindType(string name) =>
		new[] { gameAssembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

	static FieldInfo FindField(Type type, string name)
	{
		// DeclaredOnly on each base type in turn reaches private fields declared in base classes.
		for (var t = type; t != null; t = t.BaseType)
		{
			var f = t.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		return null;
	}

	static object FieldValue(object obj, string name) => FindField(obj.GetType(), name)?.GetValue(obj);

	static void Swipe(string direction)
	{
		Vector2 delta = direction switch
		{
			"left" => new Vector2(-200, 0), "right" => new Vector2(200, 0),
			"up" => new Vector2(0, 200), "down" => new Vector2(0, -200),
			_ => throw new ArgumentException(direction),
		};
		var start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		const int steps = 4;
		// Steps 0 to 4 touch at 0, 1/4 … 1 of the delta (50 pixels apart for 200), one frame each,
		// then a release and a frame: six frames.
		for (int i = 0; i <= steps; i++)
		{
			Input.SetTouch(true, start + (Vector2)((Vector3)delta * ((float)i / steps)));
			Run(1);
		}
		Input.SetTouch(false, start + delta);
		Run(1);
		Console.WriteLine("swiped " + direction);
	}

	static void Key(string name)
	{
		Input.PressKey(Enum.Parse<KeyCode>(name, true));
		Console.WriteLine("pressed " + name);
		// Three frames after the key press.
		Run(3);
	}

	#endregion

	#region screen

	static void Screen()
	{
		// FindObjectOfType, not Instance: Instance would make a singleton where there is none.
		var ui = UnityEngine.Object.FindObjectOfType<UIManager>();
		var canvas = ui != null && ui.canvas != null ? ui.canvas.transform : null;
		var panels = new List<Transform>();
		if (canvas != null)
			for (int i = 0; i < canvas.childCount; i++) panels.Add(canvas.GetChild(i));
		// UI prefabs instantiated at the root (the tutorial, any with its own canvas).
		panels.AddRange(EngineHost.SceneRoots().Select(r => r.transform)
			.Where(r => r != canvas?.root && (r.GetComponent<Canvas>() != null || r.GetComponent<TutorialPrefab>() != null)));
		foreach (var panel in panels)
		{
			// A panel counts only when active and a game script sits on the panel's own transform.
			var game = panel.gameObject.activeInHierarchy
				? panel.GetComponentsInChildren<MonoBehaviour>().FirstOrDefault(b => b.transform == panel && b.GetType().Assembly == gameAssembly) : null;
			if (game == null) continue;
			// The tutorial shows its steps by activating its phase objects.
			var phaseFields = game.GetType().GetFields().Where(f => f.Name.StartsWith("phase")).ToList();
			var phases = phaseFields.Where(f => f.GetValue(game) is GameObject p && p != null && p.activeSelf).ToList();
			// A script with phase fields but none active is hidden; the header lists active
			// phases, as "[TutorialPrefab phase7]".
			if (phaseFields.Count > 0 && phases.Count == 0) continue;
			Console.WriteLine($"[{string.Join(" ", phases.Select(f => f.Name).Prepend(game.GetType().Name))}]");
			foreach (var b in panel.GetComponentsInChildren<UIBehaviour>())
			{
				// Newlines print as " / " to keep each text on one line.
				string text = b switch { Text t => t.text, TMP_Text t => t.text, InputField f => f.text, _ => null };
				if (b.IsActive() && !string.IsNullOrEmpty(text))
					Console.WriteLine("  " + text.Replace("\n", " / "));
			}
		}
		var audio = UnityEngine.Object.FindObjectOfType<AudioManager>();
		var bgm = audio != null ? FieldValue(audio, "bgmSource") as AudioSource : null;
		// Mute is reported before paused; ", sounds off" needs the music source found.
		Console.WriteLine((bgm == null || bgm.clip == null ? "music: none"
			: $"music: {bgm.clip.name}{(bgm.mute ? " (muted)" : !bgm.isPlaying ? " (paused)" : "")}")
			+ (bgm != null && !audio.SFXEnabled ? ", sounds off" : ""));
	}

	#endregion

	#region world

	static void World()
	{
		var hero = UnityEngine.Object.FindObjectOfType<CatController>();
		var gameplay = UnityEngine.Object.FindObjectOfType<Gameplay>();
		// A disabled hero controller also counts as no run.
		if (hero == null || gameplay == null || !hero.enabled)
		{
			Console.WriteLine("no run");
			return;
		}
		Vector3 p = hero.transform.position;
		string lane = hero.position < 0 ? "left" : hero.position > 0 ? "right" : "mid";
		// While running, sliding wins over jumping, and any height above 0 counts as a jump.
		string state = gameplay.STATE switch
		{
			Gameplay.STATE_RUNNING => hero.IsSliding() ? "slide" : p.y > 0 ? "jump" : "run",
			Gameplay.STATE_GAME_OVER => "game over",
			Gameplay.STATE_HIT => "hit",
			_ => "stopped",
		};
		Console.WriteLine($"hero x={F(p.x)} y={F(p.y)} z={F(p.z)} lane={lane} state={state} speed={F((float)FieldValue(hero, "movementSpeed"))}");
		// Lanes start 10 behind the hero so the one underfoot is listed; with the hero at z 20,
		// lanes 9–70 and others 19–80 show.
		Ahead<LaneInfo>(p.z - 10f, l => l.isInUse, l => $"lane {l.laneType} {l.lanePos} {l.laneSpecial} {l.lTheme}", false);
		Ahead<ObstacleInfo>(p.z, o => o.isInUse, o => $"obstacle {o.obsType}", false, o => " blocks=" + o.GetBlockedPosition().ToString().Replace(", ", "|"));
		Ahead<EnemyInfo>(p.z, e => e.IsActive(), e => $"enemy {e.enemyId}", false);
		Ahead<LaneItem>(p.z, i => !i.released, i => $"item {i.itemType}", true);
	}

	/// Prints the active T in use between from and AheadDistance past it, sorted by z, with its tail after z.
	static void Ahead<T>(float from, Func<T, bool> inUse, Func<T, string> describe, bool withY, Func<T, string> tail = null) where T : Component
	{
		foreach (var c in UnityEngine.Object.FindObjectsOfType<T>().Where(inUse)
			.Where(c => c.transform.position.z >= from - 1f && c.transform.position.z <= from + AheadDistance)
			.OrderBy(c => c.transform.position.z))
		{
			Vector3 p = c.transform.position;
			// Height is printed only where withY asks for it.
			Console.WriteLine($"  {describe(c)} x={F(p.x)}{(withY ? " y=" + F(p.y) : "")} z={F(p.z)}{tail?.Invoke(c)}");
		}
	}

	/// <summary>
	/// At most two decimals: 3.14159 prints "3.14", 2 prints "2".
	/// </summary>
	static string F(float v) => v.ToString("0.##", inv);

	#endregion
}
