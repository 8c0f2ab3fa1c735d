/*
 * Unit checks on GlobalVars and the Misc helpers, run without booting the game. xUnit builds each
 * GlobalVars test anew, starting from Player.Reset and a fresh Global object with one two-level
 * chapter and one target time. The Misc tests pin down buffer comparison, subset copying with its
 * argument checks, and CheckNotNull.
 */
using System;
using GooglePlayGames.OurUtils;
using UnityEngine;
using Xunit;

// The player is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GlobalVarsRuleTests
{
    readonly GlobalVars globalVars;

    public GlobalVarsRuleTests()
    {
        Player.Reset();
        globalVars = new GameObject("Global").AddComponent<GlobalVars>();
        globalVars.levelAmounts = new[] { new GlobalVars.LevelAmount { name = "bay city", amount = 2 } };
        globalVars.targetTimes = new[] { new GlobalVars.TargetTime { name = "bay city1", target = 30 } };
    }

    [Fact]
    public void UnknownChapterAndLevelGiveZero()
    {
        Assert.Equal(2, globalVars.getLevelAmount("bay city"));
        // Names that are missing from the configured arrays give 0 instead of throwing.
        Assert.Equal(0, globalVars.getLevelAmount("harbour"));
        Assert.Equal(30f, globalVars.getTargetTime("bay city1"));
        Assert.Equal(0f, globalVars.getTargetTime("bay city9"));
    }

    [Fact]
    public void ChapterScoreSumsLevelsOneToAmount()
    {
        // The keys bay city0 and bay city3 lie outside levels 1 to 2, so only 3 + 2 = 5 is summed.
        PlayerPrefs.SetInt("bay city0", 4);
        PlayerPrefs.SetInt("bay city1", 3);
        PlayerPrefs.SetInt("bay city2", 2);
        PlayerPrefs.SetInt("bay city3", 4);
        Assert.Equal(5, globalVars.getChapterScore("bay city"));
        Assert.Equal(0, globalVars.getChapterScore("harbour"));
    }

    [Fact]
    public void SaveScoreKeepsOnlyANewBest()
    {
        // With no saved score, the first 0 counts as a new best and the same 0 again does not; 3
        // beats it and 2 does not.
        Assert.True(globalVars.saveScore("bay city1", 0));
        Assert.False(globalVars.saveScore("bay city1", 0));
        Assert.True(globalVars.saveScore("bay city1", 3));
        Assert.False(globalVars.saveScore("bay city1", 2));
        Assert.Equal(3, globalVars.getScore("bay city1"));
    }
}

public class MiscRuleTests
{
    [Fact]
    public void BuffersCompareByContent()
    {
        byte[] a = { 1, 2, 3 };
        // The same reference and two nulls both count as identical, but one null against an array
        // does not.
        Assert.True(Misc.BuffersAreIdentical(a, a));
        Assert.True(Misc.BuffersAreIdentical(null, null));
        Assert.True(Misc.BuffersAreIdentical(a, new byte[] { 1, 2, 3 }));
        Assert.False(Misc.BuffersAreIdentical(a, new byte[] { 1, 2, 4 }));
        Assert.False(Misc.BuffersAreIdentical(a, new byte[] { 1, 2 }));
        Assert.False(Misc.BuffersAreIdentical(a, null));
        Assert.False(Misc.BuffersAreIdentical(null, a));
    }

    [Fact]
    public void SubsetIsTheArrayItselfOnlyWhenWhole()
    {
        byte[] a = { 1, 2, 3, 4 };
        // The whole range returns the input array itself, while a part is a copy, so writing into
        // the part leaves a unchanged.
        Assert.Same(a, Misc.GetSubsetBytes(a, 0, 4));
        byte[] part = Misc.GetSubsetBytes(a, 1, 2);
        Assert.Equal(new byte[] { 2, 3 }, part);
        part[0] = 9;
        Assert.Equal(2, a[1]);
        // A zero length at an offset inside the array gives an empty result.
        Assert.Empty(Misc.GetSubsetBytes(a, 3, 0));
    }

    [Fact]
    public void SubsetRejectsEachBadArgument()
    {
        byte[] a = { 1, 2, 3, 4 };
        Assert.Equal("array", Assert.Throws<ArgumentNullException>(() => Misc.GetSubsetBytes(null, 0, 0)).ParamName);
        Assert.Equal("offset", Assert.Throws<ArgumentOutOfRangeException>(() => Misc.GetSubsetBytes(a, -1, 1)).ParamName);
        // offset must be below the array's length even when length is 0, so an empty array rejects
        // every offset.
        Assert.Equal("offset", Assert.Throws<ArgumentOutOfRangeException>(() => Misc.GetSubsetBytes(a, 4, 0)).ParamName);
        Assert.Equal("offset", Assert.Throws<ArgumentOutOfRangeException>(() => Misc.GetSubsetBytes(new byte[0], 0, 0)).ParamName);
        // 1 + 4 runs past the four bytes and a negative length also fails, and both report the
        // parameter length.
        Assert.Equal("length", Assert.Throws<ArgumentOutOfRangeException>(() => Misc.GetSubsetBytes(a, 1, 4)).ParamName);
        Assert.Equal("length", Assert.Throws<ArgumentOutOfRangeException>(() => Misc.GetSubsetBytes(a, 1, -1)).ParamName);
    }

    [Fact]
    public void CheckNotNullPassesValuesAndNamesTheNull()
    {
        Assert.Equal("x", Misc.CheckNotNull("x"));
        Assert.Equal(0, Misc.CheckNotNull(0));
        // Without a name, the exception's ParamName is null.
        Assert.Null(Assert.Throws<ArgumentNullException>(() => Misc.CheckNotNull<string>(null)).ParamName);
        Assert.Equal("name", Assert.Throws<ArgumentNullException>(() => Misc.CheckNotNull<string>(null, "name")).ParamName);
    }
}
