/*
 * Two end-to-end checks, each starting a new run with Play.Fresh (which resets the program's
 * statics, PlayerPrefs and save folder) before driving it with Play.Commands, then finding live
 * objects by name. The first loads NetworkRace, drives the local horse with pad and keys, and
 * checks that only that horse moves and only its camera stays on. The second loads Editor, calls
 * the prism's mesh builders by name and checks the mesh and material they leave.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ExtrasTests
    {
        [Fact]
        public void NetworkRaceKeysMoveOnlyTheLocalHorseAndTheRemoteCameraGoesOff()
        {
            Play.Fresh();
            Play.Commands("load NetworkRace", "wait 4");
            GameObject local = GameObject.Find("LocalHorse"), remote = GameObject.Find("RemoteHorse");
            // Holding the pad's gallop button counts as one press: one step of speed, not top speed.
            Rigidbody body = local.GetComponent<Rigidbody>();
            float before = body.velocity.magnitude;
            Play.Commands("padhold 1 Action1 1");
            // Precision 3 rounds both sides to three decimals, so the speed must grow by exactly
            // one accel step: a start of 0 and an accel of 2 must read 2.000.
            Assert.Equal(before + local.GetComponent<HorseControlNetwork>().accel, body.velocity.magnitude, 3);
            Play.Commands("tap W 10 2", "hold RightArrow 0.5");
            Assert.True(local.transform.position.z > 20, "local horse at z " + local.transform.position.z);
            Assert.Equal(new Vector3(5, 0, 0), remote.transform.position);
            Assert.True(local.transform.rotation.eulerAngles.y > 10);
            Assert.True(GameObject.Find("LocalHorse/cam").activeSelf);
            Assert.Null(GameObject.Find("RemoteHorse/cam"));
            Assert.False(remote.transform.Find("cam").GetComponent<AudioListener>().enabled);
            Assert.Null(GameObject.Find("Main Camera"));
            Assert.Equal(1, SaveData.saveData.GetInt("horse"));
        }

        [Fact]
        public void EditorCallsBuildThePrismMeshWithUvsForItsSize()
        {
            Play.Fresh();
            Play.Commands("load Editor",
                "call Parabox.InteractivePrimitives.InteractivePrism.ToMesh",
                "call Parabox.InteractivePrimitives.InteractivePrism.OnFinishDragSizing");
            GameObject prism = GameObject.Find("Prism");
            Mesh mesh = prism.GetComponent<MeshFilter>().sharedMesh;
            Assert.Equal(18, mesh.vertices.Length);
            // 24 indices make 8 triangles of three indices each.
            Assert.Equal(24, mesh.triangles.Length);
            Assert.Equal(new Vector2(1, -2), mesh.uv[0]);
            Assert.Equal(new Vector2(-1.414f, 2), mesh.uv[11]);
            Assert.Equal("Diffuse", prism.GetComponent<MeshRenderer>().sharedMaterial.shader.name);
        }
    }
}
