using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with the example's scenes; none may leave a script error behind.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected const float Dt = 1f / 60f;

    protected HostTest()
    {
        Engine.Reset();
        Engine.echo = false;
        typeof(Kongregate).GetField("_isApiLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Application.persistentDataPath = Directory.CreateTempSubdirectory("save").FullName;
        Scenes.Register();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.errors);
    }

    protected static void Load(string scene)
    {
        Engine.Load(scene);
        Engine.Frame(Dt);
    }

    // The click lands in the next frame; the frame after shows its result.
    protected static void Click(string caption)
    {
        Assert.True(Engine.Click(caption), "no button " + caption);
        Engine.Frame(Dt);
        Engine.Frame(Dt);
    }

    protected static bool Shows(string text)
    {
        return Engine.screen.Exists(line => line.EndsWith(": " + text));
    }

    protected static T Find<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    protected static T Named<T>(string name) where T : Component
    {
        return (T)GameObject.Find(name).GetComponent(typeof(T));
    }

    protected static Collider Body(string name, int layer, string tag, Vector3 position)
    {
        GameObject body = new GameObject(name);
        body.layer = layer;
        body.tag = tag;
        body.transform.position = position;
        body.AddComponent(typeof(Rigidbody));
        return (Collider)body.AddComponent(typeof(Collider));
    }

    // A level entered from the level select, so the profile comes along.
    protected static Profile PlayLevel(int levelNumber)
    {
        Load("LevelSelect");
        Load(new Game().levels[levelNumber].sceneName);
        return Director.profile;
    }
}
