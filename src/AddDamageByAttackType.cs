/*
 * Holds an extra damage multiplier and a max-HP damage ratio tied to one attack type, with a
 * constructor that copies all three values.
 */
using System;
  

[System.Serializable]
public class AddDamageByAttackType {
    public AddDamageByAttackType() { }
    public AddDamageByAttackType(AddDamageByAttackType data_) { attackType = data_.attackType; damageMul = data_.damageMul; damageRate_byMaxHP = data_.damageRate_byMaxHP; }

    public float damageMul;
    public float damageRate_byMaxHP;
    public CharacterAttackType attackType = CharacterAttackType.None;
}
