// The start: loads the example scene (SCENE, "Game" by default), then runs one command a line
// from standard input until it ends.
using System;

GameScene.Load(args.Length > 0 ? args[0] : "Game");
string line;
while ((line = Console.ReadLine()) != null)
{
	GameScene.Run(line);
}
