// Stand-in for UNET's NetworkLobbyPlayer (slot, and the enter-lobby callback raised when it spawns).
namespace UnityEngine.Networking
{
    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        public byte slot;

        // Spawned on this client: it enters the lobby.
        public override void OnStartClient()
        {
            OnClientEnterLobby();
        }

        public virtual void OnClientEnterLobby() { }
    }
}
