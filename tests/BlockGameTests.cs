/*
 * Drives the block game end to end through the Game harness. Each test builds a fresh scene and
 * data folder, enters play with "tap play" and a one-second wait, then presses, moves and releases
 * the pointer on tray chunks. It checks the board in GridService, the chunk views, the printed
 * score and the saved high score. A chunk's int[,] data marks a block with 1, and the score after
 * a drop on an empty board equals the chunk's block count. FitRules uses the GridService singleton
 * alone, so it clears the grid before and after.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BlockGameTests
{
    /// <summary>
    /// Keeps every value OnScore receives, so the test can read the one heard after the drop.
    /// </summary>
    class ScoreRecorder : IScoreListener
    {
        public readonly List<int> scores = new List<int>();
        public void OnScore(GameEntity entity, int value) => scores.Add(value);
    }

    /// <summary>
    /// Sums the chunk's data; with 1 for a block and 0 for a gap, an L of three blocks in a 2x2
    /// array gives 3.
    /// </summary>
    static int Blocks(GameEntity chunk) => chunk.chunk.data.Cast<int>().Sum();

    [Fact]
    public void GameConfigLoadsFromResources()
    {
        // The 1.5 s stay matches the splash timing that Game's four-second start wait and the menu
        // tests count on.
        Assert.Equal(1.2f, GameConfig.Instance.scale);
        Assert.Equal(1.5f, GameConfig.Instance.splashScreenDuration);
    }

    [Fact]
    public void PressPicksChunkDragMovesItAndScoreListenerHearsTheDrop()
    {
        using var game = new Game();
        game.Run("tap play", "wait 1");
        var recorder = new ScoreRecorder();
        // The recorder hears scores through an entity of its own that carries the listener.
        Contexts.sharedInstance.game.CreateEntity().AddScoreListener(recorder);
        GameEntity chunk = Game.Chunks[0];
        Transform view = chunk.view.gameObject.transform;
        // Pressing on the first block's world position hits the chunk whatever its shape.
        Vector3 block = view.GetChild(0).position;
        int blocks = Blocks(chunk);

        game.Run($"down {block.x} {block.y}");
        Assert.True(chunk.isChunkPicked);
        // A picked chunk is shown at full scale, up from the 0.7 it has in the tray.
        Assert.Equal(1f, view.localScale.x, 3);

        game.Run("move 2.5 -1");
        float width = chunk.chunk.data.GetLength(0);
        // The dragged view sits a quarter of the chunk's width left of the pointer and 3 above it:
        // for a chunk 2 wide, pointer (2.5, -1) puts it at (2, 2). Game.Drag inverts this offset.
        Assert.Equal(2.5f - width / 4, view.position.x, 3);
        Assert.Equal(2f, view.position.y, 3);

        game.Run("up 2.5 -1", "wait 0.1");
        // This is the first drop on an empty board, so the score heard equals the chunk's block
        // count.
        Assert.Equal(blocks, recorder.scores.Last());
    }

    [Fact]
    public void ChunkDroppedOnFreeCellsLandsAndScores()
    {
        using var game = new Game();
        game.Run("tap play", "wait 1");
        GameEntity chunk = Game.Chunks[0];
        int[,] data = chunk.chunk.data;
        GameObject view = chunk.view.gameObject;

        // Drag brings data[0,0] over cell (2, 3), so each block at [x, y] lands on cell (2 + x, 3
        // + y).
        game.Drag(chunk, 2, 3);
        string shown = game.Show();

        for (int x = 0; x < data.GetLength(0); x++)
            for (int y = 0; y < data.GetLength(1); y++)
                Assert.Equal(data[x, y] == 1, GridService.Singleton.HasGridElement(2 + x, 3 + y));
        // The GameObject converts to false once it is destroyed, so the chunk's view is gone after
        // landing.
        Assert.False(view);
        Assert.Contains("score: " + data.Cast<int>().Sum(), shown);
    }

    [Fact]
    public void ChunkDroppedOffBoardOrOverTakenCellsGoesBackToTray()
    {
        using var game = new Game();
        game.Run("tap play", "wait 1");
        GameEntity[] chunks = Game.Chunks;
        // The first chunk takes its cells from (0, 0) on, so the third chunk cannot go there.
        game.Drag(chunks[0], 0, 0);

        // Cell (20, 20) is off the board.
        game.Drag(chunks[1], 20, 20);
        game.Drag(chunks[2], 0, 0);

        for (int i = 1; i < 3; i++)
        {
            Transform view = chunks[i].view.gameObject.transform;
            Assert.False(chunks[i].isChunkPicked);
            // Tray slot i sits at (3 * i, -3) with scale 0.7, and a rejected chunk returns to
            // both, unpicked.
            Assert.Equal(new Vector2(3 * i, -3), (Vector2)view.position);
            Assert.Equal(0.7f, view.localScale.x, 3);
        }
    }

    [Fact]
    public void TrayRefillsAfterItsThirdChunk()
    {
        using var game = new Game();
        game.Run("tap play", "wait 1");
        GameEntity[] first = Game.Chunks;

        for (int i = 0; i < 3; i++)
            game.Drag(first[i], 0, 3 * i);

        GameEntity[] next = Game.Chunks;
        Assert.Equal(3, next.Length);
        // No entity from the first tray survives, so all three chunks after the refill are new.
        Assert.Empty(next.Intersect(first));
    }

    [Fact]
    public void BoardWithNoRoomEndsTheGameWithTheScore()
    {
        using var game = new Game();
        game.Run("tap play", "wait 1");
        GameEntity chunk = Game.Chunks[0];
        int[,] data = chunk.chunk.data;
        // Fills every cell except those the chunk's own blocks need at the corner. The chunk then
        // fits only at (0, 0) and leaves the board full once dropped; for a 2x2 corner with a gap
        // at [1,1], cell (1, 1) is filled beforehand.
        for (int x = 0; x < GridService.Size; x++)
            for (int y = 0; y < GridService.Size; y++)
                if (x >= data.GetLength(0) || y >= data.GetLength(1) || data[x, y] == 0)
                    GridService.Singleton.Put(new int[,] { { 1 } }, x, y);

        int blocks = Blocks(chunk);

        // The drag's own output holds the end event sent when no chunk can fit.
        string dropped = game.Drag(chunk, 0, 0);
        string shown = game.Run("wait 1.5", "show");

        Assert.Contains("endgame type=gameover", dropped);
        Assert.Contains("menus: EndGameMenu", shown);
        Assert.Contains("score: " + blocks, shown);
    }

    [Fact]
    public void HighscoreSurvivesRestart()
    {
        string dataPath;
        int blocks;
        using (var game = new Game())
        {
            game.Run("tap play", "wait 1");
            blocks = Blocks(Game.Chunks[0]);
            game.Drag(Game.Chunks[0], 0, 0);
            // The folder is kept so the second Game reads what the first one saved.
            dataPath = game.DataPath;
        }

        using (var game = new Game(dataPath))
        {
            // The saved high score shows on the main menu at start and again during a new round.
            Assert.Contains("highscore: " + blocks, game.Show());
            Assert.Contains("highscore: " + blocks, game.Run("tap play", "wait 1", "show"));
        }
    }

    [Fact]
    public void FitRules()
    {
        GridService grid = GridService.Singleton;
        grid.Clear();
        int[,] bar = { { 1 }, { 1 } };
        int[,] corner = { { 1, 1 }, { 1, 0 } };

        // The bar spans two cells in x and one in y, so these results make the board 8 cells a
        // side: at (6, 7) it covers x 6..7; at (7, 0) it needs x 8; a start at -1 or at y 8 is
        // out.
        Assert.True(grid.Fits(bar, 6, 7));
        Assert.False(grid.Fits(bar, 7, 0));
        Assert.False(grid.Fits(bar, -1, 0));
        Assert.False(grid.Fits(bar, 0, 8));

        grid.Put(new int[,] { { 1 } }, 4, 4);
        Assert.False(grid.Fits(bar, 3, 4));
        // At (3, 3) the corner covers (3, 3), (3, 4) and (4, 3), leaving its gap over the taken
        // (4, 4); the bar at (3, 4) needed (4, 4).
        Assert.True(grid.Fits(corner, 3, 3));

        // A checkerboard of taken cells leaves no two neighbouring free cells, so the two-cell bar
        // fits nowhere while a single block still does.
        for (int x = 0; x < GridService.Size; x++)
            for (int y = 0; y < GridService.Size; y++)
                if ((x + y) % 2 == 0 && !grid.HasGridElement(x, y))
                    grid.Put(new int[,] { { 1 } }, x, y);
        Assert.False(grid.FitsAnywhere(bar));
        Assert.True(grid.FitsAnywhere(new int[,] { { 1 } }));
        // The singleton outlives this test, so the grid is emptied for those that follow.
        grid.Clear();
    }
}
