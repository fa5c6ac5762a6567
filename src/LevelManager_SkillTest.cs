/// <summary>
/// A level manager that adds nothing to the base LevelManager behaviour.
/// </summary>
public class LevelManager_SkillTest : LevelManager
{
}
