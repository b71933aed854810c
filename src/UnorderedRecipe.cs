/*
 * Recipe that accepts its ingredients in any order. It keeps one collected flag per ingredient
 * slot, and a fruit fills the first matching slot not yet taken. The recipe is complete when every
 * flag is set.
 */
using UnityEngine;

public class UnorderedRecipe : Recipe
{
    /// <summary>
    /// Parallel to ingredients; duplicate fruits each need their own collection.
    /// </summary>
    private bool[] collected;

    public UnorderedRecipe(Fruits[] fruits, int strength) : base(fruits, strength) {
        collected = new bool[ingredients.Length];
    }

    public override bool IsComplete
    {
        get
        {
            for (int i = 0; i < ingredients.Length; i++) {
                if (!collected[i]) {
                    return false;
                }
            }
            return true;
        }
    }

    public override int Points
    {
        get
        {
            // An unordered recipe gives 0 points, so completing one adds nothing to the score.
            return 0;
        }
    }

    public override int Multiplyer
    {
        get
        {
            return 1;
        }
    }

    public override bool CanUse(Fruits fruit) {
        for (int i = 0; i < ingredients.Length; i++) {
            if (ingredients[i] == fruit && !collected[i]) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the slot index, or -1 if no open slot matches. RecipeManager checks CanUse first, so
    /// it receives a valid index.
    /// </summary>
    public override int Collected(Fruits fruit) {
        for (int i = 0; i < ingredients.Length; i++) {
            if (ingredients[i] == fruit && !collected[i]) {
                collected[i] = true;
                return i;
            }
        }
        return -1;
    }
}
