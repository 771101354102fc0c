// Plays Unity's part for the trade screen: logs in, loads the scene, then reads the user's actions
// from standard input, one a line: "show" opens the screen, "click N" clicks the Nth active button.
// After each it prints the active texts and the active buttons numbered.
using System;
using System.Collections.Generic;
using Scripts.Network;
using Syrevia;
using UnityEngine;
using UnityEngine.UI;

if (args.Length < 3 || !ConnectionManager.Connect(args[0], int.Parse(args[1]), args[2]))
{
	Console.WriteLine("Usage: Example HOST PORT USER, with a user the game server knows");
	return 1;
}
GameObject root = TradeScene.Load();
List<Button> buttons = Print();
string line;
while ((line = Console.ReadLine()) != null)
{
	if (line == "show")
		root.GetComponent<King7DoiThuong>().Show();
	else if (line.StartsWith("click ") && int.TryParse(line.Substring(6), out int n) && n >= 1 && n <= buttons.Count)
		buttons[n - 1].onClick.Invoke();
	buttons = Print();
}
return 0;

List<Button> Print()
{
	Console.WriteLine(string.Join(Environment.NewLine, TradeScene.Read(root, out List<Button> shown)) + Environment.NewLine + "----");
	return shown;
}
