/*
 * Groups ShapeBehaviour components by Id through a static registry that holds at most one
 * ShapeGroup per Id. It answers aggregate queries over the shapes in a group. Shapes add and
 * remove themselves from shapeList as they are enabled and disabled. Each query walks that list,
 * so results reflect only currently enabled shapes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShapeGroup
{
    public enum Id
    {
        Default,
        Group1,
        Group2,
        Group3,
        Decor
    }


    private FireManager fireManager;
    public readonly Id id;
    /// <summary>
    /// Keyed by the enum's integer value; being static, the registry is shared by every caller.
    /// </summary>
    private static readonly Dictionary<int, ShapeGroup> groupMap = new Dictionary<int, ShapeGroup>();

    public ShapeGroup(Id id)
    {
        this.id = id;
    }

    public static ShapeGroup GetShapeGroup(Id groupId, bool create = false)
    {
        ShapeGroup shapeGroup = null;
        // An existing group is returned whatever create says. Without create, an unknown id logs
        // an error and returns null.
        if (groupMap.TryGetValue((int) groupId, out shapeGroup))
        {
            return shapeGroup;
        }

        if (create)
        {
            shapeGroup = new ShapeGroup(groupId);
            groupMap[(int) groupId] = shapeGroup;
            return shapeGroup;
        }

        Debug.LogError("There is no such group with given id: " + groupId);
        return null;
    }

    public List<ShapeBehaviour> shapeList = new List<ShapeBehaviour>();

    public FireManager FireManager
    {
        get { return fireManager; }
        set { fireManager = value; }
    }

    /// <summary>
    /// This is a sum over enabled shapes, so an empty group gives 0.
    /// </summary>
    public int GetNumberOfBurningPoints()
    {
        int count = 0;
        foreach (var shape in shapeList)
        {
            count += shape.NumberOfBurningPoints;
        }

        return count;
    }

    /// <summary>
    /// This stops at the first shape with a burning point and gives false for an empty group.
    /// </summary>
    public bool AnyBurningPoints()
    {
        foreach (var shape in shapeList)
        {
            if (shape.NumberOfBurningPoints > 0)
                return true;
        }

        return false;
    }

    public int GetNumberOfPoints()
    {
        int count = 0;
        foreach (var shape in shapeList)
        {
            count += shape.NumberOfPoints;
        }

        return count;
    }

    public bool AnyPoints()
    {
        foreach (var shape in shapeList)
        {
            if (shape.NumberOfPoints > 0)
                return true;
        }

        return false;
    }

    public int GetNumberOfShapes()
    {
        return shapeList.Count;
    }

    public int GetNumberOfNonFlammableShapes()
    {
        int value = 0;
        foreach (var shape in shapeList)
        {
            if (shape.nonFlammable)
                value++;
        }

        return value;
    }

    public LinePoint GetClosestLine(Vector2 pos, bool isUserInput = false)
    {
        LinePoint result = null;
        float distance = float.MaxValue;
        foreach (var shapeBehaviour in shapeList)
        {
            // User input skips non-flammable shapes, while other callers search every shape.
            // Squared distances pick the same nearest point without a square root.
            if (shapeBehaviour.nonFlammable && isUserInput)
                continue;

            var linePoint = shapeBehaviour.GetClosestLine(pos);
            if (linePoint != null)
            {
                float dist = (linePoint.pos - pos).sqrMagnitude;
                if (dist < distance)
                {
                    result = linePoint;
                    distance = dist;
                }
            }
        }

        return result;
    }
}
