using System;
using Network;

/// <summary>
/// Where the game server is and the link to it. The address is a setting that points at this machine unless the
/// environment says otherwise (GAME_SERVER_HOST, GAME_SERVER_PORT); the login asks this gate for the connector.
/// </summary>
public class ServerConfig
{
    /// <summary>
    /// The client linked to the game server; GameManager makes it at the start.
    /// </summary>
    public static PomeloClient pclient;

    /// <summary>
    /// The account the login uses (kept for the relogin).
    /// </summary>
    public static string strGuid = string.Empty;

    public static string host = Setting("GAME_SERVER_HOST", "127.0.0.1");

    public static int port = Convert.ToInt32(Setting("GAME_SERVER_PORT", "3014"));

    static string Setting(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }
}
