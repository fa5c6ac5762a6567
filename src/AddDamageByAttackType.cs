using System;
/// <summary>
/// None is -1, so MAX_TYPE equals the count of real types, 15.
/// </summary>
public enum CharacterAttackType : int
  {
    None = -1,
    WarriorAttack = 0,
    WarriorBowAttack,
    WarriorMagicAttack,

    HunterAttack,
    HunterRifleAttack,
    HunterSwordAttack,

    GlovieAttack,
    GlovieRigidAttack,
    GlovieMagicAttack,

    DevilAttack,
    DevilMagneticAttack,
    DevilGravityAttack,
  	
	GunnerAttack,
	GunnerArtilleryAttack,
	GunnerMineAttack,

	MAX_TYPE
};
  

[System.Serializable]
public class AddDamageByAttackType {
    public AddDamageByAttackType() { }
    public AddDamageByAttackType(AddDamageByAttackType data_) { attackType = data_.attackType; damageMul = data_.damageMul; damageRate_byMaxHP = data_.damageRate_byMaxHP; }

    public float damageMul;
    public float damageRate_byMaxHP;
    public CharacterAttackType attackType = CharacterAttackType.None;
}
