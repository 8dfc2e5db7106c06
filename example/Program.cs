// The start: loads Boot and reads the host's commands from standard input (see README.md).
using System;
using UnityEngine;

int width = args.Length > 1 ? int.Parse(args[0]) : 1280, height = args.Length > 1 ? int.Parse(args[1]) : 720;
var host = new Host(width, height, Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt", Console.Out);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) host.Run(line);
// The player is closed: the engine saves the PlayerPrefs.
PlayerPrefs.Save();
