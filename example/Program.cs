// Starts the game as the engine would: builds the scene, loads it, shows the first frame, then reads
// the player's commands from standard input, one a line. When the input ends, the game leaves the
// screen: OnApplicationPause(true) goes to every behaviour, as a phone sends it.
using System;
using UnityEngine;

Scene.Build();
PlayerLoop.Load();
PlayerLoop.Run(PlayerLoop.Step);
string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
PlayerLoop.Broadcast("OnApplicationPause", true);
return 0;
