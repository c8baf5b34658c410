/*
 * Graph vertex: it keeps its incident lines, its node in the path's point list, burning flags and
 * an emission countdown, and the Pos setter records the previous position in oldPos.
 */
using System.Collections.Generic;
using UnityEngine;

public class Point
{
    public List<Line> lines = new List<Line>();
    public Vector2 oldDir = Vector2.zero;

    public LinkedListNode<Point> node;
    public bool burning;
    public bool removedFromBurningPoints;
    public float timer = emitTime;
    public const float emitTime = 0.025f;
    
    private Vector2 pos = Vector2.zero;
    public Vector2 oldPos
    {
        get;
        private set;
    }
    public Vector2 Pos
    {
        get
        {
            return pos;
        }
        set
        {
            oldPos = pos;
            pos = value;
        }
    }
    public bool WasRemoved
    {
        get
        {
            return node.List == null;
        }
    }
    
    /// <summary>
    /// The countdown carries any overshoot: with timer 0.01 and delta 0.02 it reaches -0.01, resets
    /// to 0.015 and returns true. It fires at most once per call, even if delta spans several
    /// periods.
    /// </summary>
    public bool IsEmitionTime(float deltaTime)
    {
        timer -= deltaTime;
        if (timer < 0f)
        {
            timer = emitTime + timer;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies timing and previous motion only; Pos, lines and the burning flags are left unchanged.
    /// </summary>
    public void Inherit(Point p)
    {
        this.timer = p.timer;
        this.oldPos = p.oldPos;
        this.oldDir = p.oldDir;
    }

    /// <summary>
    /// Sum of unit vectors toward each neighbor: one neighbor gives length 1, two opposite
    /// neighbors give zero, and no lines give zero.
    /// </summary>
    public Vector2 GetNeighborVector()
    {
        var dir = Vector2.zero;
        var p = Pos;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i];
            var o = line.Other(this);
            var toOther = o.Pos - p;
            dir += toOther.normalized;
        }

        return dir;
    }
}
