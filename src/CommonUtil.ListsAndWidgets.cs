/*
 * Static helpers for parsing delimited number strings, positioning and sizing Unity objects and
 * NGUI widgets, picking a round offset from the current stage, and attaching tween components.
 * Each list parser splits on one delimiter and converts each piece, and each array variant copies
 * its list parser's output. The transform setters all read the struct, change some components and
 * write it back. The stage offset reads SharedData and falls back to a formula overload. The
 * sprite sizing overload that takes a standard size calls itself with an empty name to do its
 * resizing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Text;

public partial class CommonUtil
{
    public static long[] ParseStrToLongArray(string delimiter, string str)
    {
        List<long> list = ParseStrToLongList(delimiter, str);
        long[] result = new long[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            result[i] = list[i];
        }
        return result;
    }

    /// <summary>
    /// RemoveEmptyEntries drops the gaps left by doubled or trailing delimiters, so "1,,2," gives
    /// [1, 2]. Any piece that is not an integer makes Convert throw, and nothing is returned.
    /// </summary>
    public static List<long> ParseStrToLongList(string delimiter, string str)
    {
        string[] chars = str.Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);

        List<long> list = new List<long>();
        for (int i = 0; i < chars.Length; i++)
        {
            string s = chars[i];
            list.Add(Convert.ToInt64(s));
        }

        return list;
    }

    public static int[] ParseStrToIntArray(string delimiter, string str)
    {
        List<int> list = ParseStrToIntList(delimiter, str);
        int[] result = new int[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            result[i] = list[i];
        }
        return result;
    }

    public static List<int> ParseStrToIntList(string delimiter, string str)
    {
        string[] chars = str.Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);

        List<int> list = new List<int>();
        for (int i = 0; i < chars.Length; i++)
        {
            string s = chars[i];
            list.Add(Convert.ToInt32(s));
        }

        return list;
    }
    /// <summary>
    /// Puts the delimiter only between items: [1, 2, 3] with "," gives "1,2,3". A null or empty
    /// list gives "".
    /// </summary>
    public static string ParseListToString<T>(string delimiter, List<T> list)
    {
        StringBuilder sb = new StringBuilder();
        if (null != list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (0 < i)
                {
                    sb.Append(delimiter);
                }

                sb.Append(list[i].ToString());
            }
        }

        return sb.ToString();
    }

    public static float[] ParseStrToFloatArray(string delimiter, string str)
    {
        return ParseStrToFloatList(delimiter, str).ToArray();
    }

    public static List<float> ParseStrToFloatList(string delimiter, string str)
    {
        // Convert.ToSingle parses with the invariant culture's number format.
        string[] chars = str.Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);

        List<float> list = new List<float>();
        foreach (string s in chars)
        {
            list.Add(Convert.ToSingle(s, System.Globalization.CultureInfo.InvariantCulture));
        }

        return list;
    }

    /// <summary>
    /// The order of the checks matters. The 90121–90124 range is tested before the event and daily
    /// checks, so it wins over them. Both of those win over the prefix tables. The prefix is
    /// stageIndex / 10000 with integer division, so 710003 gives 71 and returns 160.
    /// </summary>
    public static int GetRoundOffset()
    {
        if (SharedData.stageIndex >= 90121 && SharedData.stageIndex < 90125)
        {
            return 85;
        }

        // event stage
        if (SharedData.IsEventStage(-1))
        {
            return 21;
        }

        // daily stage
        if (SharedData.IsDailyStage(-1))
        {
            return 70;
        }

        if (SharedData.stageIndex / 10000 == 71)
        {
            return 160;
        }
        else if (SharedData.stageIndex / 10000 == 72)
        {
            return 165;
        }
        else if (SharedData.stageIndex / 10000 == 73)
        {
            return 170;
        }
        else if (SharedData.stageIndex / 10000 == 74)
        {
            return 175;
        }
        else if (SharedData.stageIndex / 10000 == 75)
        {
            return 180;
        }
        else if (SharedData.stageIndex / 10000 == 81)
        {
            return 210;
        }
        else if (SharedData.stageIndex / 10000 == 91)
        {
            return 250;
        }

        if (SharedData.stageIndex / 10000 == 1)
        {
            return 5 * 10;
        }
        else if (SharedData.stageIndex / 10000 == 2)
        {
            return 65;
        }
        else if (SharedData.stageIndex / 10000 == 3)
        {
            return 100;
        }
        else if (SharedData.stageIndex / 10000 == 4)
        {
            return 110;
        }
        else if (SharedData.stageIndex / 10000 == 5)
        {
            return 135;
        }
        else if (SharedData.stageIndex / 10000 == 6)
        {
            return 75;
        }

        // Reached only for prefixes not listed above. For example, 70305 has prefix 7 and becomes
        // 6 * NumOfStagePerTheme + 5.
        return GetRoundOffset(SharedData.stageIndex);
    }

    /// <summary>
    /// This formula is used directly, without any of the special cases of the parameterless
    /// overload. Prefix 1 would give 0 * NumOfStagePerTheme + stageIndex % 100.
    /// </summary>
    public static int GetRoundOffset(int stageIndex)
    {
        return (stageIndex / 10000 - 1) * CommonConst.NumOfStagePerTheme + (stageIndex % 100);
    }

    /// <summary>
    /// Recurses depth-first through every descendant transform, so a whole hierarchy moves to the
    /// layer. A null object ends that branch.
    /// </summary>
    public static void ChangeLayer(GameObject obj, int layer)
    {
        if (obj == null)
            return;

        obj.layer = layer;

        foreach (Transform ch in obj.transform)
        {
            CommonUtil.ChangeLayer(ch.gameObject, layer);
        }
    }

    public static void Swap<T>(ref T a, ref T b)
    {
        T temp = b;
        b = a;
        a = temp;
    }

    /// <summary>
    /// The transform returns a Vector3 copy, so it is edited locally and assigned back. Changing a
    /// component of the property directly does not compile.
    /// </summary>
    public static void SetLocalPositionX(GameObject obj, float x)
    {
        Vector3 vPos = obj.transform.localPosition;
        vPos.x = x;
        obj.transform.localPosition = vPos;
    }

    public static void SetLocalPositionY(GameObject obj, float y)
    {
        Vector3 vPos = obj.transform.localPosition;
        vPos.y = y;
        obj.transform.localPosition = vPos;
    }

    public static void SetLocalPositionZ(GameObject obj, float z)
    {
        Vector3 vPos = obj.transform.localPosition;
        vPos.z = z;
        obj.transform.localPosition = vPos;
    }

    public static void SetLocalPositionXY(GameObject obj, float x, float y)
    {
        Vector3 vPos = obj.transform.localPosition;
        vPos.x = x;
        vPos.y = y;
        obj.transform.localPosition = vPos;
    }

    /// <summary>
    /// Sets only x and y. z keeps its current value.
    /// </summary>
    public static void SetLocalScale(GameObject obj, float x, float y)
    {
        Vector3 value = obj.transform.localScale;
        value.x = x;
        value.y = y;
        obj.transform.localScale = value;
    }

    public static void SetLocalScaleX(GameObject obj, float x)
    {
        Vector3 value = obj.transform.localScale;
        value.x = x;
        obj.transform.localScale = value;
    }

    public static void SetLocalScaleY(GameObject obj, float y)
    {
        Vector3 value = obj.transform.localScale;
        value.y = y;
        obj.transform.localScale = value;
    }

    /// <summary>
    /// Both setters ignore a null widget, so this is null-tolerant too.
    /// </summary>
    public static void SetWidgetSize(UIWidget widget, int x, int y)
    {
        SetWidgetWidth(widget, x);
        SetWidgetHeight(widget, y);
    }
    public static void SetWidgetWidth(UIWidget widget, int x)
    {
        if (widget != null)
        {
            widget.width = x;
        }
    }

    public static void SetWidgetHeight(UIWidget widget, int y)
    {
        if (widget != null)
        {
            widget.height = y;
        }
    }

    public static void SetLocalRotationXZ(GameObject obj, float x, float z)
    {
        Vector3 value = obj.transform.localEulerAngles;
        value.x = x;
        value.z = z;
        obj.transform.localEulerAngles = value;
    }

    public static void SetLocalRotationZ(GameObject obj, float z)
    {
        Vector3 value = obj.transform.localEulerAngles;
        value.z = z;
        obj.transform.localEulerAngles = value;
    }

    public static string EscapeUriString(string str)
    {
        return WWW.EscapeURL(str);
    }

    public static string UnEscapeUriString(string str)
    {
        return WWW.UnEscapeURL(str);
    }

    /// <summary>
    /// A trimmed name is len + 3 characters long. Names at or under len come back unchanged.
    /// </summary>
    public static string CompactNickname(string nick, int len)
    {
        if (nick.Length > len)
            return nick.Substring(0, len) + "...";

        return nick;
    }

    /// <summary>
    /// Passing true to GetComponentsInChildren includes inactive children. Reading
    /// renderer.material gives each renderer its own material instance, so the colour does not
    /// spread to other objects that share the material.
    /// </summary>
    public static void SetMeshColor(GameObject obj, Color color)
    {
        SkinnedMeshRenderer[] renderer_arr = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        foreach (SkinnedMeshRenderer renderer in renderer_arr)
        {
            renderer.material.color = color;
        }

        MeshRenderer[] normal_mesh_renderer_arr = obj.GetComponentsInChildren<MeshRenderer>(true);

        foreach (MeshRenderer renderer in normal_mesh_renderer_arr)
        {
            renderer.material.color = color;
        }
    }

    /// <summary>
    /// Toggles the whole GameObject of each NcParticleSystem, including inactive ones, rather than
    /// the component alone.
    /// </summary>
    public static void HideParticles(GameObject obj, bool bHide)
    {
        NcParticleSystem[] particle_arr = obj.GetComponentsInChildren<NcParticleSystem>(true);

        foreach (NcParticleSystem particle in particle_arr)
        {
            particle.gameObject.SetActive(!bHide);
        }
    }

    /// <summary>
    /// A null texture keeps the widget's old size but sets alpha to 0. A real texture resizes the
    /// widget to the texture's pixel size and makes it visible.
    /// </summary>
    public static void SetTexture(UITexture texture, Texture mainTexture)
    {
        texture.mainTexture = mainTexture;

		if ( null == mainTexture )
		{
			texture.alpha = 0f;
		}
		else
		{
	        CommonUtil.SetWidgetSize(texture, mainTexture.width, mainTexture.height);

			texture.alpha = 1f;
		}
    }

    /// set sized sprite.
    public static void SetSprite(UISprite sprite, string spriteName, float scale = 1f)
    {
        // Logs a warning and returns, instead of throwing.
        if (sprite == null)
        {
            Debug.LogWarning("UISprite is Null, spritename = " + string.Format("{0}", spriteName));
            return;
        }

        try
        {
            // The size includes the atlas padding and then the scale, with the cast truncating.
            // For example, 40x30 with 2 pixels of padding on every side at scale 1.5 becomes 44 *
            // 1.5 = 66 by 34 * 1.5 = 51. A name missing from the atlas hides the object instead.
            // Exceptions from the lookup, such as a missing atlas, are logged and not thrown.
            UISpriteData data = sprite.atlas.GetSprite(spriteName);
            if (data != null)
            {
                sprite.spriteName = spriteName;
                CommonUtil.SetWidgetSize(sprite, (int)((data.width + data.paddingLeft + data.paddingRight) * scale), (int)((data.height + data.paddingTop + data.paddingBottom) * scale));
                sprite.gameObject.SetActive(true);
            }
            else
            {
                sprite.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    /// set sized sprite.
    public static void SetSprite(UISprite sprite, string spriteName, int standardSize)
    {
        if (sprite == null)
            return;

        // An empty name means "resize whatever sprite is already set". The non-empty branch sets
        // the name and then re-enters here.
        if (string.IsNullOrEmpty(spriteName))
        {
            UIWidget.AspectRatioSource dir = UIWidget.AspectRatioSource.Free;
            sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            // Aspect locking is switched off first so MakePixelPerfect restores the sprite's
            // native size, which the comparisons below rely on.
            sprite.MakePixelPerfect();

            // The side to fit is chosen from the native size. A 200x100 sprite with standardSize
            // 128 is fitted by width to 128 wide, and the locked aspect ratio scales the height
            // with it. A 50x100 sprite has both sides under 128, and height is the larger, so
            // height becomes 128. If one side equals standardSize and the other is not larger, dir
            // stays Free and the native size is kept.
            if (sprite.width > standardSize)
            {
                dir = UIWidget.AspectRatioSource.BasedOnWidth;
            }
            else if (sprite.height > standardSize)
            {
                dir = UIWidget.AspectRatioSource.BasedOnHeight;
            }
            else if (sprite.width < standardSize && sprite.height < standardSize)
            {
                if (sprite.width >= sprite.height)
                    dir = UIWidget.AspectRatioSource.BasedOnWidth;
                else
                    dir = UIWidget.AspectRatioSource.BasedOnHeight;
            }

            sprite.keepAspectRatio = dir;
            if (dir == UIWidget.AspectRatioSource.BasedOnWidth)
            {
                sprite.width = standardSize;
            }
            else if (dir == UIWidget.AspectRatioSource.BasedOnHeight)
            {
                sprite.height = standardSize;
            }
            sprite.gameObject.SetActive(true);
        }
        else
        {
            sprite.spriteName = spriteName;
            SetSprite(sprite, string.Empty, standardSize);
        }
    }

    /// <summary>
    /// Does nothing while an unread count is already set. So the flag is raised and the event sent
    /// at most once until that count returns to 0. NONE, COIN, CASH and NEWYEAR_BOX never raise it.
    /// </summary>
    public static void UpdateNewIconByReward(REWARD_TYPE reward_type)
    {
        if (FriendManager.instance.myData.unread_msg != 0)
            return;

        switch (reward_type)
        {
            case REWARD_TYPE.NONE:
            case REWARD_TYPE.COIN:
            case REWARD_TYPE.CASH:
            case REWARD_TYPE.NEWYEAR_BOX:
                break;
            default:
                FriendManager.instance.SetUnreadMessage(1);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
                break;
        }
    }

    public static TweenPosition AddTweenPosition(GameObject obj, Vector3 p1, Vector3 p2, float duration, float delay)
    {
        // The start position is applied at once, so the object sits at p1 during the delay instead
        // of jumping there when the tween starts.
        obj.transform.localPosition = p1;
        TweenPosition tween = obj.AddComponent<TweenPosition>();
        tween.from = p1;
        tween.to = p2;
        tween.duration = duration;
        tween.delay = delay;
        return tween;
    }

    public static TweenRotation AddTweenRotation(GameObject obj, Vector3 from_, Vector3 to_, float duration_, float delay_)
    {
        // Unlike AddTweenPosition, the rotation is not preset, so the object keeps its current
        // angles until the delay ends. Each call adds another component, so repeated calls stack
        // tweens.
        TweenRotation tween = obj.AddComponent<TweenRotation>();
        tween.from = from_;
        tween.to = to_;
        tween.duration = duration_;
        tween.delay = delay_;
        return tween;
    }

    public static void AddTweenAlpha(GameObject obj, float a1, float a2, float duration, float delay)
    {
        TweenAlpha tween = obj.AddComponent<TweenAlpha>();
        tween.from = a1;
        tween.to = a2;
        tween.duration = duration;
        tween.delay = delay;
    }

    public static void AddTweenScale(GameObject obj, Vector2 a1, Vector2 a2, float duration, float delay)
    {
        TweenScale tween = obj.AddComponent<TweenScale>();
        tween.from = a1;
        tween.to = a2;
        tween.duration = duration;
        tween.delay = delay;
    }

    public static TweenScale AddTweenScale(GameObject obj, Vector3 before, Vector3 after, float duration, float delay)
    {
        TweenScale tween = obj.AddComponent<TweenScale>();
        tween.from = before;
        tween.to = after;
        tween.duration = duration;
        tween.delay = delay;

        return tween;
    }

    public static void AddTweenWidth(GameObject obj, int a1, int a2, float duration, float delay)
    {
        TweenWidth tween = obj.AddComponent<TweenWidth>();
        tween.from = a1;
        tween.to = a2;
        tween.duration = duration;
        tween.delay = delay;
    }

    /// <summary>
    /// Removes only the tweens on this object itself, not those on its children. Destroy takes
    /// effect at the end of the frame, so the tweens still exist for the rest of this frame.
    /// </summary>
    public static void ClearTweens(GameObject obj)
    {
        UITweener[] tweens = obj.GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            GameObject.Destroy(tween);
        }
    }
}
