/// <summary>
/// Enumerations for battle settings: hit reactions (HitType), mob linking (MobLinkType), movement
/// kinds (MoveType) and multi-target sources (MultiTargetType). Each value is set explicitly, so
/// the numbers stay fixed even if members are reordered or new ones are inserted.
/// </summary>
public enum HitType
{
    Weak                    = 0,
    Normal                  = 1,
    KnockBack               = 2,
    ForcedWeak              = 3,
    ForceMoveTo             = 4,
    ForceMoveToCurrentPos   = 5,
    Strong                  = 6,
    WeakDebuff              = 7,
    ForceMoveToStrong       = 8,
}

public enum MobLinkType
{
    None                    = 0,
    All                     = 1,
}

public enum MoveType
{
    Normal                  = 0,
    /// <summary>The name Projectile gives Normal.</summary>
    General                 = Normal,
    Guided                  = 1,
    Snake                   = 2,
}

public enum MultiTargetType
{
    None                    = 0,
    Player                  = 1,
    Target                  = 2,
    SavedPosition           = 3,
    ChildProp               = 4,
}
