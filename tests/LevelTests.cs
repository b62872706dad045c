/*
 * Tests of level generation. LoadLevel builds a scene with a camera, the player, the GameManager
 * and a LevelGenerator fed with the given sections, then runs one frame. The tests find spawned
 * blocks by their clone names and group them into rows by z. They check the row order across
 * sections, the three x positions in a row, section messages, the speed increase, and the
 * RandomScaler and SlideMotion components placed on the block prefabs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    private Player player;
    private Text info;

    /// <summary>
    /// Loads a game scene of a camera, the player at speed 10, the GameManager and a level that generates 12 units
    /// ahead, with the sections that addSections gives it.
    /// </summary>
    private void LoadLevel(Func<Transform, LevelSection[]> addSections)
    {
        // GameTest empties Engine.Scenes, so this builder becomes scene 0. The player and info
        // fields are only set once LoadScene runs it.
        Engine.Scenes.Add(() =>
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            player = new GameObject("Player").AddComponent<Player>();
            GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
            manager.player = player;
            manager.infoText = info = new GameObject("Info").AddComponent<Text>();
            LevelGenerator level = new GameObject("Level").AddComponent<LevelGenerator>();
            level.viewDistance = 12;
            // Sections get the level transform so they can be parented under the generator.
            level.sections = addSections(level.transform);
        });
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    private static ConstantSection Section(Transform level, string block, int length)
    {
        // A null level leaves the section unparented, so it can be driven by hand outside a scene.
        ConstantSection section = new GameObject(block + " section").AddComponent<ConstantSection>();
        section.transform.parent = level;
        section.block = Engine.Prefab(block);
        section.length = length;
        return section;
    }

    /// <summary>
    /// The "(Clone)" suffix that instantiation adds picks out spawned blocks and skips the prefabs.
    /// </summary>
    private static GameObject[] Blocks() => Engine.Objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();

    /// <summary>
    /// Each row as the first letter of its blocks' name and its z, such as "A0 A5 B10".
    /// </summary>
    private static string Rows() => string.Join(" ", Blocks().GroupBy(b => b.transform.position.z)
        .Select(row => row.First().name[0] + row.Key.ToString()));

    [Fact]
    public void SectionsGiveRowsOneAfterAnotherWithMessageAndSpeedUp()
    {
        LoadLevel(level =>
        {
            ConstantSection a = Section(level, "A", 4);
            a.gameObject.AddComponent<SectionMessage>().message = "Section A";
            ConstantSection b = Section(level, "B", 1);
            b.gameObject.AddComponent<SpeedIncreaser>().increaseFactor = 2;
            return new LevelSection[] { a, b };
        });
        Engine.Frame();
        // Rows sit 5 units apart. A view distance of 12 gives rows at 0, 5 and 10 first, all from
        // A.
        Assert.Equal("A0 A5 A10", Rows());
        Assert.All(Blocks().GroupBy(b => b.transform.position.z),
            row => Assert.Equal(new[] { -2f, 0f, 2f }, row.Select(b => b.transform.position.x)));
        Assert.Equal("", info.text);

        // Section A's four rows end at z 15, and B's single row sits at 20. B's factor of 2 takes
        // the speed from 10 to 20, and its message comes before A's message when the list wraps
        // back to A at 25.
        Engine.Run(0.9f);
        Assert.Equal(20f, player.speed);
        Assert.Equal("Speed Increased!", info.text);
        Engine.Run(0.2f);
        Assert.Equal("Section A", info.text);
        // StartsWith allows for more rows generated beyond 25 at the higher speed.
        Assert.StartsWith("A0 A5 A10 A15 B20 A25", Rows());
    }

    [Fact]
    public void InfiniteConstantSectionNeverEnds()
    {
        ConstantSection section = Section(null, "A", 1);
        section.isInfinite = true;
        // Two rows already exceed the length of 1, yet isInfinite keeps IsCompleted false.
        section.StartNewBlockRow(0);
        section.StartNewBlockRow(5);
        Assert.False(section.IsCompleted());
    }

    [Fact]
    public void BlocksGetRandomScalesBetweenMinAndMax()
    {
        LoadLevel(level =>
        {
            ConstantSection section = Section(level, "A", 3);
            RandomScaler scaler = section.block.AddComponent<RandomScaler>();
            scaler.minScale = new Vector3(1, 2, 3);
            scaler.maxScale = new Vector3(2, 4, 6);
            return new LevelSection[] { section };
        });
        // 0.1 s is only there to let the scaler run on the first three rows.
        Engine.Run(0.1f);
        Vector3[] scales = Blocks().Select(b => b.transform.localScale).ToArray();
        // Three rows of three blocks give 9.
        Assert.Equal(9, scales.Length);
        Assert.All(scales, s => Assert.True(s.x >= 1 && s.x <= 2 && s.y >= 2 && s.y <= 4 && s.z >= 3 && s.z <= 6, s.ToString()));
        Assert.True(scales.Distinct().Count() > 1);
        // If one random factor t drove every axis, then x would be 1 + t and y would be 2 + 2t. In
        // that case x - 1 would equal (y - 2) / 2 for every block, so this assertion shows the
        // axes are drawn apart.
        Assert.Contains(scales, s => s.x - 1 != (s.y - 2) / 2);
    }

    [Fact]
    public void SlidingBlocksStayBetweenStartAndOffsetAndSlowWithThePlayerButNeverSpeedUp()
    {
        LoadLevel(level =>
        {
            ConstantSection section = Section(level, "A", 1);
            SlideMotion motion = section.block.AddComponent<SlideMotion>();
            motion.offset = new Vector3(0, 2, 0);
            motion.cycleTime = 1;
            return new LevelSection[] { section };
        });
        Engine.Frame();
        GameObject[] blocks = Blocks();
        // Low starts at the top and high at the bottom, so the first frame moves both.
        float low = 2, high = 0;
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            // An offset of (0, 2, 0) from y 0 keeps every block's height within [0, 2]. The bounds
            // checked after the loop show that both ends are reached.
            Assert.All(blocks, b => Assert.InRange(b.transform.position.y, 0f, 2f));
            low = Math.Min(low, blocks[0].transform.position.y);
            high = Math.Max(high, blocks[0].transform.position.y);
        }
        Assert.True(low < 0.01f && high > 1.99f, low + " " + high);
        // Sliding moves only y, so x keeps the row positions.
        Assert.All(blocks, b => Assert.Contains(b.transform.position.x, new[] { -2f, 0f, 2f }));

        // With a straight curve the height is twice the phase, which shows how far each frame moves it.
        blocks[0].GetComponent<SlideMotion>().motionCurve =
            new AnimationCurve(new Keyframe(0, 0) { outTangent = 1 }, new Keyframe(1, 1) { inTangent = 1 });
        Engine.Frame();
        // With the straight curve, the height is 2 × phase, so phase is y / 2.
        float phase = blocks[0].transform.position.y / 2;
        player.speed = 5;
        // At speed 5, half of the player's starting 10, the phase moves 0.25 in 0.5 s. At speed 40
        // it moves 0.5, the same as at 10, which gives a total of 0.75.
        Engine.Run(0.5f);
        AssertPhase(phase + 0.25f, blocks[0]);
        player.speed = 40;
        Engine.Run(0.5f);
        AssertPhase(phase + 0.75f, blocks[0]);
    }

    private static void AssertPhase(float expected, GameObject block)
    {
        // The phase wraps at 1, so a difference near 1 counts as near 0. For example, 0.9995
        // against 0.0003 passes. Taking % 1 of the expected value maps 1.25 to 0.25.
        float difference = Math.Abs(expected % 1 - block.transform.position.y / 2);
        Assert.True(Math.Min(difference, 1 - difference) < 0.001f, expected % 1 + " " + block.transform.position.y / 2);
    }
}
