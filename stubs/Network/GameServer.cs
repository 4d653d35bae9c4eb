// Stand-in for the game server. It holds no game rules: it answers a route with the reply the host set for it
// (Reply, or a JSON file {"routes": {route: reply, ...}} given to Load), else {"code": 200}; it records every request
// it got (Requests) so a host can check what the game sent; Push(event, data) plays a server push to the clients'
// `on` handlers. Replies and pushes reach the game through PomeloClient.Poll on its next frame.
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJson;

namespace Network
{
    public class GameServer
    {
        /// <summary>One request as the server got it.</summary>
        public class Request
        {
            public string Route;
            public JsonObject Msg;
            public string Host;
            public int Port;
            public override string ToString() { return Route + " " + (Msg == null ? "null" : Msg.ToString()); }
        }

        private static GameServer current;

        /// <summary>The server the clients reach. A host may set a fresh one (e.g. one per test).</summary>
        public static GameServer Current
        {
            get { if (current == null) current = new GameServer(); return current; }
            set { current = value; }
        }

        private readonly Dictionary<string, JsonObject> replies = new Dictionary<string, JsonObject>();
        private readonly List<PomeloClient> clients = new List<PomeloClient>();
        public readonly List<Request> Requests = new List<Request>();

        /// <summary>Sets the reply for a route.</summary>
        public void Reply(string route, JsonObject reply)
        {
            replies[route] = reply;
        }

        /// <summary>Reads replies from a JSON file: {"routes": {route: reply, ...}}.</summary>
        public void Load(string path)
        {
            JsonObject file = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(path));
            object routes;
            if (file.TryGetValue("routes", out routes))
            {
                foreach (KeyValuePair<string, object> kv in (JsonObject)routes)
                    Reply(kv.Key, (JsonObject)kv.Value);
            }
        }

        /// <summary>The requests got on a route.</summary>
        public List<Request> RequestsTo(string route)
        {
            return Requests.FindAll(r => r.Route == route);
        }

        /// <summary>Plays a server push: every connected client's handlers for the event get the data.</summary>
        public void Push(string eventName, JsonObject data)
        {
            foreach (PomeloClient c in clients.ToArray()) c.Deliver(eventName, Copy(data));
        }

        internal void Attach(PomeloClient client)
        {
            if (!clients.Contains(client)) clients.Add(client);
        }

        internal void Detach(PomeloClient client)
        {
            clients.Remove(client);
        }

        internal JsonObject Receive(PomeloClient client, string route, JsonObject msg)
        {
            Requests.Add(new Request { Route = route, Msg = Copy(msg), Host = client.host, Port = client.port });
            JsonObject reply;
            if (replies.TryGetValue(route, out reply)) return Copy(reply);
            JsonObject ok = new JsonObject();
            ok["code"] = 200L;
            return ok;
        }

        // What goes over the wire is text: each side gets its own copy.
        private static JsonObject Copy(JsonObject o)
        {
            if (o == null) return null;
            return (JsonObject)SimpleJson.SimpleJson.DeserializeObject(o.ToString());
        }
    }
}
