// The start: does the Unity player's part. Reads the commands from standard input, one a line, and
// prints after each the console lines added.
using System;

var player = new Player();
Console.Write(player.Output());
string line;
while ((line = Console.ReadLine()) != null) Console.Write(player.Run(line));
