namespace Assets.Game.Scripts.LANGame
{
    /// <summary>
    /// A host heard by LAN discovery: its address, its broadcast data and when the entry runs out.
    /// </summary>
    public class ServerBroadcastData
    {
        public string address;
        public string data;
        public float expirationTime;
    }
}
