// Stand-in for the game server's client (a Pomelo-style client: connect to a host and port, request(route, msg, _, cb),
// on(event, handler) for the server's pushes, disconnect). The real client talks to the game server over a socket;
// this one opens none: it hands every request to the in-process server stand-in (GameServer.Current) and keeps the
// replies and pushes in a queue. Poll (which the game's GameManager calls from its Update) hands out what came in
// before the running frame: a reply or push reaches the game on the next UnityEngine.Engine.Step.
using System;
using System.Collections.Generic;
using SimpleJson;

namespace Network
{
    public class PomeloClient
    {
        private readonly Dictionary<string, List<Action<JsonObject>>> handlers = new Dictionary<string, List<Action<JsonObject>>>();
        private readonly List<KeyValuePair<int, Action>> inbox = new List<KeyValuePair<int, Action>>();
        private readonly object gate = new object();

        public string host { get; private set; }
        public int port { get; private set; }
        public bool isConnected { get; private set; }

        public PomeloClient() { }

        /// <summary>Connects to host:port; the handshake answer ({"code": 200}) comes on the next frame.</summary>
        public void connect(string host, int port, Action<JsonObject> handshakeCallback)
        {
            this.host = host;
            this.port = port;
            connect(null, handshakeCallback);
        }

        /// <summary>Connects to the host and port given before; the handshake answer comes on the next frame.</summary>
        public void connect(JsonObject user, Action<JsonObject> handshakeCallback)
        {
            GameServer server = GameServer.Current;
            server.Attach(this);
            isConnected = true;
            JsonObject reply = new JsonObject();
            reply["code"] = 200L;
            if (handshakeCallback != null) Enqueue(() => handshakeCallback(reply));
        }

        public void disconnect()
        {
            isConnected = false;
            GameServer.Current.Detach(this);
        }

        /// <summary>Registers a handler for a server push.</summary>
        public void on(string eventName, Action<JsonObject> handler)
        {
            List<Action<JsonObject>> list;
            if (!handlers.TryGetValue(eventName, out list))
            {
                list = new List<Action<JsonObject>>();
                handlers[eventName] = list;
            }
            list.Add(handler);
        }

        /// <summary>Sends a request; the server's reply reaches the callback on the next frame.</summary>
        public void request(string route, JsonObject msg, object unused, Action<JsonObject> callback)
        {
            JsonObject reply = GameServer.Current.Receive(this, route, msg);
            if (callback != null) Enqueue(() => callback(reply));
        }

        internal void Deliver(string eventName, JsonObject data)
        {
            Enqueue(() =>
            {
                List<Action<JsonObject>> list;
                if (!handlers.TryGetValue(eventName, out list)) return;
                foreach (Action<JsonObject> h in list.ToArray()) h(data);
            });
        }

        /// <summary>Delivers, in arrival order, the replies and pushes that came in before the running frame
        /// (UnityEngine.Time.frameCount). Those that arrive during this frame wait for the next one.</summary>
        public void Poll()
        {
            List<Action> due = new List<Action>();
            lock (gate)
            {
                int frame = UnityEngine.Time.frameCount;
                inbox.RemoveAll(e =>
                {
                    if (e.Key >= frame) return false;
                    due.Add(e.Value);
                    return true;
                });
            }
            foreach (Action a in due)
            {
                // As the engine does with a script's error: report it and go on with the rest.
                try { a(); }
                catch (Exception e) { UnityEngine.Engine.ReportError(e); }
            }
        }

        private void Enqueue(Action a)
        {
            lock (gate) inbox.Add(new KeyValuePair<int, Action>(UnityEngine.Time.frameCount, a));
        }
    }
}
