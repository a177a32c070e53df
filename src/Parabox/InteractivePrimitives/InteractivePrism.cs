/*
 * Builds a unit-size triangular prism mesh, a ridge along z over a square base, and rebuilds its
 * UVs from the object's scale after a drag resize. Each face has its own copies of the vertices,
 * so faces don't share normals or UVs.
 */
using UnityEngine;

namespace Parabox.InteractivePrimitives
{
	public class InteractivePrism : InteractivePrimitive
	{
		public override void ToMesh()
		{
			Mesh m = new Mesh();

			// The 18 vertices are: 4 for the base, 4 for the right slope (4–7), 4 for the left
			// slope (8–11), 3 for the z = -0.5 end and 3 for the z = +0.5 end.
			m.vertices = new Vector3[]
			{
				// Bottom 4
				new Vector3( -.5f, -.5f, -.5f ),
				new Vector3( .5f, -.5f, -.5f ),
				new Vector3( -.5f, -.5f, .5f ),
				new Vector3( .5f, -.5f, .5f ),

				// Sides 4
				new Vector3( .5f, -.5f, -.5f ),
				new Vector3( .5f, -.5f, .5f ),

				new Vector3( 0f, .5f, -.5f ),
				new Vector3( 0f, .5f, .5f ),

				new Vector3( 0f, .5f, -.5f ),
				new Vector3( 0f, .5f, .5f ),

				new Vector3( -.5f, -.5f, -.5f ),
				new Vector3( -.5f, -.5f, .5f ),

				// Ends 2
				new Vector3( -.5f, -.5f, -.5f ),
				new Vector3( .5f, -.5f, -.5f ),
				new Vector3( 0f,  .5f, -.5f ),

				new Vector3( -.5f, -.5f, .5f ),
				new Vector3( .5f,  -.5f, .5f ),
				new Vector3( 0f, .5f, .5f ),
			};

			// The UV array must match the 18 vertices; it stays all zero until OnFinishDragSizing
			// replaces it.
			m.uv = new Vector2[18];

			m.triangles = new int[]
			{	
				0, 1, 2,
				1, 3, 2,

				6, 5, 4, // Right
				6, 7, 5,

				10, 9, 8, // Left
				10, 11, 9,

				14, 13, 12, // Back

				15, 16, 17 // Face
			};

			// Because the faces don't share vertices, the computed normals stay flat for each
			// face.
			m.RecalculateNormals();

			GetComponent<MeshFilter>().sharedMesh = m;
			GetComponent<MeshRenderer>().sharedMaterial = DefaultDiffuse;
		}

		/**
		 * Compational shape, so UV's get stale when scaling. After some manual fiddling this adjustment is more or less correct.
		 * Set as 1.0 / 0.707.
		 */
		public override void OnFinishDragSizing()
		{
			float x = transform.localScale.x;
			float y = transform.localScale.y;
			float z = transform.localScale.z;
			// This multiplies the scaled height along the slopes; for example, y = 2 puts the
			// outer slope UVs at ±2.828.
			const float scale = 1.414f;

			base.OnFinishDragSizing();

			Vector2[] uvs = new Vector2[18]
			{
				// Bottom 4
				new Vector2( .5f * x, -.5f * z ),
				new Vector2( -.5f * x, -.5f * z ),
				new Vector2( .5f * x, .5f * z ),
				new Vector2( -.5f * x, .5f * z ),

				// Sides 4
				new Vector2( scale * y, -.5f * z ),
				new Vector2( scale * y, .5f * z ),

				new Vector2( 0f, -.5f * z ),
				new Vector2( 0f, .5f * z ),

				new Vector2( 0f, -.5f * z ),
				new Vector2( 0f, .5f * z ),

				new Vector2( -scale * y, -.5f * z ),
				new Vector2( -scale * y, .5f * z ),

				// Ends 2
				new Vector2( -.5f * x, -.5f * y ),
				new Vector2( .5f * x, -.5f * y ),
				new Vector2( 0f, .5f * y ),

				new Vector2( .5f * x, -.5f * y ),
				new Vector2( -.5f * x, -.5f * y ),
				new Vector2( 0f, .5f * y )
			};

			// The entries must stay in the same order as the vertices in ToMesh, and the mesh must
			// already have been built.
			GetComponent<MeshFilter>().sharedMesh.uv = uvs;
		}
	}
}
