/*
 * Menu and level-selection tests each start from a fresh GamePlay scene with chosen PlayerPrefs,
 * through Scene.Load or Scene.OpenLevelSelection. Timed effects are checked by running the clock,
 * ads by printed lines, music by clip names and card locks through Locks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingLayerFadesOutInASecond()
    {
        Scene.Load();
        UnityEngine.UI.Image layer = Driver.Find<LoadingHandler>().LoadingLayer;
        // Half a second in, the alpha is near 0.5, and by 1.1 s it is at or below 0.
        Driver.Run(0.5f);
        Assert.InRange(layer.color.a, 0.4f, 0.6f);
        Driver.Run(0.6f);
        Assert.True(layer.color.a <= 0);
    }

    [Fact]
    public void MenuShowsRobotThenConverterThenJet()
    {
        Scene.Load();
        MainMenuLive live = Driver.Find<MainMenuLive>();
        // The robot shows until 4.9 s, the converter by 5.1 s, and the jet with its camera by 8.1
        // s.
        Driver.Run(4.9f);
        Assert.True(live.robot.activeSelf && !live.converter.activeSelf);
        Driver.Run(0.2f);
        Assert.True(live.converter.activeSelf && !live.robot.activeSelf);
        Driver.Run(3);
        Assert.True(live.jet.activeSelf && live.jetcam.activeSelf && !live.converter.activeSelf && !live.robocam.activeSelf);
    }

    [Fact]
    public void RateUsShowsOnTheThirdStartAndPlayOpensTheLevelSelection()
    {
        Scene.Load();
        Assert.False(Driver.Find<MainMenuHandler>().rateUsDialogue.activeSelf);
        // Start keeps PlayerPrefs, so this is the second start; the third, below, is the first to
        // show rate-us, together with the "Ads: banner 3" line.
        Scene.Start();
        Assert.False(Driver.Find<MainMenuHandler>().rateUsDialogue.activeSelf);
        Scene.Start();
        MainMenuHandler menu = Driver.Find<MainMenuHandler>();
        Assert.True(menu.rateUsDialogue.activeSelf);
        Assert.Equal(1, Scene.Printed("Ads: banner 3"));
        Assert.Equal("mainMenuMusic", SoundManager.instance.musicSource.clip.name);

        menu.PlayButtonClicked();
        Assert.True(menu.levelSelection.activeSelf && !menu.gameObject.activeSelf);
        Assert.Equal("selectionScreenMusic", SoundManager.instance.musicSource.clip.name);
    }

    [Fact]
    public void RateUsStopsOnceSetAndEscapeShowsOneExitAdASecond()
    {
        // A set RateUs keeps the dialogue hidden although RateIt is 3; holding Escape for 2.5 s
        // prints the exit ad three times.
        Scene.Load(("RateUs", 1), ("RateIt", 3));
        MainMenuHandler menu = Driver.Find<MainMenuHandler>();
        Assert.False(menu.rateUsDialogue.activeSelf);
        Driver.Hold(KeyCode.Escape);
        Driver.Run(2.5f);
        Driver.Release(KeyCode.Escape);
        Assert.Equal(3, Scene.Printed("Ads: exit ad"));

        // All three dialogues open, yet only two banner-hidden lines print.
        menu.AboutUsClicked();
        menu.SettingsClicked();
        menu.StoreClicked();
        Assert.True(menu.aboutUsDialogue.activeSelf && menu.settingsDialogue.activeSelf && menu.storeDialogue.activeSelf);
        Assert.Equal(2, Scene.Printed("Ads: banner hidden"));
    }

    [Fact]
    public void LockedCardOpensNothingAndOpenCardStartsItsLevel()
    {
        // With levels unlocked only up to 2, card 2 shows neither lock child and card 3 shows
        // both.
        LevelSelectionScript selection = Scene.OpenLevelSelection((MyPlayerPrefs.LevelsUnlocked, 2));
        Assert.Equal(new[] { false, false, true, true }, new[] { 2, 3 }.SelectMany(Locks).ToArray());

        // A locked card keeps the selection open; an open one sets the level, not as a video
        // level, and opens robot selection.
        selection.LevelCardClicked(3);
        Assert.True(selection.gameObject.activeSelf && !selection.robotSelection.activeSelf);
        selection.LevelCardClicked(2);
        Assert.Equal(2, GameConstants.currentLevel);
        Assert.False(GameConstants.isWatchVideoLevel);
        Assert.True(selection.robotSelection.activeSelf && !selection.gameObject.activeSelf);
    }

    [Fact]
    public void ContractsOpenTheRobotsWarCardWithoutPickUpOrKillCount()
    {
        int raised = 0;
        // Neither event may fire for the robots-war card, which is one past the last level number.
        LevelHandler.SetPickUpPosition += point => raised++;
        LevelHandler.SetEnemiesToKill += count => raised++;
        LevelSelectionScript selection = Scene.OpenLevelSelection();
        selection.ContractsButtonUp();
        Assert.False(selection.simpleLevels.activeSelf);
        selection.BackToSimpleLevelsPressed();
        Assert.True(selection.simpleLevels.activeSelf);

        selection.LevelCardClicked(GameConstants.TotalLevels + 1);
        Driver.Run(2.1f);
        Assert.True(selection.robotSelection.activeSelf);
        Assert.Equal(0, raised);
        Assert.Equal(1, Scene.Printed("Robots War Level Started."));
    }

    [Fact]
    public void BackReloadsTheGamePlayScene()
    {
        Scene.Load();
        MainMenuHandler menu = Driver.Find<MainMenuHandler>();
        menu.PlayButtonClicked();
        // Back reloads the scene, so a frame later a new MainMenuHandler shows the menu with the
        // selection hidden.
        Driver.Find<LevelSelectionScript>().backButtonPressed();
        Driver.Run(Driver.FrameStep);
        MainMenuHandler reloaded = Driver.Find<MainMenuHandler>();
        Assert.NotSame(menu, reloaded);
        Assert.True(reloaded.gameObject.activeSelf && !reloaded.levelSelection.activeSelf);
    }

    [Fact]
    public void WatchingTheVideoPlaysTheLockedLevel()
    {
        LevelSelectionScript selection = Scene.OpenLevelSelection();
        // Level 4 is locked with fresh prefs, yet the video path makes it current with the video
        // flag set.
        selection.watchVideoToPlay(4);
        Assert.Equal(4, GameConstants.currentLevel);
        Assert.True(GameConstants.isWatchVideoLevel);
        Assert.True(selection.robotSelection.activeSelf && !selection.gameObject.activeSelf);
    }

    [Fact]
    public void UnpaidPurchaseKeepsTheLocksAndOnlyTheProductsSuccessOpensEveryCard()
    {
        LevelSelectionScript selection = Scene.OpenLevelSelection();
        // A success for another product changes nothing: cards 1 to 16 stay locked and the button
        // stays.
        selection.unloackAllButtonClicked();
        selection.PurchaseSuccessful("another.product");
        Assert.True(Enumerable.Range(1, 16).SelectMany(Locks).All(locked => locked) && selection.unlockAllButton.activeSelf);

        // The product id comes from the private unlockAllLevels field by reflection rather than
        // from a copied string.
        string product = (string)typeof(LevelSelectionScript).GetField("unlockAllLevels", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(selection);
        selection.PurchaseSuccessful(product);
        Assert.False(Enumerable.Range(0, 17).SelectMany(Locks).Any(locked => locked) || selection.unlockAllButton.activeSelf);
    }

    /// <summary>
    /// Children 0 and 1 of a card are its two lock markers, and both are active while the card is
    /// locked.
    /// </summary>
    static bool[] Locks(int card)
    {
        Transform cardTransform = Driver.Find<LevelSelectionScript>().levelCards.GetChild(card);
        return new[] { cardTransform.GetChild(0).gameObject.activeSelf, cardTransform.GetChild(1).gameObject.activeSelf };
    }
}
