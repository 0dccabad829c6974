/*
 * Builds the scene, then runs and prints one frame per console input line.
 */
using System;
using UnityEngine;

Scene.Build();
for (int frame = 1; Console.ReadLine() is string line; frame++)
{
    Console.WriteLine($"--- frame {frame}: {line}");
    Console.Write(PlayerLoop.RunFrame(line));
}
