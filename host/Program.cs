// The example that does the engine's part and no more: boots scene 0, steps frames at 60 a second, turns the
// lines typed on standard input into input, and prints the log. It ends at end of input or when the game quits.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static readonly Vector3 Center = new Vector3(Screen.width / 2, Screen.height / 2, 0);

	static int Main(string[] args)
	{
		string data = args.Length == 2 && args[0] == "--data"
			? args[1]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PugRun");
		Engine.Boot(0, data);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit" || !Command(words))
				break;
		}
		return 0;
	}

	static bool Command(string[] words)
	{
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "frames":
				return Engine.Run(int.Parse(arg));
			case "key":
				InputState key = new InputState();
				key.keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				return Engine.Run(1, key);
			case "click":
				// The control on the named object, or else the first one under it.
				GameObject found = GameObject.Find(arg);
				IUIObject control = found == null ? null : found.GetComponentInChildren<IUIObject>();
				if (control == null)
				{
					Console.WriteLine("no control named " + arg);
					return true;
				}
				POINTER_INFO tap = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
				control.OnInput(ref tap);
				return Engine.Run(1);
			case "tap":
				return Engine.Run(1, Mouse(Center)) && Engine.Run(1);
			case "swipe":
				Vector3 to = Center + (arg == "up" ? new Vector3(0, 200, 0) : arg == "down" ? new Vector3(0, -200, 0) : new Vector3(200, 0, 0));
				return Engine.Run(1, Mouse(Center)) && Engine.Run(1, Mouse(to)) && Engine.Run(1);
			default:
				Console.WriteLine("unknown command: " + string.Join(" ", words));
				return true;
		}
	}

	static InputState Mouse(Vector3 position)
	{
		return new InputState { mouseButton = true, mousePosition = position };
	}
}
