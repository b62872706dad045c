using UnityEngine;

/// <summary>
/// Runs forward at speed. Sections that speed the game up change speed directly.
/// </summary>
public class Player : MonoBehaviour
{
    [Tooltip("Forward speed in units per second")]
    public float speed = 10f;

    private float startSpeed;

    /// <summary>
    /// The speed now relative to the speed at Awake. For example, speed 11 after a start at 10 gives 1.1.
    /// </summary>
    public float SpeedMultiplier { get { return speed / startSpeed; } }

    void Awake()
    {
        startSpeed = speed;
    }

    void Update()
    {
        transform.position += Vector3.forward * speed * Time.deltaTime;
    }
}
