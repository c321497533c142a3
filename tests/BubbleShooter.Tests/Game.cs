using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace BubbleShooter.Tests
{
    // The game as play/ starts it: the scene, the frames and a player's input, with what the engine printed.
    public static class Game
    {
        public static readonly List<string> Printed = new List<string>();

        public static void Start()
        {
            Engine.Printer = Printed.Add;
            Program.BuildScene();
            Frames(1);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Engine.Step(Program.Frame);
            Assert.Empty(Engine.Errors);
        }

        public static void Click(string path, int frames = 60)
        {
            Assert.True(Program.Click(path), "click " + path);
            Frames(frames);
        }

        public static void Escape(int frames = 10)
        {
            Engine.KeyDown(KeyCode.Escape);
            Frames(frames);
        }

        public static bool Shown(string path)
        {
            return Program.At(path) != null;
        }
    }
}
