// The start: plays the engine's part for the game's scenes and reads one command a line.
using System;
using UnityEngine;

int width = 1080, height = 1920;
if (args.Length > 0) {
	var size = args[0].Split('x');
	width = int.Parse(size[0]);
	height = int.Parse(size[1]);
}
Engine.Reset(width, height);
Scenes.Start();

string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
	var parts = line.Trim().Split(' ', 2);
	var argument = parts.Length > 1 ? parts[1] : "";
	switch (parts[0]) {
		case "tap":
			Engine.Tap(argument);
			break;
		case "key" when Enum.TryParse<KeyCode>(argument, out var key):
			Engine.Key(key);
			break;
		case "wait" when float.TryParse(argument, System.Globalization.CultureInfo.InvariantCulture, out var seconds):
			Engine.Wait(seconds);
			break;
		case "native":
			Engine.Native(argument);
			break;
		case "show":
			Engine.Show(argument == "" ? null : argument).ForEach(Console.WriteLine);
			break;
		case "quit":
			return;
		case "":
			break;
		default:
			Console.WriteLine("commands: tap NAME, key Escape, wait SECONDS, native BUTTON, show [TEXT], quit");
			break;
	}
}
