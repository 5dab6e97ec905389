// The player's start: builds the scene, then runs the commands read from stdin until the app quits or the input ends.
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		bool lite = false;
		string server = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--lite") lite = true;
			else if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
			else if (args[i] == "--data" && i + 1 < args.Length) Application.persistentDataPath = Path.GetFullPath(args[++i]);
			else {
				Console.Error.WriteLine("usage: Player --server URL [--lite] [--data DIR]");
				return 2;
			}
		}
		Engine.Reset();
		Scene.Build(lite, server);
		Commands commands = new Commands(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && commands.Run(line)) {
		}
		return 0;
	}
}
