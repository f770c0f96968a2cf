using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the example host from a stage, fed with the lines a player types.
/// </summary>
sealed class Session
{
    readonly StringWriter output = new StringWriter();

    public Session(int stage, bool keepPrefs = false)
    {
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        Screen.width = 1334;
        Screen.height = 750;
        Host = new Host(output);
        Host.Load(stage);
    }

    public Host Host { get; }
    public GameManager M => Host.Manager;
    public bool Ended { get; private set; }

    // Runs the lines (separated by " / " or given apart) and returns the last line printed.
    public string Do(params string[] lines)
    {
        foreach (var line in lines.SelectMany(l => l.Split(" / ")))
            Ended = !Host.Run(line);
        return Last;
    }

    public string Last => output.ToString().TrimEnd().Split('\n').Last().TrimEnd('\r');
    public string All => output.ToString();
    public bool Holds(string item) => M.item.item_state.Contains(item);
    public string Text => M.ui.tool.bottom.text_frame.GetComponent<UILabel>().text;
    public string Up => M.up_screen.now_up;

    // Button b pressed counts[b] times, each press written as format with {0} for b.
    public static string Presses(string format, params int[] counts) =>
        string.Join(" / ", counts.SelectMany((n, b) => Enumerable.Repeat(string.Format(format, b), n)));

    // The stage's clear: saved, and the next stage loaded.
    public void AssertCleared(int stage)
    {
        Assert.Equal("Clear", PlayerPrefs.GetString($"ステージ{stage:00}"));
        Assert.Contains($"loaded Stage{stage + 1:00}", All);
    }
}
