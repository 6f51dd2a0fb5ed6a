// Stand-in for UNET's NetworkLobbyPlayer (slot, ready flag, lobby callbacks raised by the lobby manager stand-in).
namespace UnityEngine.Networking
{
    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        public byte slot;
        public bool readyToBegin;

        // Spawned on this client: it enters the lobby.
        public override void OnStartClient()
        {
            OnClientEnterLobby();
        }

        public void SendReadyToBeginMessage()
        {
            setReady(true);
        }

        public void SendNotReadyToBeginMessage()
        {
            setReady(false);
        }

        private void setReady(bool ready)
        {
            readyToBegin = ready;
            OnClientReady(ready);
            var lobby = NetworkManager.singleton as NetworkLobbyManager;
            if (ready && lobby != null)
            {
                lobby.CheckReadyToBegin();
            }
        }

        public virtual void OnClientEnterLobby() { }
        public virtual void OnClientExitLobby() { }
        public virtual void OnClientReady(bool readyState) { }
    }
}
