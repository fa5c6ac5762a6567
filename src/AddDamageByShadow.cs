/*
 * Holds a damage multiplier and a max-HP damage ratio, with a copy constructor for both values.
 */
using System;

[System.Serializable]
public class AddDamageByShadow
{
    public AddDamageByShadow() { }
    public AddDamageByShadow(AddDamageByShadow data_) { damageMul = data_.damageMul; damageRate_byMaxHP = data_.damageRate_byMaxHP; }
    
    public float damageMul;
    public float damageRate_byMaxHP;
}
