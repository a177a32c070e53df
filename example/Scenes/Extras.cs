using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for the network race and the editor helpers.
        static Action ExtrasFor(string name)
        {
            return null;
        }
    }
}
