/*
 * Undirected edge between two Points, tracked through its node in a Path's line list; it reports
 * removal once that node is detached, and derives its midpoint, length and angle from its
 * endpoints.
 */
using System.Collections.Generic;
using UnityEngine;

public class Line
{
    public Point p1, p2;

    public LinkedListNode<Line> node;

    /// <summary>
    /// Returns p1 for any argument that is not p1, including a point that is not on this line.
    /// </summary>
    public Point Other(Point p)
    {
        if (p == p1)
        {
            return p2;
        }
        return p1;
    }

    public bool WasRemoved
    {
        get
        {
            return node.List == null;
        }
    }

    public Vector2 Mid
    {
        get
        {
            return (p1.Pos + p2.Pos) / 2;
        }
    }

    public float Length
    {
        get
        {
            return (p1.Pos - p2.Pos).magnitude;
        }
    }

    public float Angle
    {
        get
        {
            // Signed angle from up to the vector running from p2 to p1.
            return Vector2.SignedAngle(Vector2.up, p1.Pos - p2.Pos);
        }
    }
}
