/*
 * Stores a skin's evolve price, grade and per-character-type stat multipliers, filled in from
 * JSON. The constructor makes one entry per character type in each scale list, all set to 1. Parse
 * then fills in only index 0 from the atk, def and hp properties.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class SkinData : JsonParser<SkinData> {
    public int         evolvePrice;
    public int         grade       = CommonConst.SKIN_GRADE_DEFAULT;
    public List<float> atkScale    = new List<float>();
    public List<float> defScale    = new List<float>();
    public List<float> hpScale     = new List<float>();
    
    public SkinData() {
        // Sizing by the CharacterType name count lets each type index a list directly, and gives
        // Parse an index 0 to write.
        var count = Enum.GetNames(typeof(CharacterType)).Length;
        for (var i = 0; i < count; i++) {
            atkScale.Add(1f);
            defScale.Add(1f);
            hpScale.Add(1f);
        }
    }
    
    public override void Parse(SkinData obj, LitJson.JsonReader reader) {
        // Tokens that are not properties are skipped, and unknown property names go to the base
        // parser.
        if (JsonUtil.IsPropertyToken(reader)) {
            if (JsonUtil.IsPropertyName(reader, "atk"))
                atkScale[0] = JsonUtil.GetValueFloat(reader);
            else if (JsonUtil.IsPropertyName(reader, "def"))
                defScale[0] = JsonUtil.GetValueFloat(reader);
            else if (JsonUtil.IsPropertyName(reader, "hp"))
                hpScale[0] = JsonUtil.GetValueFloat(reader);
            else
                base.Parse(obj, reader);
        }
    }
}
