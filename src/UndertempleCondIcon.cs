/*
 * Serializable group of widgets for one condition icon; SetData copies the condition's sprite name
 * onto the icon.
 */
using UnityEngine;

[System.Serializable]
public class UndertempleCondIcon
{
    public GameObject gameObject;
    public UISprite icon;
    public UILabel textLabel;

    public void SetData(CharacterBanCondition condition)
    {
        icon.spriteName = condition.spriteIconName;
    }
}
