using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for split-screen races ("m" + a race's name).
        static Action SplitScreenFor(string name)
        {
            return null;
        }
    }
}
