// The example that does the engine's part and no more: boots scene 0 (or the one --scene names), steps frames at
// 60 a second, turns the lines typed on standard input into input, and prints the log; "show NAME" prints what would
// be drawn or heard of an object and the objects under it, and their scripts. It ends at end of input or when the
// game quits.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static readonly Vector3 Center = new Vector3(Screen.width / 2, Screen.height / 2, 0);

	static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PugRun");
		int scene = 0;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data")
				data = args[i + 1];
			else if (args[i] == "--scene")
				scene = int.Parse(args[i + 1]);
		}
		Engine.Boot(scene, data);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// The command's first word, then the rest of the line (a name may hold spaces).
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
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
				int frames;
				if (int.TryParse(arg, out frames))
					return Engine.Run(frames);
				Console.WriteLine("not a number of frames: " + arg);
				return true;
			case "key":
				KeyCode code;
				if (!Enum.TryParse(arg, true, out code))
				{
					Console.WriteLine("no key named " + arg);
					return true;
				}
				InputState key = new InputState();
				key.keys.Add(code);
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
			case "suspend":
			case "resume":
				// The engine's message when the app goes to the background and when it comes back.
				Engine.Broadcast("OnApplicationPause", words[0] == "suspend");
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

	/// <summary>What the screen would show of an object and the active objects under it: texts, controls, art, sound, and the other scripts it holds.</summary>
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
				if (art.sharedMaterial != null && art.sharedMaterial.HasProperty("_BufferTex"))
					line += " blend " + art.sharedMaterial.GetFloat("_Blend") + " to " + art.sharedMaterial.GetTexture("_BufferTex").name;
				if (art.sharedMaterial != null && art.sharedMaterial.HasProperty("_lineDraw"))
					line += " lineDraw " + art.sharedMaterial.GetFloat("_lineDraw");
				if (art is SpriteRenderer sprite && sprite.sprite != null)
					line += " sprite " + sprite.sprite.name + " tint alpha " + sprite.color.a;
			}
			else if (c is AudioSource sound && sound.isPlaying)
				line += " | plays " + sound.clip.name + (sound.loop ? " (looping)" : "");
			else if (c is Animation animation && animation.isPlaying)
				line += " | animates";
			else if (c is ParticleSystem particles && particles.isPlaying)
				line += " | particles playing";
			else if (c is Camera camera)
				line += " | camera size " + camera.orthographicSize;
			else if (c is SmoothMoves.BoneAnimation bones)
			{
				foreach (string[] swap in bones.boneTextureSwaps)
					line += " | bone " + swap[0] + " texture " + swap[4];
			}
			else if (c is MonoBehaviour script)
				line += " | " + script.GetType().Name;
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
