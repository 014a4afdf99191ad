using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The host: does Unity's part for the game. It builds the scene, then runs the commands typed on
/// standard input or read from the file given as argument, one a line:
/// tap X Y | tap "TEXT" | tap NAME | drag X1 Y1 X2 Y2 | wheel N | back | wait SECONDS | show | quit.
/// Frames run only inside commands, 30 a second.
/// </summary>
public static class Program
{
	public static int Main(string[] inArgs)
	{
		TextReader input = inArgs.Length > 0 ? new StreamReader(inArgs[0]) : Console.In;
		Scene.Build();
		Player.Frames(1);
		string line;
		while(!Engine.quitRequested && (line = input.ReadLine()) != null)
		{
			List<string> words = new List<string>();
			foreach(Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
				words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
			if(words.Count == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			if(words[0] == "quit")
				break;
			if(!run(words))
				Console.WriteLine("commands: tap X Y | tap \"TEXT\" | tap NAME | drag X1 Y1 X2 Y2 | wheel N | back | wait SECONDS | show | quit");
		}
		if(Engine.quitRequested)
			Console.WriteLine("The game has quit.");
		return 0;
	}
	
	private static bool run(List<string> inWords)
	{
		float[] n = new float[inWords.Count - 1];
		bool numbers = true;
		for(int i = 1; i < inWords.Count; i++)
			numbers &= float.TryParse(inWords[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]);
		switch(inWords[0])
		{
			case "tap":
				if(n.Length == 2 && numbers)
					Player.Tap(n[0], n[1]);
				else if(n.Length == 1 && !Player.Tap(inWords[1]))
					Console.WriteLine("nothing shown is called " + inWords[1]);
				return n.Length == 1 || n.Length == 2 && numbers;
			case "drag":
				if(n.Length == 4 && numbers)
					Player.Drag(n[0], n[1], n[2], n[3]);
				return n.Length == 4 && numbers;
			case "wheel":
				if(n.Length == 1 && numbers)
					Player.Wheel(n[0]);
				return n.Length == 1 && numbers;
			case "wait":
				if(n.Length == 1 && numbers)
					Player.Wait(n[0]);
				return n.Length == 1 && numbers;
			case "back":
				Player.Back();
				return true;
			case "show":
				Console.WriteLine("screen: " + Player.ScreenKey());
				foreach(Player.Item item in Player.Show())
					Console.WriteLine("  " + item);
				return true;
		}
		return false;
	}
}
