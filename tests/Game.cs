using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static state: one test at a time, each in a new world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static readonly StringWriter output = new StringWriter();

    // The example's menu, as the start shows it.
    public static void Start()
    {
        Console.SetOut(output);
        Example.Start();
    }

    // Plays input lines the way the start reads them; returns what they printed.
    public static string Play(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in lines)
            Example.Line(line);
        return output.ToString();
    }

    public static T[] All<T>() => Engine.Live<T>().ToArray();
}
