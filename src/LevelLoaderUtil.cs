/// <summary>
/// Goes back to the start of the game: the title scene (a new login) or the logo scene (the whole
/// start-up again).
/// </summary>
public static class LevelLoaderUtil
{
	public const string TITLE_SCENE = "title";
	public const string LOGO_SCENE = "logo";

	public static void LoadTitleLevel()
	{
		Monster.SceneManager.ChangeScene(TITLE_SCENE);
	}

	public static void LoadLogoLevel()
	{
		Monster.SceneManager.ChangeScene(LOGO_SCENE);
	}
}
