/*
 * Tracks LAN game servers heard on the network by keeping one entry per sender address, each
 * stamped with an expiry four seconds after its latest broadcast. The DiscoveryHook reports each
 * broadcast through onReceivedBroadcastHandler, and OnReceivedBroadcast adds or replaces that
 * sender's entry. While the hook runs as a client, Update sweeps out expired entries about every
 * two seconds. StartBroadcast and StartListen clear the list, stop any running hook, wait one
 * second in a coroutine, then re-initialize the hook as server or client and call the caller's
 * callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Game.Scripts.LANGame.Hook;
using UnityEngine;

namespace Assets.Game.Scripts.LANGame
{
    /// <summary>
    /// 局域网发现
    /// </summary>
    [AddComponentMenu("Game/LANGame/LANDiscovery")]
    public class LANDiscovery : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before Awake, because Awake subscribes to it and every method uses it
        /// without a null check.
        /// </summary>
        public DiscoveryHook hook;
        /// <summary>
        /// Holds at most one entry per address, because OnReceivedBroadcast replaces an existing
        /// entry instead of adding a second one.
        /// </summary>
        public List<ServerBroadcastData> receivedDatas = new List<ServerBroadcastData>();

        /// <summary>
        /// Adds up frame time between expiry sweeps and is reset to zero after each sweep.
        /// </summary>
        private float _checkTimer;

        #region Interface

        private void Awake()
        {
            hook.onReceivedBroadcastHandler += OnReceivedBroadcast;
        }

        private void Update()
        {
            if (hook.running && hook.isClient)
            {
                // Example: a broadcast received at Time.time 10 expires at 14, and the next sweep
                // that runs after 14 removes it, so an entry can stay up to about two seconds past
                // its expiry.
                if (_checkTimer >= 2.0f)
                {
                    _checkTimer = 0.0f;
                    // Walks backwards so that RemoveAt does not shift entries that have not been
                    // checked yet.
                    for (var i = receivedDatas.Count - 1; i >= 0; i--)
                    {
                        if (receivedDatas[i].expirationTime <= Time.time)
                        {
                            receivedDatas.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    _checkTimer += Time.deltaTime;
                }
            }
        }

        public void OnReceivedBroadcast(string fromAddress, string data)
        {
            var i = GetReceivedDatasIndex(fromAddress);
            var bd = new ServerBroadcastData();
            bd.address = fromAddress;
            bd.data = data;
            // Each new broadcast from the same sender pushes its expiry four seconds forward, so a
            // server stays listed while it keeps broadcasting.
            bd.expirationTime = Time.time + 4.0f;
            if (i >= 0)
            {
                receivedDatas[i] = bd;
            }
            else
            {
                receivedDatas.Add(bd);
            }
        }

        public int GetReceivedDatasIndex(string address)
        {
            // Returns the index of the last entry with this address, or -1 when the list has none.
            for (var i = receivedDatas.Count - 1; i >= 0; i--)
            {
                if (receivedDatas[i].address.Equals(address))
                {
                    return i;
                }
            }
            return -1;
        }

        public void StartBroadcast(Action onStart, Action onComplete, Action<string> onError)
        {
            // Clears results from any earlier session before the coroutine is queued.
            receivedDatas.Clear();
            try
            {
                StartCoroutine(startBroadcast(onStart, onComplete));
            }
            catch (Exception e)
            {
                if (onError != null)
                {
                    onError(e.Message);
                }
            }
        }

        private IEnumerator<YieldInstruction> startBroadcast(Action onStart, Action onComplete)
        {
            if (onStart != null)
            {
                onStart();
            }

            // Stops a hook that is still running, then waits one second before Initialize and
            // StartAsServer run.
            Stop();
            yield return new WaitForSeconds(1.0f);
            hook.Initialize();
            hook.StartAsServer();
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public void StartListen(Action onStart, Action onComplete, Action<string> onError)
        {
            receivedDatas.Clear();
            // Resetting the timer makes the first expiry sweep run about two seconds after
            // listening starts.
            _checkTimer = 0.0f;
            try
            {
                StartCoroutine(startListen(onStart, onComplete));
            }
            catch (Exception e)
            {
                if (onError != null)
                {
                    onError(e.Message);
                }
            }
        }

        private IEnumerator<YieldInstruction> startListen(Action onStart, Action onComplete)
        {
            if (onStart != null)
            {
                onStart();
            }

            Stop();
            yield return new WaitForSeconds(1.0f);
            hook.Initialize();
            hook.StartAsClient();
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public void Stop()
        {
            if (hook.running)
            {
                hook.StopBroadcast();
            }
        }

        #endregion
    }
}
