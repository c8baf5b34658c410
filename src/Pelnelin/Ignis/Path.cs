/*
 * Graph of points and lines kept in two linked lists. Each element stores its own node, so removal
 * is direct and WasRemoved can test whether that node has been detached. Points list their
 * incident lines, so AddLine, RemoveLine and RemovePoint update both endpoints. GetClosestLine
 * finds the nearest spot on any line, and SplitLine cuts a line at a position.
 */
using Pelnelin;
using System.Collections.Generic;
using UnityEngine;

namespace Ignis
{
    public class Path
    {
        public LinkedList<Point> points = new LinkedList<Point>();
        public LinkedList<Line> lines = new LinkedList<Line>();

        public Point AddPoint(Vector2 pos)
        {
            Point p = new Point();
            p.Pos = pos;
            p.node = points.AddLast(p);

            return p;
        }

        public void RemovePoint(Point p)
        {
            if (p.WasRemoved)
            {
                return;
            }

            points.Remove(p.node);

            // Each incident line leaves the path and the other endpoint's list; p.lines itself is
            // not changed, so the foreach stays valid.
            foreach (var l in p.lines)
            {
                lines.Remove(l.node);
                l.Other(p).lines.Remove(l);
            }
        }

        public void AddLine(Point p1, Point p2)
        {
            Line l = new Line();
            l.p1 = p1;
            l.p2 = p2;
            p1.lines.Add(l);
            p2.lines.Add(l);

            // The stored node is what lets RemoveLine and WasRemoved work.
            l.node = lines.AddLast(l);
        }

        public void RemoveLine(Line line)
        {
            // Makes repeated removal a no-op.
            if (line.WasRemoved)
            {
                return;
            }

            lines.Remove(line.node);
            line.p1.lines.Remove(line);
            line.p2.lines.Remove(line);
        }

        public bool HasLine(Point p1, Point p2)
        {
            foreach (var l in p1.lines)
            {
                if (l.Other(p1) == p2)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan by squared distance; the strict comparison lets the first line win ties. The
        /// result is null when there are no lines, and it holds the path-space position with no
        /// owner set.
        /// </summary>
        public LinePoint GetClosestLine(Vector2 pos)
        {
            var minSqrDist = float.MaxValue;
            var minPos = Vector2.zero;
            Line minLine = null;
            foreach (var line in lines)
            {
                var p = DalMath.GetClosestPointOnLineSegment(pos, line.p1.Pos, line.p2.Pos);
                var dist = (pos - p).sqrMagnitude;
                if (dist < minSqrDist)
                {
                    minPos = p;
                    minSqrDist = dist;
                    minLine = line;
                }
            }

            if (minLine == null) { return null; }

            return new LinePoint(minPos, minLine);
        }

        /// <summary>
        /// Adds two new points at pos, each joined only to one of the old endpoints with no line
        /// between them, so the path is cut in two there.
        /// </summary>
        public void SplitLine(Line line, Vector2 pos, out Point p1, out Point p2)
        {
            RemoveLine(line);
            p1 = AddPoint(pos);
            p2 = AddPoint(pos);
            AddLine(line.p1, p1);
            AddLine(line.p2, p2);
        }

        public float GetLength()
        {
            var length = 0f;
            foreach (var line in lines)
            {
                length += line.Length;
            }
            return length;
        }
    }
}
