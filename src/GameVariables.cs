/// <summary>
/// State shared between the scenes: the level being played and how the bundles are shown.
/// </summary>
public static class GameVariables
{
	public static int level = 0;
	public static int bundle = 0;
	
	//six bundles, themed grass, autumn and snow twice over
	public const int totalBundles = 6;
	//levels in every bundle's level file
	public const int totalLevels = 4;
	
	public static bool displayBundles = true;
	public static bool isFirstLoadLevelSelection = true;
	
	// Display order of the bundles and its inverse; a bundle's id indexes bundleToOrder.
	public static int[] orderToBundle = { 0, 1, 2, 3, 4, 5 };
	public static int[] bundleToOrder = { 0, 1, 2, 3, 4, 5 };
	
	//turns played since the hint button last stopped flashing
	public static int flashHintsButtonCounter = 0;
}
