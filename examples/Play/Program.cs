// The Unity player's part: builds the first scene and runs frames; standard input is the
// touchscreen and the display:
//   tap NAME            NGUI press, release and click on the first active object of that name
//   wait SECONDS        runs frames for that long
//   contact NAME OTHER  the physics engine's report that the two met
//   drag NAME DX DY     a finger put on NAME at DX, DY from its centre and held there
//   release NAME        that finger lifted
//   type NAME TEXT      TEXT (the rest of the line, empty allowed) into the UIInput NAME, then return
//   peer NAME           another device on the LAN, its player named NAME: it joins this host's lobby, else it hosts
//   screen              prints the active labels' texts, the lines drawn with GUI and the cars
//   quit
// With no input it runs a few seconds of frames and exits.
using System;
using System.Globalization;
using Assets.Game.Scripts;
using Assets.Game.Scripts.LANGame;
using Assets.Game.Scripts.LANGame.LANPlayer;
using Assets.Game.Scripts.Model;
using UnityEngine;
using UnityEngine.Networking;

public static class Program
{
    const float FRAME = 1 / 30f;

    public static void Main()
    {
        Scenes.Boot();
        EngineLoop.Frame(FRAME);
        bool anyCommand = false;
        for (string line; (line = Console.ReadLine()) != null; )
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            anyCommand = true;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit")
            {
                return;
            }
            if (!Commands.Run(words))
            {
                Console.WriteLine("unknown command: " + line.Trim());
            }
        }
        if (!anyCommand)
        {
            EngineLoop.Run(5f, FRAME);
        }
    }
}

public static class Commands
{
    public static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
            case "tap" when words.Length == 2:
                Tap(words[1]);
                return true;
            case "contact" when words.Length == 3:
                Contact(words[1], words[2]);
                return true;
            case "drag" when words.Length == 4:
                Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                return true;
            case "release" when words.Length == 2:
                Release(words[1]);
                return true;
            case "peer" when words.Length == 2:
                Peer(words[1]);
                return true;
            case "type" when words.Length >= 2:
                Type(words[1], string.Join(" ", words, 2, words.Length - 2));
                return true;
            case "screen":
                foreach (string text in Screen())
                {
                    Console.WriteLine("  | " + text);
                }
                return true;
        }
        return false;
    }

    // The first active object of that name, else the LAN car whose player has that nickname.
    static GameObject find(string name)
    {
        GameObject go = GameObject.Find(name);
        LANPlayerObject car = go == null ? LANGameManager.players.Find(p => p.nickname == name && p.gameObject.activeInHierarchy) : null;
        if (car != null)
        {
            go = car.gameObject;
        }
        if (go == null)
        {
            Console.WriteLine("no active object named " + name);
        }
        return go;
    }

    /// <summary>A finger on an NGUI object: press, release and click, then one frame.</summary>
    public static void Tap(string name)
    {
        GameObject go = find(name);
        if (go != null)
        {
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
            EngineLoop.Frame(1 / 30f);
        }
    }

    /// <summary>
    /// A finger put on NAME and moved DX, DY from its centre (the touch point), then held:
    /// NGUI's press, drag start and drag, then one frame.
    /// </summary>
    public static void Drag(string name, float dx, float dy)
    {
        GameObject go = find(name);
        if (go != null)
        {
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnDragStart", null);
            UICamera.Notify(go, "OnDrag", new Vector2(dx, dy));
            EngineLoop.Frame(1 / 30f);
        }
    }

    /// <summary>The held finger lifted from NAME: drag end and release, then one frame.</summary>
    public static void Release(string name)
    {
        GameObject go = find(name);
        if (go != null)
        {
            UICamera.Notify(go, "OnDragEnd", null);
            UICamera.Notify(go, "OnPress", false);
            EngineLoop.Frame(1 / 30f);
        }
    }

    /// <summary>
    /// Another device on the LAN whose player is named NAME, then one frame. While this device hosts,
    /// it joins the lobby: a lobby player for its connection sends its nickname and car, as its own
    /// device would. Else it hosts: its discovery broadcasts NAME, which is returned.
    /// </summary>
    public static NetworkDiscovery Peer(string name)
    {
        NetworkDiscovery discovery = null;
        if (NetworkServer.active)
        {
            LANLobbyPlayer player = (LANLobbyPlayer)LANNetwork.Instance.ConnectRemotePlayer();
            if (player == null)
            {
                Console.WriteLine("the lobby takes no more players");
                return null;
            }
            player.Cmd_SetNickname(name);
            CarModel[] cars = GlobalRes.Instance.CarModels;
            player.Cmd_SetCar(cars[UnityEngine.Random.Range(0, cars.Length)].id);
        }
        else
        {
            GameObject device = new GameObject("Peer " + name);
            UnityEngine.Object.DontDestroyOnLoad(device);
            discovery = device.AddComponent<NetworkDiscovery>();
            discovery.broadcastData = name;
            discovery.Initialize();
            discovery.StartAsServer();
        }
        EngineLoop.Frame(1 / 30f);
        return discovery;
    }

    /// <summary>TEXT typed into the UIInput NAME, then the keyboard's return, then one frame.</summary>
    public static void Type(string name, string text)
    {
        GameObject go = find(name);
        if (go != null)
        {
            UIInput input = go.GetComponent<UIInput>();
            input.value = text;
            input.Submit();
            EngineLoop.Frame(1 / 30f);
        }
    }

    /// <summary>
    /// The two met: OnTriggerEnter to NAME when OTHER's collider is a trigger, else
    /// OnCollisionEnter to both, each with the other's collider and their relative velocity.
    /// </summary>
    public static void Contact(string name, string otherName)
    {
        GameObject go = find(name);
        GameObject other = find(otherName);
        if (go == null || other == null)
        {
            return;
        }
        Collider collider = go.GetComponentInChildren<Collider>();
        Collider otherCollider = other.GetComponentInChildren<Collider>();
        if (otherCollider.isTrigger)
        {
            go.SendMessage("OnTriggerEnter", otherCollider, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Vector3 velocity = velocityOf(other) - velocityOf(go);
            go.SendMessage("OnCollisionEnter", new Collision(otherCollider, velocity), SendMessageOptions.DontRequireReceiver);
            other.SendMessage("OnCollisionEnter", new Collision(collider, -velocity), SendMessageOptions.DontRequireReceiver);
        }
        EngineLoop.Frame(1 / 30f);
    }

    static Vector3 velocityOf(GameObject go)
    {
        Rigidbody body = go.GetComponentInParent<Rigidbody>();
        return body != null ? body.velocity : Vector3.zero;
    }

    /// <summary>The texts of the active labels, the lines drawn with GUI this frame, then each car's position and heading.</summary>
    public static System.Collections.Generic.List<string> Screen()
    {
        var texts = new System.Collections.Generic.List<string>();
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (label.enabled && label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
            {
                texts.Add(label.name + ": " + label.text);
            }
        }
        texts.AddRange(GUI.lines);
        foreach (Assets.Game.Scripts.Player.Controller car in UnityEngine.Object.FindObjectsOfType<Assets.Game.Scripts.Player.Controller>())
        {
            texts.Add(car.name + " at " + car.myTransform.position + " heading " + Math.Round(car.myTransform.eulerAngles.y));
        }
        return texts;
    }
}
