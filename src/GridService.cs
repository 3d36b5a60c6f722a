using UnityEngine;

/// <summary>
/// The 8 x 8 board, its lower-left corner at the world origin, one TileSize a cell. A chunk's data
/// is placed with its [0, 0] on a given cell.
/// </summary>
public class GridService
{
    public const int Size = 8;

    public static readonly GridService Singleton = new GridService();

    public readonly Vector2 TileSize = Vector2.one;

    private readonly GameObject[,] gridElements = new GameObject[Size, Size];

    public bool HasGridElement(int x, int y)
    {
        return gridElements[x, y] != null;
    }

    public bool Fits(int[,] data, int x, int y)
    {
        for (int i = 0; i < data.GetLength(0); i++)
        {
            for (int j = 0; j < data.GetLength(1); j++)
            {
                if (data[i, j] != 1)
                    continue;
                if (x + i < 0 || y + j < 0 || x + i >= Size || y + j >= Size || HasGridElement(x + i, y + j))
                    return false;
            }
        }
        return true;
    }

    public bool FitsAnywhere(int[,] data)
    {
        for (int x = 0; x < Size; x++)
            for (int y = 0; y < Size; y++)
                if (Fits(data, x, y))
                    return true;
        return false;
    }

    /// <summary>
    /// Puts a grid element in each cell under a block and returns how many it put.
    /// </summary>
    public int Put(int[,] data, int x, int y)
    {
        int count = 0;
        for (int i = 0; i < data.GetLength(0); i++)
        {
            for (int j = 0; j < data.GetLength(1); j++)
            {
                if (data[i, j] != 1)
                    continue;
                var gridElement = new GameObject("GridElement");
                gridElement.transform.position = new Vector3((x + i + 0.5f) * TileSize.x, (y + j + 0.5f) * TileSize.y);
                gridElements[x + i, y + j] = gridElement;
                count++;
            }
        }
        return count;
    }

    public void Clear()
    {
        foreach (var gridElement in gridElements)
            if (gridElement != null)
                Object.Destroy(gridElement);
        System.Array.Clear(gridElements, 0, gridElements.Length);
    }
}
