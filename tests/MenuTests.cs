/*
 * Checks the menu flow through the Game harness: splash to main menu timing, the in-game HUD,
 * pause and resume, ending from pause and replaying, the sound toggle, tutorial paging and the
 * consent settings. Assertions read the printed "show" output for the presented menus, score, high
 * score and time scale. TakesInput presses a tray chunk's first block and releases it at the same
 * point, reporting whether the press picked the chunk. CloseAllLeavesNoPresentingPopup calls
 * MenuManager directly instead of tapping.
 */
using System.Linq;
using BrataRen.MenuSystem;
using UnityEngine;
using Xunit;

public class MenuTests
{
    // True when a press on a tray chunk picks it, that is, when the game takes input.
    static bool TakesInput(Game game)
    {
        GameEntity chunk = Game.Chunks[0];
        Vector3 block = chunk.view.gameObject.transform.GetChild(0).position;
        game.Run($"down {block.x} {block.y}");
        // Read before the release, while the chunk would still be held.
        bool picked = chunk.isChunkPicked;
        game.Run($"up {block.x} {block.y}");
        return picked;
    }

    [Fact]
    public void SplashShowsThenMainMenuAfterGameConfigTime()
    {
        using var game = new Game(toMainMenu: false);
        // The trailing newline shows the splash is the only menu listed.
        Assert.Contains("menus: SplashScreen\n", game.Show());
        // After 0.02 + 2.3 = 2.32 s, the splash's 1 s entry and 1.5 s stay are not over. 1.5 s
        // more reaches 3.82 s, past its exit ending at 3.5 s.
        Assert.DoesNotContain("MainMenu", game.Run("wait 2.3", "show"));
        Assert.Contains("menus: MainMenu\n", game.Run("wait 1.5", "show"));
    }

    [Fact]
    public void PlayShowsTheHud()
    {
        using var game = new Game();
        string shown = game.Run("tap play", "wait 1", "show");
        Assert.Contains("menus: InGameMenu\n", shown);
        Assert.Contains("score: 0\nhighscore: 0", shown);
    }

    [Fact]
    public void PauseStopsTimeAndInputAndResumeRestoresThem()
    {
        using var game = new Game();
        game.Run("tap play", "wait 1");
        // A drop first, so the pause menu has a score from play to show.
        game.Drag(Game.Chunks[0], 0, 0);

        string paused = game.Run("tap pause", "wait 1", "show");
        Assert.Contains("menus: PauseMenu\n", paused);
        Assert.Contains("score: " + Contexts.sharedInstance.game.score.value, paused);
        // With the time scale at 0, a press on a chunk no longer picks it.
        Assert.Contains("time scale: 0", paused);
        Assert.False(TakesInput(game));

        string resumed = game.Run("tap resume", "wait 1", "show");
        Assert.Contains("menus: InGameMenu", resumed);
        Assert.Contains("time scale: 1", resumed);
        Assert.True(TakesInput(game));
    }

    [Fact]
    public void HomeFromPauseEndsTheGameAndReplayStartsAgain()
    {
        using var game = new Game();
        game.Run("tap play", "wait 1");
        game.Drag(Game.Chunks[0], 0, 0);
        int score = Contexts.sharedInstance.game.score.value;

        // Home from pause ends the round as a leave and shows the end menu with the score so far.
        string ended = game.Run("tap pause", "wait 1", "tap home", "wait 1.5", "show");
        Assert.Contains("endgame type=leave", ended);
        Assert.Contains("menus: EndGameMenu\n", ended);
        Assert.Contains("score: " + score, ended);

        string replayed = game.Run("tap replay", "wait 1.5", "show");
        Assert.Contains("menus: InGameMenu\n", replayed);
        Assert.Contains("score: 0", replayed);
        // Ending again reaches the end menu, whose home button then leads back to the main menu.
        game.Run("tap pause", "wait 1", "tap home", "wait 1.5");
        Assert.Contains("menus: MainMenu", game.Run("tap home", "wait 1.5", "show"));
    }

    [Fact]
    public void SoundFlipsMuteStateIconAndEvent()
    {
        using var game = new Game();
        // Each tap flips the mute state, swaps the button's icon and sends a ui event named after
        // the new state.
        string off = game.Run("tap sound", "show");
        Assert.True(GameServices.Audio.IsMuted());
        Assert.Contains("ui type=sound_off", off);
        Assert.Contains("icon: sprite sound_off", off);

        string on = game.Run("tap sound", "show");
        Assert.False(GameServices.Audio.IsMuted());
        Assert.Contains("ui type=sound_on", on);
        Assert.Contains("icon: sprite sound_on", on);
    }

    [Fact]
    public void TutorialMenuPagesAndTurnsInputOffEachTimeItOpens()
    {
        using var game = new Game();
        // Fills the tray without starting play, so TakesInput has a chunk to press while the main
        // menu is up.
        ChunkTray.Fill();
        for (int open = 0; open < 2; open++)
        {
            // The tutorial opens over the main menu, which stays listed before it.
            Assert.Contains("menus: MainMenu, TutorialMenu", game.Run("tap tutorial", "wait 1", "show"));
            Assert.False(TakesInput(game));
            // Next and previous move between the tutorials2 and tutorials1 pages.
            Assert.Contains("tutorialImage: sprite tutorials2", game.Run("tap next", "show"));
            Assert.Contains("tutorialImage: sprite tutorials1", game.Run("tap previous", "show"));
            Assert.Contains("menus: MainMenu\n", game.Run("tap close", "wait 1", "show"));
            // Input comes back on close, and goes off again on the second opening.
            Assert.True(TakesInput(game));
        }
    }

    [Fact]
    public void GdprShowsConsentSettings()
    {
        using var game = new Game();
        Assert.Contains("[GDPR]", game.Run("tap gdpr"));
    }

    [Fact]
    public void CloseAllLeavesNoPresentingPopup()
    {
        using var game = new Game();
        // Single also checks that the scene holds exactly one MenuManager.
        MenuManager menuManager = Object.FindObjectsOfType<MenuManager>().Single();
        menuManager.Present<TutorialMenu>();
        Assert.NotNull(menuManager.GetPresentingPopup());
        menuManager.CloseAll();
        Assert.Null(menuManager.GetPresentingPopup());
    }
}
