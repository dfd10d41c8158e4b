// The start: hosts the game on the engine stand-in of stubs/ and plays it from typed commands, one a
// line, until the input ends (see README.md).
using System;

Player.Start();
string line;
while ((line = Console.ReadLine()) != null)
    Player.Run(line);
