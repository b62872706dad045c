using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;

// The engine's state is static: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh launch: the last app has quit, the prefs are empty, the store is unpaid, and what
/// the game logs is kept in log.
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
        IAPManager.m_StoreController = null;
        Console.SetOut(log);
    }
}
