// A plain stand-in for the Unity engine's tilemaps: one-unit cells counted from the origin.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps;

public class TileBase : Object { }

public class Tilemap
{
    readonly Dictionary<Vector3Int, TileBase> tiles = new();
    public Vector3Int WorldToCell(Vector3 p) => new((int)MathF.Floor(p.x), (int)MathF.Floor(p.y), (int)MathF.Floor(p.z));
    public TileBase GetTile(Vector3Int cell) => tiles.GetValueOrDefault(cell);
    public void SetTile(Vector3Int cell, TileBase tile) => tiles[cell] = tile;
}
