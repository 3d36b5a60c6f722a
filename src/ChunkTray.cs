using System;
using System.Linq;
using UnityEngine;
using Entitas.Unity;

/// <summary>
/// The three chunks below the board that the player drags from, each at TrayScale.
/// </summary>
public static class ChunkTray
{
    public const float TrayScale = 0.7f;

    static readonly int[][,] shapes =
    {
        new int[,] { { 1 } },
        new int[,] { { 1 }, { 1 } },
        new int[,] { { 1, 1 } },
        new int[,] { { 1 }, { 1 }, { 1 } },
        new int[,] { { 1, 1 }, { 1, 1 } },
        new int[,] { { 1, 1 }, { 1, 0 } },
    };

    static readonly GameEntity[] chunks = new GameEntity[3];
    static readonly System.Random random = new System.Random();

    public static bool IsEmpty { get { return chunks.All(chunk => chunk == null); } }

    public static bool AnyFits()
    {
        return chunks.Any(chunk => chunk != null && GridService.Singleton.FitsAnywhere(chunk.chunk.data));
    }

    public static void Fill()
    {
        for (int i = 0; i < chunks.Length; i++)
            chunks[i] = Create(shapes[random.Next(shapes.Length)], i);
    }

    public static void Clear()
    {
        foreach (var chunk in chunks.Where(chunk => chunk != null).ToList())
            Remove(chunk);
    }

    /// <summary>
    /// Puts a chunk back at its place in the tray.
    /// </summary>
    public static void Return(GameEntity chunk)
    {
        chunk.view.gameObject.transform.position = Place(Array.IndexOf(chunks, chunk));
    }

    /// <summary>
    /// Takes a chunk out of the tray and destroys it, its blocks and their entities.
    /// </summary>
    public static void Remove(GameEntity chunk)
    {
        chunks[Array.IndexOf(chunks, chunk)] = null;
        var view = chunk.view.gameObject;
        foreach (var link in view.GetComponentsInChildren<EntityLink>(true))
        {
            var entity = link.entity;
            link.gameObject.Unlink();
            entity.Destroy();
        }
        UnityEngine.Object.Destroy(view);
    }

    static Vector3 Place(int index)
    {
        return new Vector3(index * 3, -3);
    }

    static GameEntity Create(int[,] data, int index)
    {
        var context = Contexts.sharedInstance.game;
        var tileSize = GridService.Singleton.TileSize;
        var view = new GameObject("Chunk");
        var entity = context.CreateEntity();
        entity.AddChunk(data);
        entity.AddView(view);
        view.Link(entity);

        for (int x = 0; x < data.GetLength(0); x++)
        {
            for (int y = 0; y < data.GetLength(1); y++)
            {
                if (data[x, y] != 1)
                    continue;
                var block = new GameObject("Block");
                block.transform.SetParent(view.transform, false);
                block.transform.localPosition = new Vector3((x + 0.5f) * tileSize.x, (y + 0.5f) * tileSize.y);
                block.AddComponent<BoxCollider2D>().size = tileSize;
                var blockEntity = context.CreateEntity();
                blockEntity.AddChunkBlock(view);
                block.Link(blockEntity);
            }
        }

        view.transform.localScale = Vector3.one * TrayScale;
        view.transform.position = Place(index);
        return entity;
    }
}
