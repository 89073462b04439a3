// Does the Unity player's part: builds the main scene, registers the game scenes and runs frames in real
// time (about 50 a second) until the application quits. Standard input takes one command a line, one
// command a frame; PATH is object names joined by "/" from a root:
//   click PATH                          a Button's onClick (if active and interactable), a Toggle flips,
//                                       else the object's IPointerClickHandlers get a left click
//   type PATH TEXT                      sets an InputField's text and selects it
//   key KEYCODE                         the key (a UnityEngine.KeyCode name) is down for one frame
//   call PATH COMPONENT.METHOD [ARGS]   any method of a component, as a wired button or animation event
//                                       would call it; ARGS are string, int, float, bool or enum values
//   show [PATH]                         the active objects as a tree: texts, inputs, sprites, toggles,
//                                       buttons, what is not interactable or selected, the project's components
//   wait SECONDS                        the next command waits; frames go on
//   quit                                Application.Quit
// "-host NAME" on the command line is read by SFSConnect from the process's arguments.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	static class Program
	{
		static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		static double waitUntil;

		static int Main()
		{
			Scenes.RegisterAll();
			MainScene.Build();
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
			}) { IsBackground = true, Name = "stdin" }.Start();

			var clock = Stopwatch.StartNew();
			double last = 0;
			while (!EngineHost.QuitRequested)
			{
				double now = clock.Elapsed.TotalSeconds;
				if (now >= waitUntil && lines.TryDequeue(out string command))
				{
					try { Run(command.Trim(), now); }
					catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message); }
				}
				EngineHost.RunFrame((float)(now - last));
				last = now;
				int sleep = (int)((now + 0.02 - clock.Elapsed.TotalSeconds) * 1000);
				if (sleep > 0) Thread.Sleep(sleep);
			}
			return 0;
		}

		static void Run(string command, double now)
		{
			int sp = command.IndexOf(' ');
			string verb = sp < 0 ? command : command.Substring(0, sp), rest = sp < 0 ? "" : command.Substring(sp + 1).Trim();
			switch (verb)
			{
				case "": break;
				case "click": Click(Find(rest) ?? throw new ArgumentException("no object " + rest)); break;
				case "type":
				{
					var (go, text) = Locate(rest);
					InputField field = Own(go).OfType<InputField>().FirstOrDefault() ?? throw new ArgumentException(go.name + " is no input field");
					if (!Usable(field)) throw new ArgumentException(go.name + " is not active or not interactable");
					field.text = text;
					field.Select();
					break;
				}
				case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(rest, true)); break;
				case "call": Call(rest); break;
				case "show":
					if (rest == "") foreach (GameObject root in EngineHost.Roots.ToArray()) Show(root, 0);
					else Show(Find(rest) ?? throw new ArgumentException("no object " + rest), 0, true);
					break;
				case "wait": waitUntil = now + double.Parse(rest, CultureInfo.InvariantCulture); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("unknown command " + verb + " (click, type, key, call, show, wait, quit)"); break;
			}
		}

		/// <summary>The object at PATH (inactive ones too), or null; creates nothing.</summary>
		static GameObject Find(string path)
		{
			string[] names = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (names.Length == 0) return null;
			GameObject go = EngineHost.Roots.FirstOrDefault(r => r && r.name == names[0]);
			for (int i = 1; go != null && i < names.Length; i++)
				go = go.transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(c => c && c.name == names[i]);
			return go;
		}

		/// <summary>The longest leading words of text that name an object, and the words after them.</summary>
		static (GameObject, string) Locate(string text)
		{
			string[] words = text.Split(' ');
			for (int n = words.Length; n > 0; n--)
			{
				GameObject go = Find(string.Join(" ", words, 0, n));
				if (go != null) return (go, string.Join(" ", words, n, words.Length - n));
			}
			throw new ArgumentException("no object " + text);
		}

		/// <summary>The object's own components, without making any up on a placeholder.</summary>
		static IEnumerable<Component> Own(GameObject go) => go.transform.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go);

		static bool Usable(Selectable s) => s.enabled && s.gameObject.activeInHierarchy && s.interactable;

		static void Click(GameObject go)
		{
			if (!go.activeInHierarchy) throw new ArgumentException(go.name + " is not active");
			List<Component> own = Own(go).ToList();
			if (own.OfType<Button>().FirstOrDefault() is Button button)
			{
				if (!Usable(button)) throw new ArgumentException(go.name + " is not interactable");
				button.onClick.Invoke();
			}
			else if (own.OfType<Toggle>().FirstOrDefault() is Toggle toggle)
			{
				if (!Usable(toggle)) throw new ArgumentException(go.name + " is not interactable");
				toggle.isOn = !toggle.isOn;
			}
			else
			{
				List<IPointerClickHandler> handlers = own.OfType<IPointerClickHandler>().ToList();
				if (handlers.Count == 0) throw new ArgumentException(go.name + " takes no click");
				foreach (IPointerClickHandler h in handlers) h.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
			}
		}

		static void Call(string text)
		{
			var (go, after) = Locate(text);
			string[] words = after.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int dot = words.Length == 0 ? -1 : words[0].LastIndexOf('.');
			if (dot < 0) throw new ArgumentException("usage: call PATH COMPONENT.METHOD [ARGS]");
			string type = words[0].Substring(0, dot), name = words[0].Substring(dot + 1);
			string[] args = words.Skip(1).ToArray();
			Component comp = Own(go).FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type)
				?? throw new ArgumentException(go.name + " has no component " + type);
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
			MethodInfo method = null;
			for (Type t = comp.GetType(); t != null && method == null; t = t.BaseType)
				method = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length >= args.Length
					&& m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
			if (method == null) throw new ArgumentException(type + " has no method " + name + " taking " + args.Length + " argument(s)");
			object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			object result = method.Invoke(method.IsStatic ? null : comp, values);
			if (method.ReturnType != typeof(void)) Console.WriteLine("=> " + result);
		}

		static object Convert(string value, Type type) =>
			type.IsEnum ? Enum.Parse(type, value, true) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

		static void Show(GameObject go, int depth, bool asked = false)
		{
			if (!go.activeSelf && !asked) return;
			var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
			if (!go.activeInHierarchy) line.Append(" (inactive)");
			foreach (Component c in Own(go))
			{
				switch (c)
				{
					case Text t: line.Append(" \"").Append(t.text).Append('"'); break;
					case InputField f: line.Append(" [input \"").Append(f.text).Append("\"]"); break;
					case Toggle t: line.Append(t.isOn ? " [toggle on]" : " [toggle off]"); break;
					case Button: line.Append(" [button]"); break;
					case Image i when i.sprite != null: line.Append(" [sprite ").Append(i.sprite.name).Append(']'); break;
					case MonoBehaviour m when m.GetType().Assembly != typeof(GameObject).Assembly: line.Append(" <").Append(m.GetType().Name).Append('>'); break;
				}
				if (c is Selectable s && !s.interactable) line.Append(" (not interactable)");
			}
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == go) line.Append(" (selected)");
			Console.WriteLine(line);
			foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
		}
	}
}
