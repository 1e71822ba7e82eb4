using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene and runs its frames at 60 a second.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Clear();
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Host.Step(1f / 60f);
    }

    protected static GameObject Find(string tag)
    {
        return GameObject.FindGameObjectWithTag(tag);
    }

    /// <summary>What the action logs as errors.</summary>
    protected static string Errors(Action action)
    {
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try { action(); } finally { Console.SetError(error); }
        return log.ToString();
    }
}
