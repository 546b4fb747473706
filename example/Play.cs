// Does the engine's part for src/: builds a scene from a level, holds arrow keys and plays frames.
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Every cell holds at most one thing, because each character is either a tile, a box or the
/// player. The scene, the held keys and the running coroutines are all static and shared by every
/// call.
/// </summary>
public static class Play
{
    /// <summary>
    /// Parallel to "I^v&lt;&gt;" in Load, so the character's index picks the tile name: '^' at
    /// index 1 gives "ConveyorBeltUp".
    /// </summary>
    static readonly string[] Tiles = "Ice ConveyorBeltUp ConveyorBeltDown ConveyorBeltLeft ConveyorBeltRight".Split();

    public static void Main(string[] args)
    {
        // The level comes from standard input, and every character of all the arguments, joined
        // together, is pressed in turn.
        var (player, camera) = Load(Console.In.ReadToEnd());
        foreach (char key in string.Concat(args))
        {
            Press(key);
            // A level without 'P' prints empty player fields, but the camera is always placed, so
            // its position always prints.
            Console.WriteLine($"{key} {player?.transform.position} {player?.GetComponent<SpriteRenderer>().sprite?.name} {camera.transform.position}");
        }
    }

    // Top row first, one character a one-unit cell, objects at the cell's centre.
    public static (PlayerMovement, CameraFollow) Load(string level)
    {
        // Load clears the scene and the held keys first, because both are static and would
        // otherwise keep objects and keys from an earlier Load.
        GameObject.scene.Clear();
        Input.held.Clear();
        // At 1/60 s a frame, Press's default of 120 frames (121 calls) plays about two seconds.
        Time.deltaTime = 1 / 60f;
        var map = new Tilemap();
        var camera = Place<CameraFollow>(new Vector3(0, 0, -10));
        // The offset is the camera's own starting point, so the follower keeps the player at (0,
        // 0, -10) from it.
        camera.offset = camera.transform.position;
        PlayerMovement player = null;
        // Without the trim, a trailing newline would add an empty top row and shift every y up by
        // one. Rows are flipped so that in two rows the top one gets y = 1.
        string[] rows = level.TrimEnd('\n').Split('\n');
        for (int r = 0; r < rows.Length; r++)
            for (int x = 0, y = rows.Length - 1 - r; x < rows[r].Length; x++)
            {
                char c = rows[r][x];
                // Any character outside "I^v<>#oP", such as '.', leaves plain empty floor. For
                // example, '>' at x = 2 in a one-row level sets ConveyorBeltRight at cell (2, 0).
                int tile = "I^v<>".IndexOf(c);
                var at = new Vector3(x + 0.5f, y + 0.5f, 0);
                if (tile >= 0)
                    map.SetTile(new Vector3Int(x, y, 0), new() { name = Tiles[tile] });
                else if (c == '#' || c == 'o')
                    Place<Collider2D>(at, c == '#' ? "Impassable" : "Untagged");
                else if (c == 'P')
                {
                    // With several 'P's, the last one becomes the returned player and the camera's
                    // target.
                    player = Place<PlayerMovement>(at);
                    player.gameObject.AddComponent<SpriteRenderer>();
                    player.tileset = map;
                    player.spriteUp = new() { name = "Up" };
                    player.spriteDown = new() { name = "Down" };
                    player.spriteLeft = new() { name = "Left" };
                    player.spriteRight = new() { name = "Right" };
                    camera.player = player.transform;
                }
            }
        return (player, camera);
    }

    // Holds the key (U, D, L or R) for one frame, then plays two seconds of frames.
    public static void Press(char key, int frames = 120)
    {
        // U, D, L and R map to 0 to 3, in the order of KeyCode. Any other character adds -1, which
        // GetKey is never asked for, so frames simply play with no key.
        Input.held.Add((KeyCode)"UDLR".IndexOf(key));
        // The for-increment clears the keys after the first Frame, so only that frame sees them,
        // and frames + 1 frames run in all.
        for (int i = 0; i <= frames; i++, Input.held.Clear()) MonoBehaviour.Frame();
    }

    static T Place<T>(Vector3 at, string tag = null) where T : Component, new()
    {
        var o = new GameObject { tag = tag };
        o.transform.position = at;
        return o.AddComponent<T>();
    }
}
