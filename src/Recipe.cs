/*
 * Base for recipes: holds the ingredient array, its distinct fruits in first-seen order, and a
 * strength value, while subclasses decide which fruits are accepted, when the recipe completes and
 * what it scores.
 */
using System.Collections.Generic;

public abstract class Recipe
{
    public Recipe(Fruits[] ingredients, int strength)
    {
        // The array reference is kept as passed, so later changes by the caller show through the
        // indexer.
        this.ingredients = ingredients;
        List<Fruits> distinctFruits = new List<Fruits>();
        foreach (Fruits ingredient in this.ingredients)
        {
            // Keeps first-appearance order: SmallRed, BigRed, SmallRed yields SmallRed, BigRed.
            if (!distinctFruits.Contains(ingredient))
                distinctFruits.Add(ingredient);
        }

        this.DistinctFruits = distinctFruits.ToArray();
        this.strength = strength;
    }

    public Fruits[] ingredients
    {
        get;
        protected set;
    }

    public Fruits this[int index]
    {
        get { return ingredients[index]; }
    }

    public Fruits[] DistinctFruits
    {
        get;
        private set;
    }

    public int strength
    {
        get;
        private set;
    }

    public abstract bool CanUse(Fruits fruit);

    public abstract int Collected(Fruits fruit);

    public abstract bool IsComplete { get; }

    public abstract int Points { get; }

    public abstract int Multiplyer { get; }
}
