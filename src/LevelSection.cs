/*
 * Base class for level sections: subclasses place blocks row by row, report completion and can be
 * reset. Start caches the PowerupSpawner on the same object, which stays null before Start runs or
 * if there is none.
 */
using UnityEngine;

public abstract class LevelSection : MonoBehaviour
{
    public abstract void StartNewBlockRow(float zPos);

    public abstract GameObject GenerateBlock(float xPos, float zPos);

    public abstract bool IsCompleted();

    public abstract void Reset();

    protected PowerupSpawner powerupSpawner;

    public PowerupSpawner PowerupSpawner { get { return powerupSpawner; } }

    void Start()
    {
        powerupSpawner = GetComponent<PowerupSpawner>();
    }
}
