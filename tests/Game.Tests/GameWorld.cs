using System;
using System.IO;
using Network;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Plays the first scene for a test: a fresh engine, a fresh server stand-in answering from a world file
/// (example/world.json unless another is given), the sound manager and the boot behaviour, then frames until the
/// game has logged in, joined and built the player.
/// </summary>
public static class GameWorld
{
    public static GameServer Server;

    public static string SampleWorld
    {
        get { return Path.Combine(AppContext.BaseDirectory, "world.json"); }
    }

    public static GameServer NewServer(string worldFile)
    {
        Engine.Reset();
        Scene.NewGame();
        Server = new GameServer();
        GameServer.Current = Server;
        if (worldFile != null)
        {
            Server.Load(worldFile);
        }
        return Server;
    }

    /// <summary>A fresh engine and server from the sample world, its join reply (the player's role, restaurants and
    /// lists) changed by editJoin.</summary>
    public static GameServer NewServer(Action<JsonObject> editJoin)
    {
        NewServer(SampleWorld);
        JsonObject join = (JsonObject)((JsonObject)Json(File.ReadAllText(SampleWorld))["routes"])[RequestRoute.JOIN_GAME];
        editJoin(join);
        Server.Reply(RequestRoute.JOIN_GAME, join);
        return Server;
    }

    /// <summary>Boots the game (its scenes as Scene.Levels lists them) against the server as set; returns the player the join built (or null).</summary>
    public static raltavioGameObjectPlayer Boot(int frames = 10)
    {
        Engine.Scenes = Scene.Levels;
        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
        new GameObject("GameManager").AddComponent<GameManager>();
        Steps(frames);
        return raltavioGameGlobal.Singleton.Player;
    }

    public static void Steps(int frames, float seconds = 0.1f)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(seconds);
        }
    }

    /// <summary>Plays the player's click on an object, as NGUI's camera sends it.</summary>
    public static void Click(GameObject go)
    {
        UICamera.Notify(go, "OnClick", null);
    }

    public static JsonObject Json(string text)
    {
        return (JsonObject)SimpleJson.SimpleJson.DeserializeObject(text);
    }
}
