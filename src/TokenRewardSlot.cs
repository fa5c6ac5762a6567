/*
 * Manages one face-down slot on the hero-token board. SetData shows either the token image or, for
 * a slot already exchanged, the reward recorded in EventTokenManager. Clicking an unrevealed slot
 * sends a herotokenexchange request through WWWUtil, with OnSucsseToken and OnFailToken named as
 * the callbacks. Success parses the reward from the detail array, plays the open animation and
 * sound, broadcasts UI_EVENTTOKEN_REWARDITEM, and starts the effect once the animation has
 * stopped. Failure shows a message and resets exchange to 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using Monster;

[AddComponentMenu("Script/UI/newLobby/Event/Token/TokenRewardSlot")]
public class TokenRewardSlot : MonoBehaviour
{
    public GameObject _objTokenImg;
    public RewardIcon _rewadIcon;
    public UILabel _labelCount;
    public CustomEffectComponent _effect;
    public BundleAnimation _animationComplete;
    public Animation _animation;
    
    EventTokenData _data;


    public EventTokenData data { get { return _data; } }
   
    /// <summary>
    /// A fresh random value drawn on every SetData and exposed read-only.
    /// </summary>
    int _rendomIndex;
    public int rendomIndex { get { return _rendomIndex; } }

    void SetData(EventTokenData data_)
    {
        _labelCount.gameObject.SetActive(false);
        _data = data_;

        _rendomIndex = CommonUtil.GetRandomInt();

        // exchange 1 marks a slot already turned over. Its token image is hidden, and the reward
        // icon comes from EventTokenManager's record for this index, if one exists.
        bool isOn = _data.exchange == 1 ? true : false;

       _objTokenImg.SetActive(!isOn);


        if (isOn)
        {
            var mineData = EventTokenManager.instance.GetData(_data.index);
            if (mineData != null)
            {
                _rewadIcon.ShowSpriteIconWithTooltipData(mineData.item_type, mineData.item_id, mineData.item_qty);
            }
        }

        // The completion animation is disabled and the effect stopped. For a turned slot the
        // effect object stays active but idle.
        _animationComplete.enabled = false;
        _effect.gameObject.SetActive(isOn);
        _effect.Stop();     
    }
  
    void OnClick()
    {
        // A hidden token image means the slot is already revealed, so a click only shows the
        // reward tooltip. An unrevealed slot is picked only while Autoexchange is off.
        if (_objTokenImg.activeInHierarchy == false)
        {
            _rewadIcon.OnClickShowTooltip();
        }
        else if(EventTokenClient.instance.Autoexchange == false)
            SelectTiken();
    }

    public void SelectTiken()
    {
        if (_data != null)
        {
            if (_data.exchange == 0)
            {
                // exchange is set to 1 before the request goes out, so later clicks send no second
                // exchange while it is pending. OnFailToken puts it back to 0.
                _data.exchange = 1;

                StringBuilder builder = new StringBuilder(50);
                builder.Append("herotokenexchange?sid=").Append(FriendManager.instance.myData.sid);
                builder.Append("&hash_code=").Append(EventTokenManager.instance.HashCode);
                builder.Append("&position=").Append(_data.position);

                // The query carries the player's sid, the manager's HashCode and this slot's
                // position. WWWUtil is given the names of the success and failure methods on this
                // GameObject.
                WWWUtil.instance.Get(builder.ToString(), gameObject, "OnSucsseToken", "OnFailToken");
            }
        }
    }

    void OnSucsseToken(string data)
    {
        JsonReader reader = new JsonReader(data);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "detail"))
                {
                    // Inside detail, each reward field overwrites _data, and every ObjectEnd
                    // redraws the icon with the values read so far. With several objects, the last
                    // one is what remains shown; ArrayEnd ends the scan.
                    while (reader.Read())
                    {
                        if ("ArrayStart" == (reader.Token.ToString()))
                        {
                        }
                        else if ("ArrayEnd" == (reader.Token.ToString()))
                        {
                            break;
                        }
                        else if ("ObjectStart" == (reader.Token.ToString()))
                        {
                            continue;
                        }
                        else if ("ObjectEnd" == (reader.Token.ToString()))
                        {
                            _rewadIcon.ShowSpriteIconWithTooltipData(_data.item_type, _data.item_id, _data.item_qty);
                        }
                        else if (JsonUtil.IsPropertyName(reader, "position"))
                        {
                            continue;
                        }
                        else if (JsonUtil.IsPropertyName(reader, "reward_type"))
                        {
                            _data.item_type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
                        }
                        else if (JsonUtil.IsPropertyName(reader, "reward_id"))
                        {
                            _data.item_id = JsonUtil.GetValueInt(reader);
                        }
                        else if (JsonUtil.IsPropertyName(reader, "reward_qty"))
                        {
                            _data.item_qty = JsonUtil.GetValueInt(reader);
                        }
                    }
                }
            }
        }
        reader.Close();

        // Once parsing is done, the token sprite's depth is set to 4 and the completion animation
        // plays. Only then is the reward announced with UI_EVENTTOKEN_REWARDITEM.
        _objTokenImg.GetComponent<UISprite>().depth = 4;
        _animationComplete.enabled = true;
        _animationComplete.Play();

        _data.exchange = 1;

        AudioManager.PlaySFX("Itembox_open");

        Monster.EventManager.SendEvent(GlobalEvents.UI_EVENTTOKEN_REWARDITEM, true, _data);

        StopCoroutine(StartAniAndEffect());
        StartCoroutine(StartAniAndEffect());

        CommonUtil.UpdateNewIconByReward(_data.item_type);
    }

    void OnFailToken(string error)
    {
        // Known server error codes map to localized messages. invalid-event and any unknown code
        // also name MoveToLobby as the popup callback, and an unknown code is shown as the raw
        // error text.
        if (error.Equals("already-exchange"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("EVENT_TOKEN_MSG4"), null, string.Empty);
        }
        else if (error.Equals("not-enough-material"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("EVENT_TOKEN_MSG3"), null, string.Empty);
        }
        else if (error.Equals("invalid-event"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR180"), null , "MoveToLobby");
        }
        else
        {
            PopupUI.instance.ShowOk(error, gameObject , "MoveToLobby");
        }

        // Resetting exchange lets the slot be picked again after any failure.
        _data.exchange = 0;
    }

    IEnumerator StartAniAndEffect()
    {
        var delay = new WaitForFixedUpdate();

        // Polls _animation, not _animationComplete, once per fixed update. The effect is shown and
        // played only after that animation stops.
        while (_animation.isPlaying)
        {
            yield return delay;
        }

        _effect.gameObject.SetActive(true);
        _effect.Play();
        yield return null;

    }
}
