/*
 * Base for every test class. Tests run one at a time because they share static engine state. Each
 * starts by clearing the host, pointing persistentDataPath at a new temp folder and recording log
 * messages as "Type: text", for example "Error: ...". Dispose clears the host and unhooks the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world and its own data folder; frames go through the host's hook.</summary>
public abstract class World : IDisposable
{
    protected readonly List<string> logs = new List<string>();

    protected World()
    {
        Host.Clear();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string text, string stack, LogType type) => logs.Add(type + ": " + text);

    protected static void Frames(int count, float dt = 0.1f)
    {
        // Advances the host count times, in 0.1 s steps by default.
        for (int i = 0; i < count; i++) Host.Step(dt);
    }

    protected static T Add<T>(string name = null, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Unity's Vector3 == allows a tiny tolerance, so values that are nearly equal pass.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, expected + " != " + actual);

    public virtual void Dispose()
    {
        Host.Clear();
        Application.logMessageReceived -= OnLog;
    }
}
