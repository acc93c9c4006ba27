using System;

// The engine's part: load the first scene, run frames, and read the player's typed taps.
UnityEngine.Engine.Play("Title", Console.In, Console.Out);
