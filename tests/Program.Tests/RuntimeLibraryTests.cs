// The rules the games rest on: the SelbeRio runtime library and the first commit's number helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the runtime library through xUnit, one behaviour per test. The cases are random draws
/// with and without starting over, a child sequence that shows one child, mouse and keyboard
/// events, the lives display, carry and borrow detection, and digit padding. Each test builds what
/// it needs after the constructor has reset the engine.
/// </summary>
public class RuntimeLibraryTests
{
    public RuntimeLibraryTests()
    {
        // xUnit creates a new instance for each test, so this reset runs before every test and no
        // state carries over from earlier tests.
        Engine.Reset();
    }

    [Fact]
    public void RandomizerGivesEachNumberOnceUntilReset()
    {
        Randomizer randomizer = new Randomizer(3, 7, false);
        List<int> drawn = Enumerable.Range(0, 5).Select(_ => randomizer.getRandom()).ToList();
        // Sorting removes the draw order, so matching 3 to 7 shows that the five draws hit every
        // value exactly once.
        Assert.Equal(new[] { 3, 4, 5, 6, 7 }, drawn.OrderBy(n => n));
        Assert.False(randomizer.randomRule.hasNumbersLeft());
        // The range was built with false as its third argument, so a sixth draw throws instead of
        // starting over.
        Assert.Throws<InvalidOperationException>(() => randomizer.getRandom());
        randomizer.randomRule.Reset();
        Assert.InRange(randomizer.getRandom(), 3, 7);
    }

    [Fact]
    public void RandomizerAutoResetStartsOverUnlessOverridden()
    {
        Randomizer randomizer = new Randomizer(new List<int> { 10, 20 });
        randomizer.getRandom();
        randomizer.getRandom();
        Assert.Throws<InvalidOperationException>(() => randomizer.getRandom(false));
        // With no argument the draw starts over. The result is an index into the two-item list, 0
        // or 1, not the stored values 10 or 20.
        Assert.InRange(randomizer.getRandom(), 0, 1);
        Randomizer once = new Randomizer(new int[1], false);
        once.getRandom();
        // Passing true overrides the false given at construction. The only index in a one-item
        // array is 0.
        Assert.Equal(0, once.getRandom(true));
    }

    [Fact]
    public void SemiRandomNeverRunsOutNorRepeatsTheLastIndex()
    {
        Randomizer randomizer = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(new int[3]);
        // Starting at -1 lets the first draw pass the not-equal check.
        int last = -1;
        for (int i = 0; i < 200; i++)
        {
            int next = randomizer.getRandom(false);
            Assert.InRange(next, 0, 2);
            Assert.NotEqual(last, next);
            last = next;
        }
    }

    [Fact]
    public void ObjectSequenceShowsOneChild()
    {
        ObjectSequence sequence = null;
        Engine.Load(() => sequence = Build.Sequence("digits", null, 4));
        Assert.Equal("0", sequence.CurrentChild.name);
        sequence.setCurrentChildIndex(2);
        // After the switch, only the child at index 2 is active.
        Assert.Equal(new[] { false, false, true, false }, sequence.children.Select(c => c.activeSelf));
        Assert.Equal(2u, sequence.CurrentChildIndex);
        Assert.Equal("2", sequence.CurrentChild.name);
    }

    [Fact]
    public void MousePressIsDownAndClickIsOnClick()
    {
        GameObject button = Build.Obj("button");
        button.AddComponent<BoxCollider2D>();
        List<(GameObject, MouseEventType)> events = new List<(GameObject, MouseEventType)>();
        button.GetOrAddComponent<MouseEventSystem>().MouseEvent += (target, type) => events.Add((target, type));
        Engine.MouseDown(button);
        Assert.Equal(new[] { (button, MouseEventType.DOWN) }, events);
        Engine.MouseUp();
        // Releasing adds UP and then ON_CLICK after the earlier DOWN.
        Assert.Equal(new[] { MouseEventType.DOWN, MouseEventType.UP, MouseEventType.ON_CLICK }, events.Select(e => e.Item2));
        button.GetComponent<BoxCollider2D>().enabled = false;
        Engine.Click(button);
        // With the collider disabled, the click raises no events and the count stays at 3.
        Assert.Equal(3, events.Count);
    }

    [Fact]
    public void KeyboardReportsAMappedKeyAsItsTarget()
    {
        KeyboardEventSystem keyboard = KeyboardEventSystem.getInstance();
        keyboard.addKey(KeyCode.UpArrow);
        keyboard.addMap(KeyCode.W, KeyCode.UpArrow);
        List<string> events = new List<string>();
        keyboard.KeyBoardEvent += (type, key) => events.Add(type + " " + key);
        Engine.Key(KeyCode.W);
        Assert.Equal(new[] { "DOWN UpArrow", "PRESSED UpArrow", "UP UpArrow" }, events);
        // The mapping is removed by its target key, so after this line W raises no events at all.
        keyboard.removeMap(KeyCode.UpArrow);
        Engine.Key(KeyCode.W);
        Assert.Equal(3, events.Count);
    }

    [Fact]
    public void LifeHudHidesOneLifeAtATime()
    {
        LifeHUD lives = Build.Lives(2);
        Assert.Equal(1, lives.decreaseLifes());
        Assert.Equal(0, lives.decreaseLifes());
        // The count stops at 0 rather than going negative.
        Assert.Equal(0, lives.decreaseLifes());
    }

    [Theory]
    [InlineData(125, 13, true, false)]
    [InlineData(125, 17, true, true)]
    [InlineData(185, 40, true, true)]
    [InlineData(158, 46, false, false)]
    [InlineData(158, 49, false, true)]
    public void CarryAndBorrowAreFoundDigitByDigit(int nr1, int nr2, bool isAddition, bool expected)
    {
        // Traced digits: 125+13 gives units 5+3=8, no carry. 125+17 gives units 5+7=12, a carry.
        // 158-49 gives units 8<9, a borrow.
        Assert.Equal(expected, CalculationDiplay.HasTrecerePesteOrdin(new Calculation(nr1, nr2, 0, isAddition)));
    }

    [Fact]
    public void NumberToElementsPadsWithLeadingZeros()
    {
        Assert.Equal(new[] { 0, 4, 2 }, NumberDisplay.NumberToElements(42, 3));
        // A number longer than the width keeps all its digits.
        Assert.Equal(new[] { 1, 2, 3, 4 }, NumberDisplay.NumberToElements(1234, 3));
    }
}
