/// <summary>
/// A recipe that accepts its ingredients only in array order. A counter marks the next expected
/// fruit: CanUse accepts only that fruit, and Collected advances past it and returns the filled
/// index, or -1. The recipe completes once all are collected and gives 0 points with multiplier 1.
/// </summary>
public class OrderedRecipe : Recipe
{
    public OrderedRecipe(Fruits[] fruits, int strength)
        : base(fruits, strength)
    {
    }

    private int collected = 0;
    
    public override bool IsComplete
    {
        get { return collected == ingredients.Length; }
    }

    public override int Points
    {
        get { return 0; }
    }

    public override int Multiplyer
    {
        get { return 1; }
    }


    public override bool CanUse(Fruits fruit)
    {
        if (collected < ingredients.Length)
            return fruit == ingredients[collected];
        
        return false;
    }

    public override int Collected(Fruits fruit)
    {
        if (collected < ingredients.Length && fruit == ingredients[collected])
        {
            collected++;
            return collected-1;
        }
        return -1;
    }
}
