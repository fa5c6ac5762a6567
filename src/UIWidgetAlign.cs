/*
 * Lays out NGUI targets one after another along x or y, with a fixed gap between them and aligned
 * to the origin of their parent space. Layout runs in Update only while m_isNeedUpdate is set.
 * Start, OnEnable and the onChange event of each target's UIWidget set that flag, and OnDisable
 * unhooks the event. UpdateUI first measures every target into two parallel lists; for Center it
 * also sums their sizes to find a start point. It then walks the targets in array order, moving a
 * cursor past each one it places.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets the layout also run in the editor whenever the flag is set there.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Script/UI/newLobby/common/UIWidgetAlign")]
public class UIWidgetAlign : MonoBehaviour {
    // --------------------- Type Define --------------------
    //------------
    public enum Alignment
    {
        /// <summary>
        /// None turns layout off: UpdateUI moves nothing.
        /// </summary>
        None = -1,
        Left,
        Center,
        /// <summary>
        /// Right puts the first target's right edge at the origin; later targets go toward negative
        /// x or y.
        /// </summary>
        Right,
    };

    //------------
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    // --------------------- External Variable --------------------
    public Alignment m_alignment = Alignment.Center;
    public Arrangement m_arrangement;
    /// <summary>
    /// Array order is placement order, and positions are written to localPosition, so coordinates
    /// are those of each target's parent.
    /// </summary>
    public GameObject[] m_objectTargets;
    /// <summary>
    /// Gap added between consecutive placed targets; it is subtracted instead for Right.
    /// </summary>
    public float m_offset;

    // --------------------- Internal Variable --------------------
    public bool m_isNeedUpdate;

    // --------------------- Unity Function --------------------
    void Start()
    {
        SetNeedUpdate();
    }

    // --------------------- NGUI Function --------------------
    void OnEnable()
    {
        if (null != m_objectTargets)
        {
            for (int i = 0; i < m_objectTargets.Length; ++i)
            {
                if (null != m_objectTargets[i])
                {
                    UIWidget widget = m_objectTargets[i].GetComponent<UIWidget>();
                    if (null != widget)
                    {
                        // Only the UIWidget on the target itself triggers a relayout, not widgets
                        // on its children. It is removed again in OnDisable, so repeated enables
                        // don't stack handlers.
                        widget.onChange += SetNeedUpdate;
                    }
                }
            }
        }

        // Forces a layout after re-enabling, because changes made while disabled raised no event.
        m_isNeedUpdate = true;
    }

    // --------------------- NGUI Function --------------------
    void OnDisable()
    {
        if (null != m_objectTargets)
        {
            for (int i = 0; i < m_objectTargets.Length; ++i)
            {
                if (null != m_objectTargets[i])
                {
                    UIWidget widget = m_objectTargets[i].GetComponent<UIWidget>();
                    if (null != widget)
                    {
                        widget.onChange -= SetNeedUpdate;
                    }
                }
            }
        }
    }

    // --------------------- Unity Function --------------------
    void Update()
    {
        if (m_isNeedUpdate)
        {
            // Cleared before UpdateUI runs, so any number of onChange events in one frame cost a
            // single layout.
            m_isNeedUpdate = false;
            UpdateUI();
        }
    }

    // --------------------- Internal Function --------------------
    void SetNeedUpdate()
    {
        m_isNeedUpdate = true;
    }

    // --------------------- Internal Function --------------------
    void UpdateUI()
    {
        if (null != m_objectTargets && m_alignment != Alignment.None)
        {
            List<Bounds> listRectangle = new List<Bounds>(m_objectTargets.Length);
            List<Bounds> listBounds = new List<Bounds>(m_objectTargets.Length);
            for (int i = 0; i < m_objectTargets.Length; ++i)
            {
                if (null != m_objectTargets[i])
                {
                    if (NGUITools.GetActive(m_objectTargets[i]))
                    {
                        // The bounds are in the target's own space; scaling by localScale turns
                        // them into the size seen by the parent. For example, 100 wide at scale
                        // 0.5 gives 50.
                        Bounds rect = NGUIMath.CalculateRelativeWidgetBounds(m_objectTargets[i].transform, true);
                        Vector3 scale = m_objectTargets[i].transform.localScale;
                        rect.min = Vector3.Scale(rect.min, scale);
                        rect.max = Vector3.Scale(rect.max, scale);

                        // Encapsulating into a zero-size Bounds at the origin stretches it to
                        // include the pivot. A rect spanning x 20..60 gives bounds 0..60, so the
                        // pivot gap counts toward the spacing.
                        Bounds bounds = new Bounds();
                        bounds.Encapsulate(rect);
                        listRectangle.Add(rect);
                        listBounds.Add(bounds);
                    }
                    else
                    {
                        // Placeholders keep list indexes aligned with m_objectTargets, and their
                        // zero size makes both loops skip them.
                        listRectangle.Add(new Bounds());
                        listBounds.Add(new Bounds());
                    }
                }
                else
                {
                    listRectangle.Add(new Bounds());
                    listBounds.Add(new Bounds());
                }
            }

            Vector3 vFirstBounds = Vector3.zero;
            if (m_alignment == Alignment.Center)
            {
                Vector3 vBoundsSize = Vector3.zero;
                int placedCount = 0;
                for (int i = 0; i < listBounds.Count; ++i)
                {
                    if (listRectangle[i].size.x == 0 || listRectangle[i].size.y == 0)
                    {
                        continue;
                    }
                    vBoundsSize += listBounds[i].size;
                    ++placedCount;
                }

                if (m_arrangement == Arrangement.Horizontal)
                {
                    // Placed targets have one gap fewer than their count. With none placed this
                    // goes negative, but then nothing is moved.
                    vBoundsSize.x += m_offset * (placedCount - 1);
                }
                else
                {
                    vBoundsSize.y += m_offset * (placedCount - 1);
                }

                if (m_alignment == Alignment.Center)
                {
                    if (m_arrangement == Arrangement.Horizontal)
                    {
                        // The cursor starts half the total before the origin, so the group is
                        // centred on it. Two 40-wide targets with offset 10 give a total of 90 and
                        // a start of -45.
                        vFirstBounds.x = vBoundsSize.x * -0.5f;
                    }
                    else
                    {
                        vFirstBounds.y = vBoundsSize.y * -0.5f;
                    }
                }
            }
            for (int i = 0; i < m_objectTargets.Length; ++i)
            {
                // 이미지가 읽혀 지지 않는 경우..
                if (listRectangle[i].size.x == 0 || listRectangle[i].size.y == 0)
                {
                    // Null, inactive and zero-width or zero-height targets keep their current
                    // position and take no space.
                    continue;
                }

                if (m_alignment == Alignment.Left || m_alignment == Alignment.Center)
                {
                    if (m_arrangement == Arrangement.Horizontal)
                    {
                        // These two lines together add -bounds.min.x, putting the left edge of the
                        // encapsulated bounds on the cursor. For a rect of -20..20 at cursor 0,
                        // the position is 20.
                        vFirstBounds.x += listRectangle[i].extents.x - listRectangle[i].center.x;
                        vFirstBounds.x += listRectangle[i].min.x - listBounds[i].min.x;
                    }
                    else
                    {
                        vFirstBounds.y += listRectangle[i].extents.y - listRectangle[i].center.y;
                        vFirstBounds.y += listRectangle[i].min.y - listBounds[i].min.y;
                    }
                }
                else if (m_alignment == Alignment.Right)
                {
                    if (m_arrangement == Arrangement.Horizontal)
                    {
                        // Together these give cursor - rect.max.x + rect.min.x - bounds.min.x;
                        // when the rect contains the pivot, its right edge lands on the cursor.
                        // For a rect of -20..20 at cursor 0, the position is -20.
                        vFirstBounds.x -= listRectangle[i].extents.x + listRectangle[i].center.x;
                        vFirstBounds.x += listRectangle[i].min.x - listBounds[i].min.x;
                    }
                    else
                    {
                        vFirstBounds.y -= listRectangle[i].extents.y + listRectangle[i].center.y;
                        vFirstBounds.y += listRectangle[i].min.y - listBounds[i].min.y;
                    }
                }

                m_objectTargets[i].transform.localPosition = vFirstBounds;

                // 다음 목표 위치..
                if (m_alignment == Alignment.Left || m_alignment == Alignment.Center)
                {
                    if (m_arrangement == Arrangement.Horizontal)
                    {
                        // Adding bounds.max moves the cursor to the right edge, so each target
                        // advances by bounds.size, matching the Center sum. For -20..20: cursor 0,
                        // then 20, then 40.
                        vFirstBounds.x += listBounds[i].max.x;
                    }
                    else
                    {
                        vFirstBounds.y += listBounds[i].max.y;
                    }
                }
                else if (m_alignment == Alignment.Right)
                {
                    if (m_arrangement == Arrangement.Horizontal)
                    {
                        // Adding bounds.min, which is never positive, moves the cursor to the left
                        // edge. For -20..20: position -20, next cursor -40.
                        vFirstBounds.x += listBounds[i].min.x;
                    }
                    else
                    {
                        vFirstBounds.y += listBounds[i].min.y;
                    }
                }

                if (m_arrangement == Arrangement.Horizontal)
                {
                    // The gap follows the direction of travel.
                    vFirstBounds.x += (m_alignment == Alignment.Right) ? -m_offset : m_offset;
                }
                else
                {
                    vFirstBounds.y += (m_alignment == Alignment.Right) ? -m_offset : m_offset;
                }
            }
        }
    }
}
