/*
 * Holds extra damage values tied to a main class and optional sub classes, and tests whether a
 * given class matches either.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class AddDamageByClassType
{
    public AddDamageByClassType() { }
    public AddDamageByClassType(AddDamageByClassType data_) { characterClass = data_.characterClass; damageMul = data_.damageMul; damageRate_byMaxHp = data_.damageRate_byMaxHp; subCharacterClass = data_.subCharacterClass; }
    
    public CHARACTER_CLASS characterClass;
    public List<CHARACTER_CLASS> subCharacterClass;
    public float damageMul;
    public float damageRate_byMaxHp;


    /// <summary>
    /// NONE always gives false, even when characterClass is NONE. Otherwise the result is true when
    /// the main class matches or any sub class entry equals it, and a null or empty sub list counts
    /// as no match.
    /// </summary>
    public bool IsClassType(CHARACTER_CLASS classType)
    {
        if (classType != CHARACTER_CLASS.NONE)
        {
            if (this.characterClass == classType)
            {
                return true;
            }
            else if (this.subCharacterClass != null && this.subCharacterClass.Count > 0)
            {
                int count = this.subCharacterClass.Count;
                for (int i = 0; i < count; i++)
                {
                    if (this.subCharacterClass[i] == classType)
                        return true;
                }
            }
        }

        return false;
    }
}
