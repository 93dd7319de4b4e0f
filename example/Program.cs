// The start: plays Unity's part for the game's scripts. Each argument is one thing the player does
// (see README.md); after each, about half a second of frames runs and a status line is printed.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

GameScene scene = new GameScene();
scene.Run(.5f);
Console.WriteLine("start | " + scene.Status());
foreach (string action in args)
{
    string[] parts = action.Split(':');
    float seconds = .5f;
    switch (parts[0])
    {
        case "L":
        case "R":
        case "T": GameScene.Touch(parts[0]); break;
        case "G": Engine.PressKey(KeyCode.G); break;
        case "wait": seconds = float.Parse(parts[1], CultureInfo.InvariantCulture); break;
        default:
            // A button calls a public method of one of the scene's scripts by name, as Unity's do.
            var button = scene.scripts.Select(s => new { s, f = s.GetType().GetMethod(parts[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) })
                .FirstOrDefault(b => b.f != null && b.f.GetParameters().Length == parts.Length - 1);
            if (button == null)
            {
                Console.WriteLine("unknown action: " + action);
                continue;
            }
            button.f.Invoke(button.s, parts.Skip(1).Select(a => (object)int.Parse(a)).ToArray());
            break;
    }
    scene.Run(seconds);
    Console.WriteLine(action + " | " + scene.Status());
    if (Application.quitRequested) break;
}
