/// <summary>
/// Shared enumerations: three fruit speed tiers, the nine fruit kinds that recipes are built from,
/// and named easing curves. After Linear, the curves come in blocks of four (in, out, in-out,
/// out-in) per curve family.
/// </summary>
public enum FruitSpeed {
    Slow,
    Normal,
    Fast
}

/// <summary>
/// RecipeManager draws distinct values from these nine kinds, so a recipe pattern's variation above
/// nine could never be satisfied.
/// </summary>
public enum Fruits
{
    SmallBlue,
    SmallRed,
    SmallPurple,
    MediumGreen,
    MediumOrange,
    MediumRed,
    BigPink,
    BigPurple,
    BigRed,
}

/// <summary>
/// The explicit numbers put each family's In variant at 1 + 4k. For example, EaseOutCubic = 6 is
/// the second entry of the Cubic block.
/// </summary>
public enum EaseType {
	Linear = 0,

	EaseInQuad		= 1,
	EaseOutQuad		= 2,
	EaseInOutQuad 	= 3,
	EaseOutInQuad 	= 4,
	
	EaseInCubic  	= 5,
	EaseOutCubic  	= 6,
	EaseInOutCubic  = 7,
	EaseOutInCubic  = 8,
	
	EaseInQuart  	= 9,
	EaseOutQuart  	= 10,
	EaseInOutQuart  = 11,
	EaseOutInQuart  = 12,
	
	EaseInQuint  	= 13,
	EaseOutQuint  	= 14,
	EaseInOutQuint  = 15,
	EaseOutInQuint  = 16,
	
	EaseInSine  	= 17,
	EaseOutSine  	= 18,
	EaseInOutSine  	= 19,
	EaseOutInSine  	= 20,
	
	EaseInExpo  	= 21,
	EaseOutExpo  	= 22,
	EaseInOutExpo   = 23,
	EaseOutInExpo   = 24,
	
	EaseInCirc  	= 25,
	EaseOutCirc  	= 26,
	EaseInOutCirc  	= 27,
	EaseOutInCirc  	= 28,
	
	EaseInElastic   = 29,
	EaseOutElastic  = 30,
	EaseInOutElastic = 31,
	EaseOutInElastic = 32,
	
	EaseInBack  	= 33,
	EaseOutBack  	= 34,
	EaseInOutBack 	= 35,
	EaseOutInBack  	= 36,
	
	EaseInBounce  	= 37,
	EaseOutBounce  	= 38,
	EaseInOutBounce = 39,
	EaseOutInBounce = 40
}
