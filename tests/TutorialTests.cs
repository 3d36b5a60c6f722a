/*
 * Runs the first-game tutorial through Game, reading its popup, highlight and dialogue from the
 * printed show output. It also marks events done through the tutorial manager to check which step
 * events get published. The first test reuses the data folder to show that a finished tutorial is
 * stored and not shown again.
 */
using BrataRen.Tutorial;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void StepsShowInTurnAndTheTutorialEndsForGood()
    {
        string dataPath;
        using (var game = new Game(toMainMenu: false))
        {
            string first = game.Show();
            // Step 1 highlights an 800 by 300 area centred at (0, -300).
            Assert.Contains("tutorial popup, highlight at (0.00, -300.00) size (800.00, 300.00)", first);
            Assert.Contains("dialogue: Drag a chunk from the tray onto the board.", first);

            string second = game.Run("tap next", "show");
            Assert.Contains("tutorial_funnel name=dragChunk step=1 type=firstGame", second);
            Assert.Contains("dialogue: Each block you put scores a point.", second);

            // A second next ends the tutorial, and the popup is gone.
            Assert.DoesNotContain("tutorial popup", game.Run("tap next", "show"));
            dataPath = game.DataPath;
        }

        using (var game = new Game(dataPath, toMainMenu: false))
            Assert.DoesNotContain("tutorial popup", game.Show());
    }

    [Fact]
    public void NextEventThatIsAlreadyDoneIsNotPublished()
    {
        using var game = new Game(toMainMenu: false);
        // With step 2's event already done, next publishes nothing, so the first dialogue stays
        // and no step is current.
        GameServices.TutorialManager.SetEventDone("tutorialStep2");

        string shown = game.Run("tap next", "show");

        Assert.Contains("dialogue: Drag a chunk", shown);
        Assert.Null(GameServices.TutorialManager.GetCurrentTutorialStepData());
    }

    [Fact]
    public void TutorialStepEndIsPublishedEvenWhenDone()
    {
        using var game = new Game(toMainMenu: false);
        // The end event is still published though marked done, so two taps of next close the
        // tutorial and mark it finished.
        GameServices.TutorialManager.SetEventDone("tutorialStepEnd");

        Assert.DoesNotContain("tutorial popup", game.Run("tap next", "tap next", "show"));
        Assert.True(GameServices.TutorialManager.IsTutorialDone());
    }

    [Fact]
    public void InsideHighlightLessItsPadding()
    {
        using var game = new Game(toMainMenu: false);
        // Step 1's highlight spans x -400..400 around (0, -300); feather 0.1 and radius 0.5 pad it
        // by 15, half of it on each side with the centred pivot.
        Assert.True(TutorialController.Instance.IsInsideHighlight(new Vector2(392, -300)));
        // Padding 7.5 in from x 400 puts the edge at 392.5, between these two points.
        Assert.False(TutorialController.Instance.IsInsideHighlight(new Vector2(393, -300)));
        // The highlight spans y -450..-150, padded in to -442.5, so -444 is outside.
        Assert.False(TutorialController.Instance.IsInsideHighlight(new Vector2(0, -444)));
    }
}
