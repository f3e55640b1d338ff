/// <summary>
/// The pack and level chosen in the levels scene, read by the game scene.
/// </summary>
public static class saveManager {

	// Pack numbers start at 1, so pack 1 is dataManager.levelPack[0].
	public static int currentSelectedPack=1;
	// An index into dataManager.levelData.
	public static int selectedLevel;
}
