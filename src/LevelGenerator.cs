using UnityEngine;

/// <summary>
/// The generator: asks the sections, in order, for rows of blocks ahead of the player. After the last section it
/// starts again from the first.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
    [Tooltip("The sections to use, in order")]
    public LevelSection[] sections;
    [Tooltip("The x position of each lane")]
    public float[] lanes = { -2f, 0f, 2f };
    [Tooltip("Distance between two rows")]
    public float rowSpacing = 5f;
    [Tooltip("How far ahead of the player rows are generated")]
    public float viewDistance = 50f;

    private int current;
    private float nextRowZ;

    void Start()
    {
        nextRowZ = transform.position.z;
        StartSection(0);
    }

    void Update()
    {
        while (nextRowZ < GameManager.Player.transform.position.z + viewDistance)
        {
            LevelSection section = sections[current];
            if (section.IsCompleted())
            {
                StartSection((current + 1) % sections.Length);
                continue;
            }
            section.StartNewBlockRow(nextRowZ);
            foreach (float x in lanes)
            {
                section.GenerateBlock(x, nextRowZ);
            }
            nextRowZ += rowSpacing;
        }
    }

    /// <summary>
    /// Reset must come first, or a reused section counts as already completed.
    /// </summary>
    void StartSection(int index)
    {
        current = index;
        sections[current].Reset();
        sections[current].SendMessage("OnSectionStarted", SendMessageOptions.DontRequireReceiver);
    }
}
