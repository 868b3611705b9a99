// The example that does the engine's part and no more: boots scene 0, steps frames at 60 a second, turns the
// lines typed on standard input into input, and prints the log; "show NAME" prints what would be drawn or heard
// of an object and the objects under it. It ends at end of input or when the game quits.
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
			case "show":
				GameObject shown = GameObject.Find(arg);
				if (shown == null)
					Console.WriteLine("no object named " + arg);
				else
					Show(shown.transform, "");
				return true;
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

	/// <summary>What the screen would show of an object and the active objects under it: texts, controls, art, sound.</summary>
	static void Show(Transform t, string indent)
	{
		Vector3 p = t.position;
		if (!t.gameObject.activeInHierarchy)
		{
			Console.WriteLine(indent + t.gameObject.name + " (inactive)");
			return;
		}
		string line = indent + t.gameObject.name + " at (" + p.x + ", " + p.y + ", " + p.z + ")";
		foreach (Component c in t.GetComponents<Component>())
		{
			if (c is SpriteText text)
				line += " | text \"" + text.Text.Replace("\n", "\\n") + "\"" + (text.GetComponent<Renderer>().enabled ? "" : " (hidden)");
			else if (c is UIButton3D button)
				line += " | button " + (button.controlIsEnabled ? "enabled" : "disabled");
			else if (c is UIProgressBar bar)
				line += " | fill " + bar.Value.ToString("0.00");
			else if (c is AutoSpriteControlBase control)
				line += " | button " + (control.controlIsEnabled ? "enabled" : "disabled");
			else if (c is Renderer art && c.GetComponent<SpriteText>() == null)
			{
				line += " | art " + (art.enabled ? "shown" : "hidden") + (art.sharedMaterial == null ? "" : " alpha " + art.sharedMaterial.color.a);
				if (art.sharedMaterial != null && art.sharedMaterial.mainTexture != null)
					line += " texture " + art.sharedMaterial.mainTexture.name;
				if (art.sharedMaterial != null && art.sharedMaterial.mainTextureOffset.x != 0)
					line += " offset " + art.sharedMaterial.mainTextureOffset.x;
				if (art is SpriteRenderer sprite && sprite.sprite != null)
					line += " sprite " + sprite.sprite.name + " tint alpha " + sprite.color.a;
			}
			else if (c is AudioSource sound && sound.isPlaying)
				line += " | plays " + sound.clip.name + (sound.loop ? " (looping)" : "");
			else if (c is Animation animation && animation.isPlaying)
				line += " | animates";
			else if (c is ParticleSystem particles && particles.isPlaying)
				line += " | particles playing";
		}
		Console.WriteLine(line);
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}

	static InputState Mouse(Vector3 position)
	{
		return new InputState { mouseButton = true, mousePosition = position };
	}
}
