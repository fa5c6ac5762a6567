/*
 * Animates a vertical slot reel of caller-supplied transforms and stops it on a chosen item.
 * StartSlot stacks the items m_gap apart and starts SpinRoutine. Every 0.07 seconds that routine
 * moves all items down and wraps any that pass below -m_gap back to the top. StopSpin only sets a
 * flag; the routine then speeds up, moves the stop item into landing order and halts when that
 * item reaches the start height. At that point it shows only the stop item and passes m_id to the
 * spin-end callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/common/SpinSlotPanel")]
public class SpinSlotPanel : MonoBehaviour
{
    public delegate void CallFunc_SpinEnd(int id);
    public delegate void CallFunc_SwapObject(int stopIdx, int swapIdx);

    public float m_gap;
    public float m_speed = 70.0f;

    private List<Transform> m_arr;
    private float m_startY;
    private float m_endY;
    private bool m_isStopSlot;
    private bool m_isSound;
    private int m_stopIndex;
    private int m_id;
    private CallFunc_SpinEnd callBack_spinEnd;
    private CallFunc_SwapObject callBack_swapObject;

    protected Transform mTrans;

    private float m_nowSpeed;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public float NowSpeed { get { return m_nowSpeed; } set { m_nowSpeed = value; } }

    public void StartSlot(List<Transform> arr, int stopIndex, int id, bool isSound, CallFunc_SpinEnd callback_spinend = null, CallFunc_SwapObject callback_swapobject = null)
    {
        if (null == arr)
        {
            Debug.LogError("arr has null.");
            return;
        }

        // An empty list is rejected here for any non-negative stopIndex.
        if (stopIndex >= arr.Count)
        {
            Debug.LogError("stop index value has big than arr length.");
            return;
        }

        // Cancels a spin already running on this component before its state is replaced.
        StopAllCoroutines();
        m_isStopSlot = false;
        m_arr = arr;
        m_stopIndex = stopIndex;
        m_id = id;
        m_isSound = isSound;
        callBack_spinEnd = callback_spinend;
        callBack_swapObject = callback_swapobject;

        if (m_gap > 0.0f)
        {
            m_nowSpeed = m_speed;

            // Items are laid out upward from the first item's y. With m_gap 100 and a first y of
            // 0, they sit at 0, 100, 200 and so on, and m_endY becomes -100.
            Vector3 pos = m_arr[0].localPosition;
            m_startY = pos.y;

            for (int i = 0; i < m_arr.Count; ++i)
            {
                m_arr[i].localPosition = pos;
                pos.y += m_gap;
            }

            m_endY = -m_gap;

            StartCoroutine(SpinRoutine());
        }
        else
        {
            Debug.LogError("You don't set m_gap value.");
        }
    }

    public void StopSpin()
    {        
        m_isStopSlot = true;
    }

    IEnumerator SpinRoutine()
    {
        float t = 0;
        int soundSec = 0;

        while (true)
        {
            for (int i = 0; i < m_arr.Count; ++i)
            {
                Vector3 pos = m_arr[i].localPosition;
                pos.y -= m_nowSpeed;

                m_arr[i].localPosition = pos;
            }

            for (int i = 0; i < m_arr.Count; ++i)
            {
                Vector3 pos = m_arr[i].localPosition;
                if (m_arr[i].localPosition.y <= m_endY)
                {
                    pos.y = GetTopObjectPosY() + m_gap;
                    m_arr[i].localPosition = pos;
                }
            }

            if (m_isSound)
            {
                // Speed is truncated to int, so with the default 70 the loop sound plays on every
                // tick. With a speed of 5, it plays every third tick.
                soundSec += (int)m_nowSpeed;
                if (soundSec > 10)
                {
                    soundSec = 0;
                    AudioManager.PlaySFX("ui_rowlett_loop");
                }
            }

            if (m_isStopSlot)
            {
                if (t < 4.0f)
                {
                    // Mathf.Lerp clamps t to 1, so the speed soon reaches 1.8 times m_speed (126
                    // for the default 70) and stays there while t keeps growing to 4.
                    t += Time.deltaTime * 15.0f;
                    m_nowSpeed = Mathf.Lerp(m_speed, m_speed * 1.8f, t);
                    if (t >= 4.0f)
                    {
                        // This runs once, on the tick where t crosses 4. The item two places after
                        // the one nearest the start height is swapped with the stop item, either
                        // by the callback or by exchanging their positions.
                        int startIdx = GetEndObjectIndex();

                        if (m_stopIndex != startIdx)
                        {
                            if (callBack_swapObject != null)
                            {
                                callBack_swapObject(m_stopIndex, startIdx);
                            }
                            else
                            {
                                Vector3 tempPos = m_arr[m_stopIndex].localPosition;
                                m_arr[m_stopIndex].localPosition = m_arr[startIdx].localPosition;
                                m_arr[startIdx].localPosition = tempPos;
                            }
                        }
                    }
                }
                else
                {
                    if (m_arr[m_stopIndex].localPosition.y >= m_startY)
                    {
                        // Landing happens on the first tick that finds the stop item within one
                        // step above m_startY. Shifting all items by the difference puts it
                        // exactly at m_startY.
                        if (m_arr[m_stopIndex].localPosition.y <= m_startY + m_nowSpeed)
                        {
                            float setY = m_arr[m_stopIndex].localPosition.y - m_startY;
                            for (int i = 0; i < m_arr.Count; ++i)
                            {
                                Vector3 pos = m_arr[i].localPosition;
                                pos.y -= setY;
                                m_arr[i].localPosition = pos;
                            }

                            SetVisible(true, m_stopIndex);

                            if (callBack_spinEnd != null)
                            {
                                callBack_spinEnd(m_id);
                            }

                            break;
                        }
                    }
                }
            }

            yield return new WaitForSeconds(0.07f);
        }
    }

    float GetTopObjectPosY()
    {
        float pos = 0.0f;
        for (int i = 0; i < m_arr.Count; ++i)
        {
            // Starts from 0, so the result is the highest y or 0, whichever is larger, and wrapped
            // items go at least m_gap above zero.
            pos = pos < m_arr[i].localPosition.y ? m_arr[i].localPosition.y : pos;
        }

        return pos;
    }

    int GetEndObjectIndex()
    {
        int list_idx = 0;

        for (int i = 0; i < m_arr.Count; ++i)
        {
            if (m_arr[i].localPosition.y >= m_startY - m_gap / 2.0f)
            {
                if (m_arr[i].localPosition.y <= m_startY + m_gap / 2.0f)
                {
                    // With 5 items and item 3 within half a gap of m_startY, this returns 0. If no
                    // item is that near, 0 is also returned.
                    list_idx = (i + 2) % m_arr.Count;
                    break;
                }
            }
        }

        return list_idx;
    }

    void SetVisible(bool isVisible, int index)
    {
        for (int i = 0; i < m_arr.Count; ++i)
        {
            if (i == index)
            {
                m_arr[i].gameObject.SetActive(isVisible);
            }
            else
            {
                m_arr[i].gameObject.SetActive(!isVisible);
            }
        }
    }
}
