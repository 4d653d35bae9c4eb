// The start of the game, with this program in the engine's place: it registers the prefabs the draw loads and makes
// the UI scene's objects (tests/Game.Tests/Scene.cs), builds what the first scene holds (the sound manager, whose
// Awake readies the game's saved settings, the role builders, which load their bundles during the login, and the boot
// behaviour GameManager), points the game-server stand-in at a world file (default: world.json next to this program),
// runs frames and prints what the game logs, then what the game holds and the figures drawn.
// Usage: dotnet run --project example [world.json] [frames]
using System;
using System.IO;
using UnityEngine;
using Network;

static class Program
{
    static int Main(string[] args)
    {
        string world = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "world.json");
        int frames = args.Length > 1 ? int.Parse(args[1]) : 30;

        Debuger.IsDebugOpened = true;
        GameServer.Current = new GameServer();
        GameServer.Current.Load(world);
        Console.WriteLine("== server stand-in: " + world);

        // The game's scenes, the art the draw loads and the UI scene's objects (see Scene.cs); then the first scene.
        Engine.Scenes = Scene.Levels;
        Scene.Register();
        Scene.UI();
        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
        Scene.RoleBuilders();
        new GameObject("GameManager").AddComponent<GameManager>();

        for (int i = 0; i < frames; i++)
        {
            Engine.Step(0.1f);
        }

        Console.WriteLine();
        Console.WriteLine("== requests the server got");
        foreach (GameServer.Request r in GameServer.Current.Requests)
        {
            Console.WriteLine("  " + r.Host + ":" + r.Port + " " + r);
        }

        raltavioGameObjectPlayer player = raltavioGameGlobal.Singleton.Player;
        Console.WriteLine();
        if (player == null)
        {
            Console.WriteLine("== no player (login connected: " + Login.singleton.isConnected + ")");
            return 1;
        }
        Console.WriteLine("== player " + player.RoleID + " " + player.RoleName + ": gold " + player.RoleGold + ", RMB " + player.RoleRMB + ", fame " + player.FamousNum);
        foreach (raltavioGameObjectRestaurant rest in player.GetRestaurantsList())
        {
            Console.WriteLine("  restaurant " + rest.RestaurantID + " " + rest.RestaurantName + " (level " + rest.LevelNum + ")");
            foreach (raltavioGameObjectEmployee e in player.GetEmployeeByRestaurant(rest.RestaurantID))
            {
                Console.WriteLine("    staff " + e.EmployeeID + " " + e.EmployeeName + ", profession " + (EEmployeeProfession)e.State + ", level " + e.LevelNum);
            }
            foreach (raltavioGameObjectCookbook c in rest.Cookbooks.Values)
            {
                Console.WriteLine("    recipe " + c.CookbookID + (c.IsUp ? " (on the menu)" : ""));
            }
        }
        if (player.GetSauceList() != null)
        {
            foreach (raltavioGameObjectSauce s in player.GetSauceList().Values)
            {
                Console.WriteLine("  sauce " + s.sauceID + " x" + s.Cout);
            }
        }
        if (player.Depot != null)
        {
            foreach (bgoDepotData d in player.Depot.Values)
            {
                Console.WriteLine("  depot " + d.TempID + " x" + d.CurrentNum);
            }
        }
        if (raltavioGameGlobal.Singleton.Friends != null)
        {
            foreach (raltavioGameObjectFriend f in raltavioGameGlobal.Singleton.Friends.Values)
            {
                Console.WriteLine("  friend " + f.FRoleID + " " + f.FRoleName + " (" + f.FRestaurantName + ")");
            }
        }

        GameObject scene = GameObject.Find("LoadRestaurants");
        Console.WriteLine();
        Console.WriteLine("== drawn: " + (scene == null ? "nothing" : ""));
        if (scene != null)
        {
            PrintTree(scene.transform, "  ", 4);
        }
        Console.WriteLine();
        Console.WriteLine("== figures the role builders drew");
        foreach (raltavioGameObjectRestaurant rest in player.GetRestaurantsList())
        {
            bool own = rest.roleManager != null && rest.roleManager.transform.Find(player.RoleID.ToString()) != null;
            Console.WriteLine("  restaurant " + rest.RestaurantID + ": the player's figure " + (own ? "drawn" : "missing"));
            foreach (raltavioGameObjectFriend f in rest.EmployeeFriends)
            {
                Console.WriteLine("    friend at work " + f.FRoleID + ": figure " + (f.FriendGameObjectScript != null ? "drawn" : "missing"));
            }
        }
        Console.WriteLine();
        Console.WriteLine("== load end sent: " + (GameServer.Current.RequestsTo(RequestRoute.LOAD_END).Count > 0));
        Console.WriteLine("== script errors during the frames: " + Engine.Errors.Count);
        return 0;
    }

    static void PrintTree(Transform t, string indent, int depth)
    {
        Console.WriteLine(indent + t.name);
        if (depth == 0)
        {
            return;
        }
        foreach (Transform child in t)
        {
            PrintTree(child, indent + "  ", depth - 1);
        }
    }
}
