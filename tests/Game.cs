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

    // A level from the menu, past the no-aggression second, with the two players standing on
    // the floor at the given places, facing right.
    public static PlayerController[] Match(float x1 = -5, float x2 = 5, string button = "Play")
    {
        Start();
        Play("click " + button, "1.5");
        PlayerController[] players = Stand(x1, x2);
        Play("0.1");
        return players;
    }

    // The round's two players, standing on the floor at the given places, facing right.
    public static PlayerController[] Stand(float x1 = -5, float x2 = 5)
    {
        PlayerController[] players = All<PlayerController>();
        Place(players[0], x1, -9.5f);
        Place(players[1], x2, -9.5f);
        return players;
    }

    public static void Place(Component player, float x, float y)
    {
        player.transform.position = new Vector3(x, y);
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
