/*
 * Spawns the same block prefab at every position it is given, at height 0 with no rotation. It
 * counts the rows started and reports completion once that count reaches length, unless it is
 * marked infinite. Reset zeroes the counter so the section can run again.
 */
using UnityEngine;

public class ConstantSection : LevelSection
{
    [Tooltip("The block prefab to use")]
    public GameObject block;
    [Tooltip("How many rows to generate in this section")]
    public int length = 3;
    [Tooltip("Whether this section should repeat forever (in which case ignore the length parameter)")]
    public bool isInfinite;

    private int rowCount;

    public override void StartNewBlockRow(float zPos)
    {
        rowCount++;
    }

    public override GameObject GenerateBlock(float xPos, float zPos)
    {
        Vector3 pos = new Vector3(xPos, 0, zPos);
        return Instantiate(block, pos, Quaternion.identity);
    }

    public override bool IsCompleted()
    {
        // With length 3, the section is completed after the third StartNewBlockRow call, when
        // rowCount is 3. An infinite section never completes.
        return !isInfinite && rowCount >= length;
    }

    public override void Reset()
    {
        rowCount = 0;
    }
}
