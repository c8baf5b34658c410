/*
 * A spot on a line, stored in the owning shape's local space; pos converts it through the owner's
 * transform on each read, so SetOwner must be called before pos, StartFire or GetPointGlobalPos.
 */
using UnityEngine;

public class LinePoint
{
    public ShapeBehaviour owner;
    private Transform ownerTransform;
    public Vector2 localPos;
    public Line line;

    public LinePoint(Vector2 localPos, Line line)
    {
        this.localPos = localPos;
        this.line = line;
    }

    public Vector2 pos
    {
        get
        {
            return ownerTransform.localToWorldMatrix.MultiplyPoint(localPos);
        }
    }

    /// <summary>
    /// Caches the transform used by pos and GetPointGlobalPos.
    /// </summary>
    public void SetOwner(ShapeBehaviour owner)
    {
        this.owner = owner;
        ownerTransform = owner.transform;
    }

    /// <summary>
    /// Delegates to the owner, which decides how lighting at this spot affects the shape.
    /// </summary>
    public PointPair StartFire()
    {
        return owner.StartFire(this);
    }

    public Vector2 GetPointGlobalPos(Point p)
    {
        return ownerTransform.localToWorldMatrix.MultiplyPoint(p.Pos);
    }
}
