/*
 * Guild monster talk kinds, numbered from None = 0 to Eat = 4.
 */
using ClientCommon;


public enum GuildMonsterTalkType
{
    None = 0,
    Enter,
    LevelUpBox,
    SatietyBox,
    Eat,
}
