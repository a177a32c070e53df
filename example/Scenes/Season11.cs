using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for season 11 (free rider, races, finale) and the credits.
        static Action Season11For(string name)
        {
            return null;
        }
    }
}
