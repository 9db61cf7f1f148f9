/*
 * Tests that reset the engine loop before each test, round-trip a RoleExpVo through SerializeUtils
 * via a temp file, check that a missing file reads back as null, and step AnimationScript
 * components through fixed 0.02 s frames in line, circle and rotate modes.
 */
using System.IO;
using UnityEngine;
using Xunit;

// 002_XMLSerialize: the binary config save/load and the AnimationScript mover.
[Collection("Game")]
public class XmlSerializeTests
{
    public XmlSerializeTests()
    {
        // xUnit builds a fresh instance per test, so this reset runs before every test; the shared
        // "Game" collection keeps these tests from running in parallel with other members.
        EngineLoop.Reset();
    }

    [Fact]
    public void ConfigObjectSavedAndReadBackThroughTheGameBinder()
    {
        // The GUID in the name keeps concurrent or repeated runs from sharing a file.
        string path = Path.Combine(Path.GetTempPath(), "roleexp_" + System.Guid.NewGuid().ToString("N") + ".bytes");
        RoleExpVo saved = new RoleExpVo { lv = 12, lvexp = 3400 };
        XMLSerialize.SerializeUtils.serializer(path, saved);

        RoleExpVo loaded = XMLSerialize.SerializeUtils.deserializer(path) as RoleExpVo;

        // Deleting before the asserts means a failing assert still leaves no temp file behind.
        File.Delete(path);
        Assert.NotNull(loaded);
        Assert.Equal(12, loaded.lv);
        Assert.Equal(3400, loaded.lvexp);
    }

    [Fact]
    public void MissingFileReadsAsNull()
    {
        Assert.Null(XMLSerialize.SerializeUtils.deserializer(Path.Combine(Path.GetTempPath(), "no_such_table.bytes")));
    }

    /// <summary>
    /// In the circle and rotate tests, speed acts as degrees per second.
    /// </summary>
    static AnimationScript Mover(ENUM_ANIMATION_SCRIPT type, ENUM_DIRECTION dir, float speed)
    {
        GameObject go = new GameObject("prop");
        AnimationScript script = go.AddComponent<AnimationScript>();
        script.type = type;
        script.direction = dir;
        script.speed = speed;
        return script;
    }

    [Fact]
    public void LineModeWalksToTheEndAndTurnsBack()
    {
        AnimationScript line = Mover(ENUM_ANIMATION_SCRIPT.LINE, ENUM_DIRECTION.X, 0.5f);
        line.toVec = new Vector3(2, 0, 0);
        for (int i = 0; i < 4; i++)
            EngineLoop.RunFrame(0.02f);
        // Within one step of the end the ends swap...
        Assert.Equal(1.5f, line.transform.position.x, 3);
        Assert.Equal(Vector3.zero, line.toVec);

        for (int i = 0; i < 2; i++)
            EngineLoop.RunFrame(0.02f);
        // ...so it walks back toward the start.
        Assert.Equal(0.5f, line.transform.position.x, 3);
    }

    [Fact]
    public void CircleModeOrbitsTheOffsetCentre()
    {
        AnimationScript circle = Mover(ENUM_ANIMATION_SCRIPT.CIRCLE, ENUM_DIRECTION.X, 90f);
        circle.circleSize = 1f;
        for (int i = 0; i < 50; i++)
            EngineLoop.RunFrame(0.02f);
        // A quarter turn (90 degrees a second for one second) round the point one unit along x.
        Vector3 p = circle.transform.position;
        // Distance 1 from the centre (1,0,0), with x near 1 and |z| near 1, puts the point a
        // quarter turn round; Abs lets the test pass whichever way it turns.
        Assert.Equal(1f, Vector3.Distance(p, new Vector3(1, 0, 0)), 3);
        Assert.Equal(1f, p.x, 1);
        Assert.Equal(1f, Mathf.Abs(p.z), 1);
    }

    [Fact]
    public void RotateModeTurnsAboutTheChosenAxis()
    {
        AnimationScript spin = Mover(ENUM_ANIMATION_SCRIPT.ROTATE, ENUM_DIRECTION.Y, 45f);
        // Fifty frames of 0.02 s make one second, so 45 degrees a second should end at 45 about y
        // with x unchanged.
        for (int i = 0; i < 50; i++)
            EngineLoop.RunFrame(0.02f);
        Assert.Equal(45f, spin.transform.eulerAngles.y, 1);
        Assert.Equal(0f, spin.transform.eulerAngles.x, 1);
    }
}
