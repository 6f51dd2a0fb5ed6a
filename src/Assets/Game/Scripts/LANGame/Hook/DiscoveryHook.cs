/*
 * Forwards each broadcast that NetworkDiscovery reports through OnReceivedBroadcast to one
 * handler, with the sender's address and the data.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Game.Scripts.LANGame.Hook
{
    /// <summary>
    /// Network discovery that hands every broadcast heard on to onReceivedBroadcastHandler.
    /// </summary>
    [AddComponentMenu("Game/LANGame/Hook/DiscoveryHook")]
    public class DiscoveryHook : NetworkDiscovery
    {
        public Action<string, string> onReceivedBroadcastHandler;

        public override void OnReceivedBroadcast(string fromAddress, string data)
        {
            // Broadcasts heard while no handler is set are dropped, not kept for later.
            if (this.onReceivedBroadcastHandler != null)
            {
                this.onReceivedBroadcastHandler(fromAddress, data);
            }
        }
    }
}
