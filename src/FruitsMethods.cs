/*
 * Extension helpers that give each fruit kind a speed class, hit points and a combined strength,
 * pick a random kind, and turn a list of fruits into weights. Strength is hit points plus the
 * speed bonus. GetStrengthFactors divides each kind's count by its strength, so strong fruits
 * weigh less, then scales the weights so they sum to one.
 */
using System.Collections.Generic;
using UnityEngine;

public static class FruitsMethods
{
    public static Fruits GetRandom()
    {
        // The int overload of Random.Range excludes the upper bound, so the index stays within the
        // array and every entry can be picked.
        return fruits[(UnityEngine.Random.Range(0, fruits.Length))];
    }

    /// <summary>
    /// Filled once from the enum, so GetRandom draws from every declared Fruits value.
    /// </summary>
    private static Fruits[] fruits = (Fruits[])System.Enum.GetValues(typeof(Fruits));

    public static FruitSpeed GetSpeed(this Fruits fruit)
    {
        switch (fruit)
        {
            case Fruits.SmallBlue:
            case Fruits.MediumGreen:
            case Fruits.BigPink:
                return FruitSpeed.Slow;
            case Fruits.SmallRed:
            case Fruits.MediumOrange:
            case Fruits.BigPurple:
                return FruitSpeed.Normal;
            case Fruits.SmallPurple:
            case Fruits.MediumRed:
            case Fruits.BigRed:
                return FruitSpeed.Fast;
            // Any value outside the nine listed kinds counts as slow.
            default:
                return FruitSpeed.Slow;
        }
    }

    public static int GetStrength(this FruitSpeed speed)
    {
        switch (speed)
        {
            case FruitSpeed.Slow:
                return 0;
            case FruitSpeed.Normal:
                return 1;
            case FruitSpeed.Fast:
                return 2;
            default:
                return 0;
        }
    }

    public static int GetHp(this Fruits fruit)
    {
        switch (fruit)
        {
            case Fruits.SmallBlue:
            case Fruits.SmallRed:
            case Fruits.SmallPurple:
                return 1;
            case Fruits.MediumGreen:
            case Fruits.MediumOrange:
            case Fruits.MediumRed:
                return 2;
            case Fruits.BigPink:
            case Fruits.BigPurple:
            case Fruits.BigRed:
                return 3;
            // Unlisted kinds get 0 hit points, and because they also count as slow their total
            // strength is 0.
            default:
                return 0;
        }
    }

    public static int GetStrength(this Fruits fruit)
    {
        // Example: MediumOrange has 2 hit points and Normal speed worth 1, giving strength 3.
        return (fruit.GetHp() + fruit.GetSpeed().GetStrength());
    }

    /// <summary>
    /// Builds a tally with one key per distinct fruit and its number of occurrences.
    /// </summary>
    private static Dictionary<Fruits, int> GetFruitCount(Fruits[] fruits)
    {
        Dictionary<Fruits, int> fruitsCount = new Dictionary<Fruits, int>();
        foreach (Fruits fruit in fruits)
        {
            if (fruitsCount.ContainsKey(fruit))
            {
                fruitsCount[fruit]++;
            }
            else
            {
                fruitsCount.Add(fruit, 1);
            }
        }
        return fruitsCount;
    }

    public static Dictionary<Fruits, float> GetStrengthFactors(Fruits[] fruits)
    {
        Dictionary<Fruits, int> fruitsCount = GetFruitCount(fruits);
        
        // Calculate factors
        Dictionary<Fruits, float> factors = new Dictionary<Fruits, float>(fruits.Length);
        // Weight is count divided by strength: two SmallBlue (strength 1+0) give 2, one BigRed
        // (strength 3+2) gives 0.2.
        foreach (Fruits fruit in fruitsCount.Keys)
        {
            factors.Add(fruit, (fruitsCount[fruit] * 1f) / (GetStrength(fruit)));
        }

        // Normalize => factors.Values.Sum() == 1f
        float factorsSum = 0;
        foreach (float factor in factors.Values)
        {
            factorsSum += factor;
        }
        // The keys are copied into a list first, because assigning through the indexer while
        // enumerating the dictionary's own key collection can invalidate the enumerator.
        foreach (Fruits fruit in new List<Fruits>(factors.Keys))
        {
            // Continuing the example, the sum 2.2 gives SmallBlue about 0.909 and BigRed about
            // 0.091; an empty input returns an empty dictionary.
            factors[fruit] = factors[fruit] / factorsSum;
        }

        return factors;
    }
}
