// Stand-in for UNET's NetworkDiscovery (one process: running servers' broadcastData reaches running clients once a second).
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        private static readonly List<NetworkDiscovery> all = new List<NetworkDiscovery>();
        private static int nextAddress;

        public string broadcastData = "HELLO";

        public bool running { get; private set; }
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }

        private bool _initialized;
        private float _nextSend;
        private string _address;

        public NetworkDiscovery()
        {
            all.Add(this);
            EngineLoop.onLateFrame -= tick;
            EngineLoop.onLateFrame += tick;
            EngineLoop.onResetWorld -= reset;
            EngineLoop.onResetWorld += reset;
        }

        private static void reset()
        {
            all.Clear();
            nextAddress = 0;
        }

        public bool Initialize()
        {
            if (running)
            {
                return false;
            }
            _initialized = true;
            return true;
        }

        public bool StartAsServer()
        {
            if (!_initialized || running)
            {
                return false;
            }
            if (_address == null)
            {
                // A distinct sender address per server instance.
                _address = "::ffff:127.0.0." + (++nextAddress);
            }
            running = isServer = true;
            _nextSend = Time.time;
            return true;
        }

        public bool StartAsClient()
        {
            if (!_initialized || running)
            {
                return false;
            }
            running = isClient = true;
            return true;
        }

        public void StopBroadcast()
        {
            running = isServer = isClient = _initialized = false;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

        private static void tick()
        {
            all.RemoveAll(d => d == null);
            foreach (NetworkDiscovery server in all.ToArray())
            {
                if (!server.running || !server.isServer || Time.time < server._nextSend)
                {
                    continue;
                }
                // A fixed one-second period; UNET's component reads it from its broadcastInterval
                // field, in milliseconds.
                server._nextSend = Time.time + 1f;
                foreach (NetworkDiscovery c in all.ToArray())
                {
                    if (c != null && c.running && c.isClient)
                    {
                        c.OnReceivedBroadcast(server._address, server.broadcastData);
                    }
                }
            }
        }
    }
}
