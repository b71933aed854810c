/*
 * Tests recipe, fruit strength, wave and placing rules on plain objects, without loading a scene.
 * The assembly attribute turns off parallel runs for every test, since the scene tests share
 * Play's static output list and the engine's loaded scene.
 */
using System;
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RecipeTests
{
    [Fact]
    public void OrderedRecipeTakesFruitsInOrderOnly()
    {
        // Collected returns the index of the slot it fills, or -1. An ordered recipe only takes
        // the fruit for the next unfilled slot: BigRed is refused before slot 0 gets SmallBlue,
        // and a second SmallBlue is refused while slot 1 waits for BigRed.
        var recipe = new OrderedRecipe(new[] { Fruits.SmallBlue, Fruits.BigRed, Fruits.SmallBlue }, 3);
        Assert.False(recipe.CanUse(Fruits.BigRed));
        Assert.Equal(-1, recipe.Collected(Fruits.BigRed));
        Assert.Equal(0, recipe.Collected(Fruits.SmallBlue));
        Assert.Equal(-1, recipe.Collected(Fruits.SmallBlue));
        Assert.Equal(1, recipe.Collected(Fruits.BigRed));
        Assert.False(recipe.IsComplete);
        Assert.Equal(2, recipe.Collected(Fruits.SmallBlue));
        Assert.True(recipe.IsComplete);
        Assert.False(recipe.CanUse(Fruits.SmallBlue));
        // Lists distinct fruits in order of first appearance.
        Assert.Equal(new[] { Fruits.SmallBlue, Fruits.BigRed }, recipe.DistinctFruits);
    }

    [Fact]
    public void UnorderedRecipeFillsFirstFreeSlotOfARepeatedFruit()
    {
        // Each fruit fills its first free matching slot: SmallBlue goes to 1, MediumRed to 0 and
        // then 2. A further MediumRed is refused once the recipe is full.
        var recipe = new UnorderedRecipe(new[] { Fruits.MediumRed, Fruits.SmallBlue, Fruits.MediumRed }, 3);
        Assert.Equal(1, recipe.Collected(Fruits.SmallBlue));
        Assert.False(recipe.CanUse(Fruits.SmallBlue));
        Assert.Equal(0, recipe.Collected(Fruits.MediumRed));
        Assert.True(recipe.CanUse(Fruits.MediumRed));
        Assert.False(recipe.IsComplete);
        Assert.Equal(2, recipe.Collected(Fruits.MediumRed));
        Assert.True(recipe.IsComplete);
        Assert.Equal(-1, recipe.Collected(Fruits.MediumRed));
    }
}

public class FruitsMethodsTests
{
    [Fact]
    public void StrengthIsHpPlusSpeed()
    {
        Assert.Equal(5, Fruits.BigRed.GetStrength());
        Assert.Equal(1, Fruits.SmallBlue.GetStrength());
        Assert.Equal(3, Fruits.MediumOrange.GetStrength());
    }

    [Fact]
    public void StrengthFactorsWeighCommonWeakFruitsMostAndSumToOne()
    {
        // The expected values are count over strength, normalised: SmallBlue 2 / 1 = 2 and BigRed
        // 1 / 5 = 0.2, summing to 2.2. An empty list gives an empty map.
        Dictionary<Fruits, float> factors = FruitsMethods.GetStrengthFactors(new[] { Fruits.SmallBlue, Fruits.SmallBlue, Fruits.BigRed });
        Assert.Equal(2, factors.Count);
        Assert.Equal(2f / 2.2f, factors[Fruits.SmallBlue], 4);
        Assert.Equal(0.2f / 2.2f, factors[Fruits.BigRed], 4);
        Assert.Empty(FruitsMethods.GetStrengthFactors(new Fruits[0]));
    }
}

public class FruitWaveTests
{
    [Fact]
    public void BothSidesAlternateStartingRight()
    {
        // Three Next calls give Right, Left, Right, and the last fruit is current after the loop.
        // An empty wave has no next.
        var wave = new FruitWave(new[] { Fruits.SmallBlue, Fruits.SmallRed, Fruits.BigPink }, FruitWave.SpawnLocation.Both);
        var sides = new List<FruitWave.SpawnLocation>();
        while (wave.HasNext())
        {
            wave.Next();
            sides.Add(wave.GetCurrentSpawnLocation());
        }
        Assert.Equal(new[] { FruitWave.SpawnLocation.Right, FruitWave.SpawnLocation.Left, FruitWave.SpawnLocation.Right }, sides);
        Assert.Equal(Fruits.BigPink, wave.GetCurrentFruit());
        Assert.False(new FruitWave(new Fruits[0], FruitWave.SpawnLocation.Left).HasNext());
    }
}

public class LeaderboardPlacingTests
{
    /// <summary>
    /// Reads pairs of placing and score; names come from the even index, as p0, p2 and so on.
    /// </summary>
    static List<LeaderboardManager.ScoreEntry> Board(params int[] placingAndScore)
    {
        var board = new List<LeaderboardManager.ScoreEntry>();
        for (int i = 0; i < placingAndScore.Length; i += 2)
            board.Add(new LeaderboardManager.ScoreEntry(placingAndScore[i], "p" + i, placingAndScore[i + 1], DateTime.MinValue));
        return board;
    }

    [Fact]
    public void TiesShareThePlacingAndLowScoresGoBelowAll()
    {
        var manager = new LeaderboardManager();
        // 800 ties for 2. 750 falls under the 800s and takes the 700's placing of 4. 600 goes
        // below all four entries to 5, or to 4 when there are three. An empty board gives 1.
        var board = Board(1, 900, 2, 800, 2, 800, 4, 700);
        Assert.Equal(2, manager.CalculateNewPlacing(800, board));
        Assert.Equal(4, manager.CalculateNewPlacing(750, board));
        Assert.Equal(5, manager.CalculateNewPlacing(600, board));
        Assert.Equal(4, manager.CalculateNewPlacing(600, Board(1, 900, 2, 800, 2, 800)));
        Assert.Equal(1, manager.CalculateNewPlacing(0, Board()));
    }
}
