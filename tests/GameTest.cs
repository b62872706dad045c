using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;

// The engine's state is static: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install: the last app has quit, the prefs are empty, the store is unpaid, the
/// language is none of the listed ones, and what the game logs is kept in log.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Engine.Quit();
        PlayerPrefs.DeleteAll();
        Engine.Scenes.Clear();
        Store.paid = false;
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Console.SetOut(log);
    }

    /// <summary>
    /// Launches the app as the start does, after the last launch has quit.
    /// </summary>
    protected static void Launch()
    {
        Engine.Quit();
        IAPManager.m_StoreController = null;
        Scenes.Launch();
    }

    /// <summary>
    /// Launches with consent stored and plays on into the game scene.
    /// </summary>
    protected static void Play()
    {
        Init.valueGDPR = 1;
        Launch();
        Engine.Run(3.1f);
    }
}
