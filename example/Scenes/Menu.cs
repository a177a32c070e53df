using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for menu3d.
        static Action MenuFor(string name)
        {
            return null;
        }
    }
}
