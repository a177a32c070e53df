// Stand-in for Parabox's InteractivePrimitive, the base of the game's InteractivePrism: a
// primitive that builds its mesh in ToMesh and is told when drag-sizing ends.
using UnityEngine;

namespace Parabox.InteractivePrimitives
{
    public abstract class InteractivePrimitive : MonoBehaviour
    {
        protected Material DefaultDiffuse { get { return new Material(Shader.Find("Diffuse")); } }

        public abstract void ToMesh();
        public virtual void OnFinishDragSizing() { }
    }
}
