/*
 * Holds one character's combat stats plus an EquipStatusData. Clone creates a fresh instance whose
 * field initialisers give it its own wrapper objects, then copies each value across through the
 * public properties, so the copy shares no wrapper with the original. The equipment data is copied
 * only when its dic is non-null; otherwise the copy keeps the EquipStatusData it was created with.
 */
using System;
using TORRALOR;

/// <summary>
/// Combat stats for one character. Every value sits in an TorraLor wrapper and is read or written
/// only through get/set, so callers see plain numbers while the stored form stays wrapped.
/// </summary>
public class sStatusData : ICloneable
{
    /// <summary>
    /// Initialisers run for every new instance, the one Clone creates included, so each object owns
    /// its wrappers; a stat left out of Clone would come back at the initial value given here.
    /// </summary>
    TorraLorInt       atk_                            = new TorraLorInt     (0);
    /// <summary>
    /// hp is the only long-backed stat, so health can exceed int range; the rest are int or float.
    /// </summary>
    TorraLorLong      hp_                             = new TorraLorLong    (0);
    TorraLorInt       def_                            = new TorraLorInt     (0);
    TorraLorFloat     dodge_                          = new TorraLorFloat   (0.0f);
    TorraLorFloat     cri_                            = new TorraLorFloat   (0.0f);
    TorraLorFloat     criDamage_                      = new TorraLorFloat   (0.0f);
    TorraLorFloat     equipCri_                       = new TorraLorFloat   (0.0f);
    TorraLorFloat     beyondCri_                      = new TorraLorFloat   (0.0f);
    TorraLorFloat     beyondCriDamage_                = new TorraLorFloat   (0.0f);
    /// <summary>
    /// Both speeds start at 1.0 rather than 0, the only stats with a non-zero starting value.
    /// </summary>
    TorraLorFloat     base_move_speed_                = new TorraLorFloat   (1.0f);
    TorraLorFloat     atk_speed_                      = new TorraLorFloat   (1.0f);
    TorraLorFloat     tenacity_                       = new TorraLorFloat   (0.0f);
    TorraLorFloat     penetration_                    = new TorraLorFloat   (0.0f);
    TorraLorFloat     equipBeyondCri_special_         = new TorraLorFloat   (0.0f);
    TorraLorFloat     equipBeyondCriDamage_special_   = new TorraLorFloat   (0.0f);
    TorraLorFloat     _beyondDamageRedution           = new TorraLorFloat   (0.0f);
    TorraLorFloat     _damageRedution                 = new TorraLorFloat   (0.0f);
    TorraLorFloat     addHealSkillRate_special_       = new TorraLorFloat   (0.0f);
    TorraLorFloat     reduceHealSkillCool_special_    = new TorraLorFloat   (0.0f);
    TorraLorInt       reduceHealSkillCoolSec_special_ = new TorraLorInt     (0);
    TorraLorInt       atk_rate_value_special_         = new TorraLorInt     (0);
    TorraLorFloat     atk_speed_special_              = new TorraLorFloat   (0.0f);
    TorraLorFloat     tag_reduce_cooltime_            = new TorraLorFloat   (0.0f);
    TorraLorFloat     dropbox_buff_increase_time_     = new TorraLorFloat   (0.0f);

    /// <summary>
    /// These three weakness stats follow the same wrapper and property pattern and are copied at
    /// the end of Clone.
    /// </summary>
    TorraLorFloat wcri_ = new TorraLorFloat(0.0f);
    TorraLorFloat _weaknessCriDamageRedution = new TorraLorFloat(0.0f);
    TorraLorFloat weaknessCriDamage_ = new TorraLorFloat(0.0f);

    /// <summary>
    /// Held directly rather than wrapped; Clone fills the copy's own instance through Copy instead
    /// of assigning this reference.
    /// </summary>
    public      EquipStatusData equipStatusData     = new EquipStatusData();

