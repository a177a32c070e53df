// Stand-in for UNet's NetworkBehaviour (UnityEngine.Networking): no network; the host says which
// object is the local player.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer;
    }
}
