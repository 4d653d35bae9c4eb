using UnityEngine;
using Xunit;
using static Scene;

public class SceneInputTests
{
    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static void Touch(params UnityEngine.Touch[] touches)
    {
        Input.SetTouches(touches);
        Engine.Step(0.1f);
    }

    static UnityEngine.Touch At(float x, float y, TouchPhase phase)
    {
        return new UnityEngine.Touch(new Vector2(x, y), phase);
    }

    [Fact]
    public void DragPansPinchZoomsTapPlaysItsSoundAndTheSwitchMutes()
    {
        Scene.Start();
        DecorateFillGrid.isInDecorateDesk = false; // static: an earlier test may have left decorating on
        // The sound manager as the first scene holds it, its clips set in the editor.
        Object.Destroy(GameObject.Find("SoundManager"));
        GameObject soundGo = new GameObject("SoundManager");
        soundGo.SetActive(false);
        AudioSource source = soundGo.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sound/BGM1");
        SoundManager sound = soundGo.AddComponent<SoundManager>();
        sound.Body = Resources.Load<AudioClip>("Sound/Body");
        soundGo.SetActive(true);
        // The effects' throttle is static: an earlier test's last sound may have left it shut (its reopening Invoke
        // went with that engine); the call it was waiting for opens it.
        soundGo.SendMessage("SoundPlayDown");

        // The town: the camera over a floor, a building that sounds when tapped, the scene's touch input.
        GameObject cameraGo = GameObject.Find("Main Camera");
        Camera camera = cameraGo.GetComponent<Camera>();
        Child(cameraGo, "Rain");
        cameraGo.AddComponent<CameraControll>();
        Box("Floor", new Vector3(640, 360, 100), new Vector3(4000, 4000, 1)).tag = "Floor";
        Box("Building", new Vector3(300, 300, 50), new Vector3(100, 100, 10)).AddComponent<SoundYouWantPlay>();
        new GameObject("Input").AddComponent<ProcessInput3D>();
        GameObject soundOff = new GameObject("SoundOff");
        Button(soundOff, sound, "SetSoundState", false);
        GameWorld.Steps(1);
        Assert.True(source.isPlaying);
        Vector3 start = cameraGo.transform.position;

        // One finger drags 10 to the right: the floor follows it, the camera glides on a little and stops.
        Touch(At(600, 500, TouchPhase.Began));
        Touch(At(610, 500, TouchPhase.Moved));
        Touch(At(610, 500, TouchPhase.Ended));
        Touch();
        GameWorld.Steps(5);
        Assert.InRange(cameraGo.transform.position.x, start.x - 13f, start.x - 12f);
        Assert.Equal(start.z, cameraGo.transform.position.z);
        // A long drag stops at the edge of the first restaurant.
        Touch(At(100, 500, TouchPhase.Began));
        Touch(At(900, 500, TouchPhase.Moved));
        Touch();
        GameWorld.Steps(10);
        Assert.Equal(10f, cameraGo.transform.position.x);

        // Two fingers spreading zoom in.
        Touch(At(500, 360, TouchPhase.Began), At(700, 360, TouchPhase.Began));
        Touch(At(450, 360, TouchPhase.Moved), At(750, 360, TouchPhase.Moved));
        Touch();
        Assert.Equal(18.5f, camera.fieldOfView, 3);

        // A tap on the building plays its sound; after the switch is turned off, the music stops and taps are silent.
        Tap(300, 300);
        Assert.Equal(new[] { sound.Body }, source.oneShots);
        GameWorld.Click(soundOff);
        Assert.False(source.isPlaying);
        Assert.Equal(0, SelfPrefs.GetInt("Sound"));
        Tap(300, 300);
        Assert.Single(source.oneShots);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>A finger's tap at the screen point, as the scene's touch input (ProcessInput3D) reads it.</summary>
    internal static void Tap(float x, float y)
    {
        Input.SetMousePosition(new Vector3(x, y, 0));
        Input.PressMouseButton(0);
        Touch(At(x, y, TouchPhase.Began));
        Input.ReleaseMouseButton(0);
        Touch(At(x, y, TouchPhase.Ended));
        Touch();
        GameWorld.Steps(2);
    }
}
