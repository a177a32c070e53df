using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for single-player race scenes of seasons 1-10.
        static Action RaceFor(string name)
        {
            return null;
        }
    }
}
