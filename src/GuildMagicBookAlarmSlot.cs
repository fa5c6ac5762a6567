/*
 * Drives one magic-book alarm entry through show, hold and fade. Init fills the sprite and name
 * from the book table, resets both tweens and plays a sound, and StartPosition then plays the
 * slide tween. StartHide and EndHide are NGUI event handlers called from outside this class.
 * StartHide plays the effect and, after _delayTime, swaps the slide tween for a half-second fade
 * from alpha 1 to 0. EndHide marks the slot dead and reports its index to the owner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/GuildOccupy/GuildMagicBookAlarmSlot")]
public class GuildMagicBookAlarmSlot : MonoBehaviour
{
    public TweenPosition            _tweenPosition = null;      // 이동.
    public TweenAlpha               _tweenAlpha    = null;      // 알파.
    public UISprite                 _bookSprite    = null;      // 책 그림.
    public UILabel                  _bookName      = null;      // 책 명.
    public CustomEffectComponent    _effect        = null;      // 이펙트
    public delegate                 void FindStackAlarm(int a_slotIndex); // 콜백 함수.
    private int _emptyIndex                                        = -1;   // 빈슬롯 인덱스.
    private int                     _magicBookIndex                = 0;    // 마법책 인덱스.
    public bool isLive { get { return _isLive; } }

    private bool _isLive                                           = false;// 살았는.
    private FindStackAlarm          _callBack                      = null; // 콜백.
    private float                   _delayTime                     = 0;    // 딜레이 시간.

    /// <summary>
    /// Index, callback and delay are stored before the table lookup. An unknown book therefore
    /// keeps its slot index and callback but gets no sprite, text, tween reset or sound.
    /// </summary>
    public void Init(int a_emptyIndex, int a_magicBookIndex, float a_delayTime, FindStackAlarm a_callBack)
    {
        _isLive           = true;
        _magicBookIndex   = a_magicBookIndex;
        _callBack         = a_callBack;
        _emptyIndex       = a_emptyIndex;
        _delayTime        = a_delayTime;
        
        MagicBookTable magicBook = Monster.TManager<MagicBookManager>.Instance.MagicBookTableFindIndex(a_magicBookIndex);
        if (magicBook == null)
        {
            return;
        }

        // A book group outside these three leaves the previous sprite name in place, which a
        // pooled object may carry over from earlier use.
        if (magicBook.bookType == E_MAGICBOOK_GROUP.eMG_ATTACK)
        {
            _bookSprite.spriteName = SpriteDefine._SPRITE_MAGICBOOK_ATTACK;
        }
        else if (magicBook.bookType == E_MAGICBOOK_GROUP.eMG_DEFENCE)
        {
            _bookSprite.spriteName = SpriteDefine._SPRITE_MAGICBOOK_DEFENCE;
        }
        else if (magicBook.bookType == E_MAGICBOOK_GROUP.eMG_SPECIAL)
        {
            _bookSprite.spriteName = SpriteDefine._SPRITE_MAGICBOOK_SPECIAL;
        }

        _bookName.text = string.Format(Localization.Localize("GUILD_OCCUPY_50"), magicBook.name);
        
        {
            _tweenPosition.ResetToBeginning();
            _tweenAlpha.ResetToBeginning();

            _tweenAlpha.from = 1;
            _tweenAlpha.to = 0;
            _tweenAlpha.duration = 0.5f;
        }

        AudioManager.PlaySFX("magic_use");
    }

    public void StartPosition()
    {
        _tweenPosition.enabled = true;
        _tweenPosition.PlayForward();
    }
    
    /// <summary>
    /// Starts the hide: the effect plays now, and the fade begins only after _delayTime.
    /// </summary>
    [NGUIEventHandler]
    void StartHide()
    {
        _effect.Play();
        StartCoroutine("StartDelayTime");
    }

    IEnumerator StartDelayTime()
    {
        yield return new WaitForSeconds(_delayTime);
        _tweenPosition.enabled = false;
        _tweenAlpha.enabled = true;
        _tweenAlpha.PlayForward();
    }

    /// <summary>
    /// _isLive must be false before the callback, since GuildMagicBookAlarm.Destroy only returns a
    /// slot to the pool when it is no longer live.
    /// </summary>
    [NGUIEventHandler]
    void EndHide()
    {
        _isLive = false;
        _callBack(_emptyIndex);
    }
}
