using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Transform extention method
/// </summary>
public static class TransformExtentions
{
    /// <summary>
    ///  두 TM에 관해서 Angle을 구한다. y축 기준.
    /// </summary>
    /// <param name="baseTM"></param>
    /// <param name="dest"></param>
    /// <returns></returns>
    public static float AngleBetweenOther(this Transform baseTM, Transform dest)
    {
        // Degrees between forward and the direction to dest, in -180..180. Positive when dest lies
        // to the right (cross y above zero), e.g. directly right gives 90. Height difference is
        // not removed, so it widens the angle.
        float angle = 0f;
        Vector3 difference = (dest.position - baseTM.position).normalized;
        angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(baseTM.forward, difference), -1f, 1f)) * Mathf.Rad2Deg;
        Vector3 cross = Vector3.Cross(baseTM.forward, difference);
        if (cross.y < 0)
        {
            return -angle;
        }
        return angle;
    }

    /// <summary>
    /// Adds to the x.
    /// </summary>
    /// <param name='tm'>
    /// Added to by this method, localPosition.x.
    /// </param>
    /// <param name='x'>
    /// X.
    /// </param>
    public static void AddLocalPositionX(this Transform tm, float x)
    {
        // localPosition returns a copy, so the component is edited on a local and the whole vector
        // assigned back. All setters below follow this pattern.
        Vector3 pos = tm.localPosition;
        pos.x += x;
        tm.localPosition = pos;
    }

    /// <summary>
    /// Adds to the y.
    /// </summary>
    /// <param name='tm'>
    /// Added to by this method, localPosition.y.
    /// </param>
    /// <param name='y'>
    /// Y.
    /// </param>
    public static void AddLocalPositionY(this Transform tm, float y)
    {
        Vector3 pos = tm.localPosition;
        pos.y += y;
        tm.localPosition = pos;
    }

    /// <summary>
    /// Adds to the z.
    /// </summary>
    /// <param name='tm'>
    /// Added to by this method, localPosition.z.
    /// </param>
    /// <param name='z'>
    /// Z.
    /// </param>
    public static void AddLocalPositionZ(this Transform tm, float z)
    {
        Vector3 pos = tm.localPosition;
        pos.z += z;
        tm.localPosition = pos;
    }

    /// <summary>
    /// Sets the x.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method, localPosition.x.
    /// </param>
    /// <param name='x'>
    /// X.
    /// </param>
    public static void SetLocalPositionX(this Transform tm, float x)
    {
        Vector3 pos = tm.localPosition;
        pos.x = x;
        tm.localPosition = pos;
    }

    /// <summary>
    /// Sets the y.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method, localPosition.y.
    /// </param>
    /// <param name='y'>
    /// Y.
    /// </param>
    public static void SetLocalPositionY(this Transform tm, float y)
    {
        Vector3 pos = tm.localPosition;
        pos.y = y;
        tm.localPosition = pos;
    }

    /// <summary>
    /// Sets the z.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method, localPosition.z.
    /// </param>
    /// <param name='z'>
    /// Z.
    /// </param>
    public static void SetLocalPositionZ(this Transform tm, float z)
    {
        Vector3 pos = tm.localPosition;
        pos.z = z;
        tm.localPosition = pos;
    }


    /// <summary>
    /// Sets the local position.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method, localPosition
    /// </param>
    /// <param name='x'>
    /// X.
    /// </param>
    /// <param name='y'>
    /// Y.
    /// </param>
    public static void SetLocalPosition(this Transform tm, float x, float y, float z)
    {
        Vector3 pos = tm.localPosition;
        pos.x = x;
        pos.y = y;
        pos.z = z;
        tm.localPosition = pos;
    }

    /// <summary>
    /// Sets the local position.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method, localPosition.
    /// </param>
    /// <param name='pos'>
    /// Position.
    /// </param>
    public static void SetLocalPosition(this Transform tm, Vector3 pos)
    {
        // Forwards to the component overload, so all three values are written in one assignment.
        SetLocalPosition(tm, pos.x, pos.y, pos.z);
    }

    /// <summary>
    /// Sets the local size x.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method, localScale.x.
    /// </param>
    /// <param name='x'>
    /// X.
    /// </param>
    public static void SetLocalScaleX(this Transform tm, float x)
    {
        // Same copy-edit-assign pattern as localPosition; other scale axes keep their value.
        Vector3 scale = tm.localScale;
        scale.x = x;
        tm.localScale = scale;
    }

    /// <summary>
    /// Sets the local size y.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method, localScale.y.
    /// </param>
    /// <param name='y'>
    /// Y.
    /// </param>
    public static void SetLocalScaleY(this Transform tm, float y)
    {
        Vector3 scale = tm.localScale;
        scale.y = y;
        tm.localScale = scale;
    }

    /// <summary>
    /// Sets the local size xy.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method, localScale.x, localScale.y.
    /// </param>
    /// <param name='x'>
    /// X.
    /// </param>
    /// <param name='y'>
    /// Y.
    /// </param>
    public static void SetLocalScaleXY(this Transform tm, float x, float y)
    {
        Vector3 scale = tm.localScale;
        scale.x = x;
        scale.y = y;
        tm.localScale = scale;
    }

    /// <summary>
    /// Sets the local size xyz.
    /// </summary>
    /// <param name='tm'>
    /// Set by this method. localScale.x, localScale.y, localScale.z
    /// </param>
    /// <param name='x'>
    /// X.
    /// </param>
    /// <param name='y'>
    /// Y.
    /// </param>
    /// <param name='z'>
    /// Z.
    /// </param>
    public static void SetLocalScaleXYZ(this Transform tm, float x, float y, float z)
    {
        Vector3 scale = tm.localScale;
        scale.x = x;
        scale.y = y;
        scale.z = z;
        tm.localScale = scale;
    }

    public static Transform FindChildren(this Transform tm, string findName)
    {
        // Depth first. Transform.Find checks direct children at each level before descending, and
        // tm's own name is never matched.
        return (RecursiveFind(tm, findName));
    }

    /// <summary>The first descendant (depth first, tm excluded) whose name contains part; null when none.</summary>
    public static Transform FindByContanName(this Transform tm, string part)
    {
        for (int i = 0; i < tm.childCount; i++)
        {
            Transform child = tm.GetChild(i);
            if (child.name.Contains(part))
                return child;
            Transform found = child.FindByContanName(part);
            if (null != found)
                return found;
        }
        return null;
    }

    public static void CollectTM(this Transform tm, ref List<Transform> list)
    {
        // Pre-order and includes tm itself. The list is appended to, never cleared.
        RecursiveCollect(tm, ref list);
    }

    public static Transform FindChildren<T>(this Transform tm)
    {
        // Unlike Find<T>, this checks tm itself first and then searches the whole subtree.
        return (RecursiveFind<T>(tm));
    }

    public static void LayerChildren(this Transform tm, int layer)
    {
        // Sets tm itself as well as every descendant.
        RecursiveLayerChildren(tm, layer);
    }

    /// <summary>
    /// Looks only at immediate children, not tm or grandchildren, and returns the first in child
    /// order.
    /// </summary>
    public static Transform Find<T>(this Transform tm)
    {
        var key = typeof(T);

        int count = tm.childCount;
        for (int i = 0; i < count; i++)
        {
            var child = tm.GetChild(i);
            var targetComp = child.GetComponent(key);
            if (targetComp != null)
            {
                return targetComp.transform;
            }
        }

        return null;
    }

    public static void SetChildrenActive(this Transform tm, bool enable)
    {
        // Includes tm itself, not only its children.
        RecursiveChildrenActive(tm, enable);
    }

    private static void RecursiveChildrenActive(Transform tm, bool enable)
    {
        if (tm != null)
        {
            tm.gameObject.SetActive(enable);
        }

        for (int i = 0; i < tm.childCount; i++)
        {
            RecursiveChildrenActive(tm.GetChild(i), enable);
        }
    }

    private static void RecursiveLayerChildren(Transform tm, int layer)
    {
        tm.gameObject.layer = layer;
        int count = tm.childCount;
        
        for (int i = 0; i < count; i++)
        {
            RecursiveLayerChildren(tm.GetChild(i), layer);
        }
    }


    private static Transform RecursiveFind<T>(Transform tm)
    {
        var key = typeof(T);

        var targetComp = tm.gameObject.GetComponent(key);
        if (targetComp != null)
        {
            return tm;
        }
        
        int count = tm.childCount;
        for (int i = 0; i < count; i++)
        {
            var findTm = RecursiveFind<T>(tm.GetChild(i));
            if (findTm != null)
            {
                return findTm;
            }
        }
        
        return null;
    }

    private static Transform RecursiveFind(Transform tm, string findName)
    {
        var findTM = tm.Find(findName);
        if (findTM != null)
        {
            return findTM;
        }
        
        int count = tm.childCount;
        for (int i = 0; i < count; i++)
        {
            findTM = RecursiveFind(tm.GetChild(i), findName);
            if (findTM != null)
            {
                return findTM;
            }
        }
        
        return null;
    }

    private static void RecursiveCollect(Transform tm, ref List<Transform> list)
    {
        list.Add(tm);

        var count = tm.childCount;
        for (int i = 0; i < count; i++)
        {
            RecursiveCollect(tm.GetChild(i), ref list);
        }
    }
    
	public static void PlayParticle(ParticleSystem ps)
	{
		RecursivePlayParticle(ps);
	}

	/// <summary>
	/// Descent stops at any child without a ParticleSystem. Systems below such a child are not
	/// played.
	/// </summary>
	public static void RecursivePlayParticle(ParticleSystem ps)
	{
		if (ps != null)
		{
			ps.Play();					
		}
		else
		{
			return;
		}
		
		int count = ps.transform.childCount;
		for (int i = 0; i < count; i++)
		{
			// The particleSystem shortcut yields null when the child has no ParticleSystem, which
			// ends that branch.
			RecursivePlayParticle(ps.transform.GetChild(i).particleSystem);
		}
	}
}
