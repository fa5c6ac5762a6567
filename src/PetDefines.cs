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

/// <summary>
/// There is no zero member, so a default-initialised value (0) matches no named skill type.
/// </summary>
public enum PET_SKILL_TYPE
{
    NORMAL                  = 1,
    RARE                    = 2,
    RARE_UNIQUE             = 3,
    AWAKE                   = 4,
}
