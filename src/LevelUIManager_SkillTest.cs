/*
 * Declares a subclass of LevelUIManager that adds no members or overrides.
 */
using UnityEngine;

public class LevelUIManager_SkillTest : LevelUIManager
{
}