    /// <summary>
    /// Each property reads and writes exactly one wrapper of the same numeric kind, so these
    /// accessors convert nothing. A new stat needs a wrapper field, a property here and a line in
    /// Clone, or clones lose its value.
    /// </summary>
    public  int     atk                             { get { return atk_.get();}                             set { atk_.set(value);}}
    public  long    hp                              { get { return hp_.get();}                              set { hp_.set(value);}}
    public  int     def                             { get { return def_.get();}                             set { def_.set(value);}}
    public  float   dodge                           { get { return dodge_.get();}                           set { dodge_.set(value);}}
    public  float   cri                             { get { return cri_.get();}                             set { cri_.set(value);}}
    public  float   criDamage                       { get { return criDamage_.get();}                       set { criDamage_.set(value);}}
    public  float   equipCri                        { get { return equipCri_.get();}                        set { equipCri_.set(value);}}
    public  float   beyondCri                       { get { return beyondCri_.get();}                       set { beyondCri_.set(value);}}
    public  float   beyondCriDamage                 { get { return beyondCriDamage_.get();}                 set { beyondCriDamage_.set(value);}}
    public  float   base_move_speed                 { get { return base_move_speed_.get();}                 set { base_move_speed_.set(value);}}
    public  float   atk_speed                       { get { return atk_speed_.get();}                       set { atk_speed_.set(value);}}
    public  float   tenacity                        { get { return tenacity_.get();}                        set { tenacity_.set(value);}}
    public  float   penetration                     { get { return penetration_.get();}                     set { penetration_.set(value);}}
    public  float   equipBeyondCri_special          { get { return equipBeyondCri_special_.get();}          set { equipBeyondCri_special_.set(value);}}
    public  float   equipBeyondCriDamage_special    { get { return equipBeyondCriDamage_special_.get();}    set { equipBeyondCriDamage_special_.set(value);}}
    /// <summary>
    /// These properties read fields named with a leading underscore instead of a trailing one, as
    /// weaknessCriDamageRedution does below; a rename must change field and property together.
    /// </summary>
    public  float   beyondDamageRedution            { get { return _beyondDamageRedution.get();}            set { _beyondDamageRedution.set(value);}}
    public  float   damageRedution                  { get { return _damageRedution.get();}                  set { _damageRedution.set(value);}}
    public  float   addHealSkillRate_special        { get { return addHealSkillRate_special_.get();}        set { addHealSkillRate_special_.set(value);}}
    public  float   reduceHealSkillCool_special     { get { return reduceHealSkillCool_special_.get();}     set { reduceHealSkillCool_special_.set(value);}}
    public  int     reduceHealSkillCoolSec_special  { get { return reduceHealSkillCoolSec_special_.get();}  set { reduceHealSkillCoolSec_special_.set(value);}}
    public  int     atk_rate_value_special          { get { return atk_rate_value_special_.get();}          set { atk_rate_value_special_.set(value);}}
    public  float   atk_speed_special               { get { return atk_speed_special_.get();}               set { atk_speed_special_.set(value);}}
    public  float   tag_reduce_cooltime             { get { return tag_reduce_cooltime_.get();}             set { tag_reduce_cooltime_.set(value);}}
    public  float   dropbox_buff_increase_time      { get { return dropbox_buff_increase_time_.get();}      set { dropbox_buff_increase_time_.set(value);}}
    public float wcri { get { return wcri_.get(); } set { wcri_.set(value); } }
    public float weaknessCriDamageRedution { get { return _weaknessCriDamageRedution.get(); } set { _weaknessCriDamageRedution.set(value); } }
    public float weaknessCriDamage { get { return weaknessCriDamage_.get(); } set { weaknessCriDamage_.set(value); } }

    /// <summary>
    /// Returns object as ICloneable requires, so callers cast the result back to sStatusData. Each
    /// assignment unwraps the original's value with get and stores it into the copy's separate
    /// wrapper with set.
    /// </summary>
    public object Clone()
    {
        var copy                                        = new sStatusData();
        copy.atk                                        = this.atk;
        copy.hp                                         = this.hp;
        copy.def                                        = this.def;
        copy.dodge                                      = this.dodge;
        copy.cri                                        = this.cri;
        copy.criDamage                                  = this.criDamage;
        copy.equipCri                                   = this.equipCri;
        copy.beyondCri                                  = this.beyondCri;
        copy.beyondCriDamage                            = this.beyondCriDamage;
        copy.base_move_speed                            = this.base_move_speed;
        copy.atk_speed                                  = this.atk_speed;
        copy.tenacity                                   = this.tenacity;
        copy.penetration                                = this.penetration;
        copy.equipBeyondCri_special                     = this.equipBeyondCri_special;
        copy.equipBeyondCriDamage_special               = this.equipBeyondCriDamage_special;
        copy.beyondDamageRedution                       = this.beyondDamageRedution;
        copy.damageRedution                             = this.damageRedution;
        copy.addHealSkillRate_special                   = this.addHealSkillRate_special;
        copy.reduceHealSkillCool_special                = this.reduceHealSkillCool_special;
        copy.reduceHealSkillCoolSec_special             = this.reduceHealSkillCoolSec_special;
        copy.atk_rate_value_special                     = this.atk_rate_value_special;
        copy.atk_speed_special                          = this.atk_speed_special;
        copy.tag_reduce_cooltime                        = this.tag_reduce_cooltime;
        copy.dropbox_buff_increase_time                 = this.dropbox_buff_increase_time;
        // A null dic means there is nothing to copy, and the copy keeps its new, unfilled
        // EquipStatusData; Copy is reached only with a non-null dic.
        if (this.equipStatusData.dic != null)
            copy.equipStatusData.Copy(this.equipStatusData);
        // With these three, every wrapper field declared in the class has been copied.
        copy.wcri = this.wcri;
        copy.weaknessCriDamageRedution = this.weaknessCriDamageRedution;
        copy.weaknessCriDamage = this.weaknessCriDamage;

        return copy;
    }
}
