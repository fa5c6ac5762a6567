/// <summary>
/// Pet enumerations: enchant kinds 0 to 2, rare grades from NONE to AWAKE with END = 5 as their
/// count, and skill types starting at 1. PET_SKILL_TYPE has no 0, so its default value has no name.
/// </summary>
public enum PET_ENCHANT_TYPE
{
    EVOLVE                  = 0,
    SPECIAL_EVOLVE          = 1,
    AWAKE                   = 2,
}

public enum PET_RARE_GRADE
{
    NONE                    = 0,
    NORMAL                  = 1,
    RARE                    = 2,
    UNIQUE                  = 3,
    AWAKE                   = 4,
    END                     = 5,
}

/// <summary>Another name of PET_RARE_GRADE that the pet enchant screen uses.</summary>
public static class ENUM_PET_RARE_GRADE
{
    public const PET_RARE_GRADE COMMON = PET_RARE_GRADE.NORMAL;
}

public enum PET_SKILL_TYPE
{
    NORMAL                  = 1,
    RARE                    = 2,
    RARE_UNIQUE             = 3,
    AWAKE                   = 4,
}
