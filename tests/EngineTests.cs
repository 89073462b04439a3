/*
 * Builds single components on fresh GameObjects and drives them directly, calling
 * EngineHost.RunFrame where time must pass. All tests share EngineHost's static state. The
 * constructor therefore resets it, and the assembly attribute below turns off parallel runs for
 * every test class. Results come from public fields the components fill.
 */
using System.Collections.Generic;
using AssetBundles;
using GameUtil;
using InfoComponets;
using TWC1;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Single components of src/ run on the engine stand-in through its host entry.
public class EngineTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this reset runs before each one.
    /// </summary>
    public EngineTests() { EngineHost.Reset(); }

    static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    [Fact]
    public void Windialog2XShowsTheWinSplitByThePowerSpin()
    {
        var dialog = Make<Windialog2X>("Win2X");
        dialog.powerSpinImages = new[] { new Sprite { name = "2X" }, new Sprite { name = "3X" }, new Sprite { name = "4X" }, new Sprite { name = "5X" } };
        // With multiplier 3 the share is 250 / 3 = 83.33, shown as 83. The sprite is the second
        // image, 3X.
        dialog.SetWinData("250", 3);
        Assert.Equal("83", dialog.winAmout.text);
        Assert.Equal("250", dialog.totalWinAmout.text);
        Assert.Equal("3X", dialog.powerSpinImage.sprite.name);

        // A multiplier of 1 changes neither the share nor the sprite, so the values from the last
        // call stay.
        dialog.SetWinData("900", 1);
        Assert.Equal("83", dialog.winAmout.text);
        Assert.Equal("3X", dialog.powerSpinImage.sprite.name);
    }

    [Fact]
    public void Wheel20CTurnsToTheItemAndReportsTheEndOnlyWhenSpun()
    {
        var go = new GameObject("Wheel");
        // The object stays inactive while the wheel is configured, so nothing runs until its
        // fields are set.
        go.SetActive(false);
        var wheel = go.AddComponent<Wheel_20C>();
        wheel.prize = new List<int> { 0, 1, 2, 3, 4, 5 };
        wheel.gameItemNumber = new[] { 0, 1, 4, 2, 3, 5 };
        wheel.animationCurves = new List<AnimationCurve> { AnimationCurve.Linear(0, 0, 1, 1) };
        wheel.randomTime = 2;
        wheel.swNum = 1.5f;
        wheel.clockwise = true;
        go.SetActive(true);
        var done = new List<string>();
        wheel.OnSpinComplete += done.Add;

        wheel.StartRotation("2");
        float t = 0;
        // Up to 2.9 seconds of 0.1-second frames must not finish the spin.
        while (t < 2.9f) { EngineHost.RunFrame(0.1f); t += 0.1f; }
        Assert.Empty(done);
        for (int i = 0; i < 3; i++) EngineHost.RunFrame(0.1f);
        // Three more frames, to about 3.2 seconds, finish it, and the item is reported exactly
        // once.
        Assert.Equal(new[] { "2" }, done);
        Assert.Equal(240f, go.transform.eulerAngles.z % 360f, 1);

        wheel.Reset();
        // The immediate turn lands on item 1 at 60 degrees within one frame and adds no completion
        // report.
        wheel.StartRotationImmediate("1");
        EngineHost.RunFrame(0.1f);
        Assert.Equal(60f, go.transform.eulerAngles.z % 360f, 1);
        Assert.Single(done);
    }

    [Fact]
    public void HistoryItemReportsItsTicketAndFillsItsRow()
    {
        var item = Make<HistoryItem>("1234X");
        string clicked = null;
        item.historyClicked = id => clicked = id;
        var right = new PointerEventData(null) { button = PointerEventData.InputButton.Right };
        // Only a left click reports; the right click is ignored.
        item.OnPointerClick(right);
        Assert.Null(clicked);
        item.OnPointerClick(new PointerEventData(null));
        // The reported id is the object name 1234X without its last character.
        Assert.Equal("1234", clicked);

        var row = new GameHistory(100, 40, "12JJ34", 1, "7", new List<Bets>(), new List<Bets>(), new List<Bets>(), new List<GroupBets>(), 500, 440);
        // Index 0 is shown as serial 1. The end point 60 is the first amount minus the second (100
        // − 40), and the start is 500.
        item.UpdateHistory(0, row);
        Assert.Equal("1", item.sNoTxt.text);
        Assert.Equal("12JJ34", item.gameIDTxt.text);
        Assert.Equal("60", item.endPTxt.text);
        Assert.Equal("500", item.startCTxt.text);
        Assert.Equal("7", item.resultTxt.text);
    }

    [Fact]
    public void PageControlWiresOneButtonAndClearsBoth()
    {
        var page = Make<PageControl>("Pages");
        int fired = 0;
        // With true only the increase button gets the action, so decrease fires nothing.
        page.AddListeners(() => fired++, true);
        page.decreaseBtn.onClick.Invoke();
        Assert.Equal(0, fired);
        page.increaseBtn.onClick.Invoke();
        Assert.Equal(1, fired);

        page.AddListeners(() => fired += 10, false);
        // The second action went on decrease. RemoveListeners then clears both buttons, so the
        // count stays 1.
        page.RemoveListeners();
        page.increaseBtn.onClick.Invoke();
        page.decreaseBtn.onClick.Invoke();
        Assert.Equal(1, fired);

        page.blocker.SetActive(false);
        page.EnableBlocker(true);
        Assert.True(page.blocker.activeSelf);
    }

    [Fact]
    public void LoadedAssetBundleUnloadsItsBundleAndTellsItsListeners()
    {
        var bundle = new AssetBundle();
        var loaded = new LoadedAssetBundle(bundle);
        int told = 0;
        loaded.unload += () => told++;
        // Unloading destroys the bundle, which then compares equal to null, and calls each unload
        // listener once.
        loaded.OnUnload();
        Assert.True(bundle == null);
        Assert.Equal(1, told);
        // The reference count stays at its starting 1.
        Assert.Equal(1, loaded.m_ReferencedCount);
    }
}
