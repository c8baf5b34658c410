/*
 * Builds Shape graphs for common outlines within about a unit radius of the origin, and wraps a
 * Shape in a new GameObject with a ShapeBehaviour. Each generator first adds all nodes, keeping
 * the returned Node references in order. It then joins them with AddEdge, which works through
 * those nodes' ids.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ShapeGeneration
{
    public static GameObject CreateShapeObject(Vector2 pos, Shape s)
    {
        var o = new GameObject("Shape");
        // The object stays inactive while the component is added, so its Awake runs at
        // SetActive(true), after shape is assigned. Otherwise the path would be built from an
        // empty Shape.
        o.SetActive(false);

        ShapeBehaviour shape = o.AddComponent<ShapeBehaviour>();
        shape.shape = s;
        shape.transform.position = pos;

        o.SetActive(true);
        return o;
    }

    public static Shape CreateCircle(int numberOfPoints)
    {
        // Each step turns the direction 360/n degrees about z. With 4 points the nodes sit at up,
        // left, down and right on the unit circle.
        var rotation = Quaternion.Euler(0.0f, 0.0f, 360.0f / numberOfPoints);
        var startPos = Vector2.zero;
        var dir = Vector2.up;

        Shape shape = new Shape();
        List<Node> nodes = new List<Node>();
        for (int i = 0; i < numberOfPoints; i++)
        {
            var newPos = startPos + dir;
            dir = rotation * dir;
            nodes.Add(shape.AddNode(newPos));
        }

        for (int i = 0; i < numberOfPoints; i++)
        {
            var first = nodes[i];
            // The modulo joins the last node back to the first, closing the loop.
            var second = nodes[(i + 1) % numberOfPoints];
            shape.AddEdge(first, second);
        }

        return shape;
    }

    public static Shape CreateRectangular(float width, float height)
    {
        Shape shape = new Shape();
        // Corners run clockwise from the top-left, centred on the origin.
        var n1 = shape.AddNode(new Vector2(-width / 2, height / 2));
        var n2 = shape.AddNode(new Vector2(width / 2, height / 2));
        var n3 = shape.AddNode(new Vector2(width / 2, -height / 2));
        var n4 = shape.AddNode(new Vector2(-width / 2, -height / 2));

        shape.AddEdge(n1, n2);
        shape.AddEdge(n2, n3);
        shape.AddEdge(n3, n4);
        shape.AddEdge(n4, n1);

        return shape;
    }

    public static Shape CreateShell(int numberOfPoints)
    {
        var rotation = Quaternion.Euler(0.0f, 0.0f, 360.0f / numberOfPoints);
        var startPos = Vector2.zero;
        // The radius shrinks by 1/n per node, so with 4 points the radii are 0.75, 0.5, 0.25 and
        // 0, with the last node on the origin.
        float t = 1.0f / numberOfPoints;
        float d = 1.0f;
        var dir = Quaternion.Euler(0, 0, 0);
        Shape shape = new Shape();
        List<Node> nodes = new List<Node>();
        for (int i = 0; i < numberOfPoints; i++)
        {
            d -= t;
            var newPos = startPos + d * (Vector2)(dir * Vector2.up).normalized;
            dir = rotation * dir;
            nodes.Add(shape.AddNode(newPos));
        }

        for (int i = 0; i < numberOfPoints; i++)
        {
            var first = nodes[i];
            var second = nodes[(i + 1) % numberOfPoints];
            // As in CreateCircle, the last edge joins the innermost node back to the outermost.
            shape.AddEdge(first, second);
        }

        return shape;
    }

    public static Shape CreateSpiral(int numberOfRotation, int numberOfPoints)
    {
        var rotDelta = 2 * Mathf.PI / numberOfPoints;
        var rot = 0.0f;

        // The inner strand shrinks from radius 1 by lengthDelta per node over all rotations. The
        // outer strand starts numberOfPoints/6 steps further out. With 2 rotations of 6 points,
        // lengthDelta is 1/12, and the strands start at radii 1 and 1 + 1/12.
        float lengthDelta = 1.0f / (numberOfPoints * numberOfRotation);
        float length = 1.0f;
        float length2 = length + lengthDelta * numberOfPoints / 6;

        Shape shape = new Shape();
        List<Node> nodesIn = new List<Node>();
        List<Node> nodesOut = new List<Node>();
        for (int j = 0; j < numberOfRotation; j++)
        {
            for (int i = 0; i < numberOfPoints; i++)
            {
                var dir = new Vector2(Mathf.Cos(rot), Mathf.Sin(rot)).normalized;
                nodesIn.Add(shape.AddNode(dir * length));
                var dir2 = new Vector2(Mathf.Cos(rot), Mathf.Sin(rot)).normalized;
                nodesOut.Add(shape.AddNode(dir2 * length2));

                length -= lengthDelta;
                length2 -= lengthDelta;
                rot += rotDelta;
            }
        }

        // One edge at each end joins the two strands, and consecutive nodes within each strand are
        // linked, forming a single closed outline.
        shape.AddEdge(nodesIn[0], nodesOut[0]);
        shape.AddEdge(nodesIn[nodesIn.Count - 1], nodesOut[nodesOut.Count - 1]);
        for (int i = 0; i < nodesIn.Count - 1; i++)
        {
            shape.AddEdge(nodesIn[i], nodesIn[i + 1]);
            shape.AddEdge(nodesOut[i], nodesOut[i + 1]);
        }

        return shape;
    }

    public static Shape CreateStar(float innerRadiusMultiplier, int numberOfPoints)
    {
        // Tips are 360/n degrees apart, starting on +x. Each inner node sits halfway to the next
        // tip at innerRadiusMultiplier times the unit radius.
        float rotDelta = 360.0f / numberOfPoints;
        float rot = 0.0f;

        float outerRadius = 1.0f;
        float innerRadius = innerRadiusMultiplier * outerRadius;

        Shape shape = new Shape();
        List<Node> outerNodes = new List<Node>();
        List<Node> innerNodes = new List<Node>();
        for (int i = 0; i < numberOfPoints; i++)
        {
            var outerPos = (Vector2)(Quaternion.Euler(0, 0, rot) * Vector2.right);
            outerPos = outerPos.normalized * outerRadius;
            outerNodes.Add(shape.AddNode(outerPos));

            var innerPos = (Vector2)(Quaternion.Euler(0, 0, rot + rotDelta / 2) * Vector2.right);
            innerPos = innerPos.normalized * innerRadius;
            innerNodes.Add(shape.AddNode(innerPos));

            rot += rotDelta;
        }


        for (int i = 0; i < outerNodes.Count; i++)
        {
            // Each tip links to the inner nodes before and after it. For tip 0 the previous inner
            // node wraps around to the last one, closing the star.
            var ni = i - 1;
            if (ni < 0)
            {
                ni = innerNodes.Count - 1;
            }

            shape.AddEdge(outerNodes[i], innerNodes[ni]);
            shape.AddEdge(outerNodes[i], innerNodes[i]);
        }

        return shape;
    }
}
