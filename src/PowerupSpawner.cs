using UnityEngine;

/// <summary>
/// Marks a section that can spawn powerups. LevelSection looks it up in Start.
/// </summary>
public class PowerupSpawner : MonoBehaviour
{
}
