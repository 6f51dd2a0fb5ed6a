// Stand-in for UNET's NetworkBehaviour (single process: this process is the host or a client; SyncVar hooks run each frame).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>
        /// True on every behaviour while the manager's server flag is set, whether spawned or not;
        /// in UNET it comes from the object's own NetworkIdentity.
        /// </summary>
        public bool isServer { get { return NetworkServer.active; } }
        public bool isLocalPlayer { get; internal set; }

        public NetworkBehaviour()
        {
            SyncVarWatch.Add(this);
        }

        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }

        // Marks the object's behaviours as spawned for this process and runs their start callbacks.
        internal static void SpawnObject(GameObject go, bool local)
        {
            foreach (NetworkBehaviour b in go.GetComponentsInChildren<NetworkBehaviour>(true))
            {
                b.isLocalPlayer = local;
                b.OnStartClient();
                if (local)
                {
                    b.OnStartLocalPlayer();
                }
            }
        }
    }

    // Each late frame a [SyncVar(hook=...)] field whose value differs from the last seen one calls its hook with the new value.
    // The first look at an object only records its values (the spawn state, which UNET hands over without hooks).
    internal static class SyncVarWatch
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<NetworkBehaviour, object[]> seen = new Dictionary<NetworkBehaviour, object[]>();
        private static readonly Dictionary<System.Type, List<(FieldInfo field, MethodInfo hook)>> hooks = new Dictionary<System.Type, List<(FieldInfo, MethodInfo)>>();

        public static void Add(NetworkBehaviour b)
        {
            seen[b] = null;
            EngineLoop.onLateFrame -= Tick;
            EngineLoop.onLateFrame += Tick;
            EngineLoop.onResetWorld -= seen.Clear;
            EngineLoop.onResetWorld += seen.Clear;
        }

        private static List<(FieldInfo field, MethodInfo hook)> hooksOf(System.Type t)
        {
            if (!hooks.TryGetValue(t, out var list))
            {
                list = hooks[t] = new List<(FieldInfo, MethodInfo)>();
                for (var c = t; c != typeof(NetworkBehaviour); c = c.BaseType)
                {
                    foreach (FieldInfo f in c.GetFields(Flags))
                    {
                        var name = f.GetCustomAttribute<SyncVarAttribute>()?.hook;
                        MethodInfo m = null;
                        for (var h = t; name != null && m == null; h = h.BaseType)
                        {
                            m = h.GetMethod(name, Flags);
                        }
                        if (m != null)
                        {
                            list.Add((f, m));
                        }
                    }
                }
            }
            return list;
        }

        private static void Tick()
        {
            foreach (NetworkBehaviour b in new List<NetworkBehaviour>(seen.Keys))
            {
                if (b == null)
                {
                    seen.Remove(b);
                    continue;
                }
                var list = hooksOf(b.GetType());
                var last = seen[b];
                var now = list.ConvertAll(h => h.field.GetValue(b)).ToArray();
                seen[b] = now;
                for (var k = 0; last != null && k < now.Length; k++)
                {
                    if (!Equals(now[k], last[k]))
                    {
                        try
                        {
                            // Here the hook runs after the field already holds the new value, on
                            // the host as well; UNET calls a hook on clients when an update
                            // arrives, before the field changes, and leaves the field unchanged
                            // unless the hook assigns it.
                            list[k].hook.Invoke(b, new[] { now[k] });
                        }
                        catch (TargetInvocationException ex)
                        {
                            Debug.LogError("Exception in SyncVar hook " + list[k].hook.Name + ": " + ex.InnerException);
                        }
                    }
                }
            }
        }
    }
}
