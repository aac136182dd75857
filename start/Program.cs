using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the program as Unity's player would: the scene named by the first argument (Splash when
/// none), then the host's commands, one a line, from standard input.
/// </summary>
public static class Program {
	[STAThread]
	public static void Main(string[] args) {
		Scenes.Register();
		Host.Run(args.Length > 0 ? args[0] : "Splash", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), Console.In, Console.Out);
	}
}
