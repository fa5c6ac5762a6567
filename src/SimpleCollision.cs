/*
 * Hit tests between an attacking transform t1 and a target t2, measured mostly on the horizontal
 * plane. Check picks the shape from the HitData collision type. A circle compares distance with
 * the summed radii. A sector adds an angle limit around a facing direction to that circle test. A
 * box tests the target's circle against a rectangle in t1's rotated frame. Each shape can move
 * t1's origin by a pivot offset that turns with t1.
 */
using UnityEngine;

public class SimpleCollision
{
	//====================================================
    public static Vector3 GetPivot(float pivotX, float pivotZ)
    {
        // Pivot (1, 2) becomes the vector (1, 0, 2).
        return Vector3.right * pivotX + Vector3.forward * pivotZ;
    }
    
    public static Vector3 GetPivot(Transform t, float pivotX, float pivotZ)
    {
        // calc with rotation
        Vector3 pivot = t.rotation * GetPivot(pivotX, pivotZ);
        return pivot;
    }

	//====================================================
    private static bool CheckCircle(Transform t1, Transform t2, float radius1, float radius2, float pivotX, float pivotZ, Color color, bool bDrawSkillRange = true)
    {
        float sumRadius = radius1 + radius2;
		
        Vector3 pos = t1.position;
        if (pivotX != 0 || pivotZ != 0)
        {
            pos += GetPivot(t1, pivotX, pivotZ);
        }
		
        // Copying the target's height flattens the test, so vertical separation never affects the
        // circle result.
        pos.y = t2.position.y;
        Vector3 delta = pos - t2.position;

        // Radii 1 and 2 with distance 2.5 give 6.25 <= 9, a hit.
        return (delta.sqrMagnitude <= sumRadius * sumRadius);
    }
	
    public static bool CheckSector(Transform t1, Transform t2, float radius1, float radius2, float angle, Vector3 direction, float pivotX, float pivotZ, Color color)
    {
        if (false == CheckCircle(t1, t2, radius1, radius2, pivotX, pivotZ, color, false))
        {
            return false;
        }

        // Range is checked first by the circle test with the same pivot, then the angle.
        return CheckSector(t1, t2, angle, direction, pivotX, pivotZ);
    }

    public static bool CheckSector(Transform t1, Transform t2, float angle, Vector3 direction, float pivotX, float pivotZ)
    {
        Vector3 pos = t1.position;
        if (pivotX != 0 || pivotZ != 0)
        {
            pos += GetPivot(t1, pivotX, pivotZ);
        }

        // direction is local to t1 and is turned into world space; the dot of two unit vectors is
        // the cosine of the angle between them. Unlike the circle test, the height difference is
        // kept here.
        float f = Vector3.Dot(t1.TransformDirection(direction), (t2.position - pos).normalized);

        // Clamping keeps rounding error outside [-1, 1] from making Acos return NaN. An angle of
        // 90 accepts targets up to 45 degrees either side.
        float deg = Mathf.Acos(Mathf.Clamp(f, -1.0f, 1.0f)) * Mathf.Rad2Deg;
        return Mathf.Abs(deg) <= Mathf.Abs(angle * 0.5f);
    }

    private static bool CheckBox(Transform t1, Transform t2, float width, float height, float radius, bool targetBased, float pivotX, float pivotZ, Color color)
    {
        Vector3 pos = t1.position;

        if (pivotX != 0 || pivotZ != 0)
        {
            pos += GetPivot(t1, pivotX, pivotZ);
        }
        // target based
        Vector3 delta = Quaternion.Inverse(t1.localRotation) * (t2.position - pos);

        // Negating the offset mirrors the box so it extends along t1's local -z, matching the back
        // direction Check uses for sectors in the same cases.
        if (targetBased)
        {
            // The box spans x from -width/2 to width/2 and z from 0 to height.
            return Intersects(-delta.x, -delta.z, radius, -width * 0.5f, 0, width * 0.5f, height);
        }

        return Intersects(delta.x, delta.z, radius, -width * 0.5f, 0, width * 0.5f, height);
    }

    /// <summary>
    /// Clamps the circle centre into the rectangle to find its nearest point, then compares that
    /// distance with the radius. Here top is the lower y bound and bottom the upper. Example:
    /// rectangle x -1..1, y 0..4, circle at (2, 5) radius 1.5 gives nearest point (1, 4), distance
    /// squared 2 &lt;= 2.25, a hit.
    /// </summary>
    public static bool Intersects(float cx, float cy, float radius, float left, float top, float right, float bottom)
    {
        float closestX = cx < left ? left : (cx > right ? right : cx);
        float closestY = cy < top ? top : (cy > bottom ? bottom : cy);

        float deltaX = closestX - cx;
        float deltaY = closestY - cy;

        return deltaX * deltaX + deltaY * deltaY <= radius * radius;
    }

	//====================================================
    public static bool Check(Transform t1, Transform t2, float radius, HitData hitData, Color color)
    {
        // The second radius comes from hitData.multiTargetRange.
        return Check(t1, t2, radius, hitData.multiTargetRange, hitData, color);
    }


    public static bool Check(Transform t1, Transform t2, float radius1, float radius2, HitData hitData, Color color)
    {
        HitData.CollisionType collisionType = hitData.GetCollisionType();

        switch (collisionType)
        {
            case (HitData.CollisionType.Box):

                {
                    // Box mapping: width from hitData, height from radius2, target circle radius
                    // from radius1.
                    return CheckBox(t1, t2, hitData.width, radius2, radius1,
                        (hitData.multiTargetType == MultiTargetType.Target || hitData.multiTargetType == MultiTargetType.SavedPosition),
                        hitData.collisionPivotX, hitData.collisionPivotZ, color);
                }
            case (HitData.CollisionType.Sector):
                {
                    Vector3 direction = Vector3.forward;
                    if (hitData.multiTargetType == MultiTargetType.Target || hitData.multiTargetType == MultiTargetType.SavedPosition)
                    {
                        direction = Vector3.back;
                    }

                    // The radii are passed swapped; only their sum matters for the range test.
                    return CheckSector(t1, t2, radius2, radius1,
                        hitData.angle,
                        direction,
                        hitData.collisionPivotX, hitData.collisionPivotZ, color);
                }
            case (HitData.CollisionType.Circle):
                {
                    return CheckCircle(t1, t2, radius2, radius1,
                        hitData.collisionPivotX, hitData.collisionPivotZ, color);
                }
        }

        // Collision types other than these three never hit.
        return false;
    }

}
