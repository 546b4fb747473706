/*
 * Each test loads a small level through Play and checks positions, sprite names or the camera
 * after whole presses. Every test starts with Load, which resets the shared static scene and held
 * keys.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayTests
{
    static Vector3 Walk(string level, string keys)
    {
        var (player, _) = Play.Load(level);
        foreach (char key in keys) Play.Press(key);
        return player.transform.position;
    }

    [Fact]
    public void StepGlidesOneTileAtATimeAndUpWins()
    {
        var (player, _) = Play.Load("P");
        // All four arrows are held for the first frame. After four frames the player is mid-glide,
        // and the final cell shows that only Up was taken.
        Input.held.UnionWith(Enum.GetValues<KeyCode>());
        Play.Press('U', 4);
        Assert.InRange(player.transform.position.y, 0.6f, 1.4f);
        Play.Press('U');
        Assert.Equal(new Vector3(0.5f, 1.5f, 0), player.transform.position);
    }

    [Fact]
    public void OnlyImpassableBlocksAndSpriteFacesEachStep()
    {
        // The player starts at x = 1.5. L is stopped by '#' but R passes through 'o', so U and D
        // end at (2.5, 0.5).
        var (player, _) = Play.Load("#Po");
        foreach (char key in "LRUD")
        {
            Play.Press(key);
            Assert.Equal(key, player.GetComponent<SpriteRenderer>().sprite.name[0]);
        }
        Assert.Equal(new Vector3(2.5f, 0.5f, 0), player.transform.position);
    }

    [Fact]
    public void BeltsCarryOnFromBeltToBelt() => Assert.Equal(new Vector3(2.5f, 1.5f, 0), Walk("P>^.", "R"));

    [Fact]
    public void IceSlidesUntilFloorOrBlocked()
    {
        Assert.Equal(new Vector3(3.5f, 0.5f, 0), Walk("PII.", "R"));
        // The slide stops on the ice at x = 1.5 because '#' fills the next cell.
        Assert.Equal(new Vector3(1.5f, 0.5f, 0), Walk("PI#", "R"));
    }

    [Fact]
    public void CameraKeepsOffsetEachFrameAndStaysWithoutPlayer()
    {
        var (player, camera) = Play.Load("P");
        Play.Press('R', 3);
        // Four frames leave the player mid-glide, and the camera matches the player's position
        // plus its offset even then.
        Assert.Equal(player.transform.position + camera.offset, camera.transform.position);
        (_, camera) = Play.Load(".");
        Play.Press('R');
        Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
    }
}
