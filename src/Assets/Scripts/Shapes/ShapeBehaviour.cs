/*
 * Turns a Shape into a runtime path and moves fire along it on each physics step. Awake resolves
 * the shape group and fire type and copies the shape's nodes and edges into path; OnEnable and
 * OnDisable then keep this component in the group's shapeList. StartFire splits a line into two
 * burning points, and FixedUpdate advances each burning point toward the far end of its line. A
 * point that reaches the end spawns burning points on the lines beyond it or an explosion. Update
 * draws the remaining lines and emits particles, and once no path points remain EventClear fires
 * and the component destroys itself.
 */
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;

public class ShapeBehaviour : MonoBehaviour
{
    public class EventClear : DalEvent<EventClear, ShapeBehaviour>
    {
    }

    public const float FireSpeed = 3.5f;


    [HideInInspector] public Ignis.Path path;

    public bool nonFlammable;

    public bool generatorFlame;
    public bool secondaryLine;

    public ShapeGroup.Id groupId;

    public Shape shape = new Shape();
    /// <summary>
    /// Entries flagged removedFromBurningPoints are unlinked later by HandleBurningPoints, not by
    /// Burn.
    /// </summary>
    public LinkedList<Point> burningPoints = new LinkedList<Point>();

    private FireType fireType;
    private ShapeGroup shapeGroup;

    public int NumberOfBurningPoints => burningPoints.Count;
    public int NumberOfPoints => path.points.Count;

    private void Awake()
    {
        // create is true so the first shape of a group creates it. Unity runs Awake before
        // OnEnable, which needs shapeGroup to add this component.
        shapeGroup = ShapeGroup.GetShapeGroup(groupId, true);
        fireType = FireType.Normal;
        if (generatorFlame)
            fireType = FireType.Generator;

        SetupPath();
    }

    private void SetupPath()
    {
        path = new Ignis.Path();

        // Node ids equal list indices, so points[edge.node1] gives the path point built from that
        // node.
        List<Point> points = new List<Point>();
        foreach (var node in shape.nodes)
        {
            var point = path.AddPoint(node.position);
            points.Add(point);
        }

        foreach (var edge in shape.edges)
        {
            var p1 = points[edge.node1];
            var p2 = points[edge.node2];
            path.AddLine(p1, p2);
        }
    }

    private void Update()
    {
        DrawLines();
    }

    private void FixedUpdate()
    {
        if (GameState.Paused)
            return;

        HandleBurningPoints();

        // This is checked after burning, so a shape whose last line burned away this step is
        // cleared at once. Destroy(this) removes only this component, not its GameObject.
        if (NumberOfPoints == 0)
        {
            EventClear.Fire(this);
            Destroy(this);
        }
    }

    private void HandleBurningPoints()
    {
        var node = burningPoints.First;
        // count is fixed first, so points that Burn appends during this pass wait until the next
        // step. Removal happens here because Burn can flag points other than the one being
        // processed.
        int count = burningPoints.Count;

        for (int i = 0; i < count; i++)
        {
            var point = node.Value;
            if (point.removedFromBurningPoints)
            {
                var temp = node;
                node = node.Next;
                burningPoints.Remove(temp);
                continue;
            }

            // Dividing by the x scale keeps the world-space speed at FireSpeed. At scale 2 the
            // local speed is 1.75 units per second.
            float speed = FireSpeed / transform.localScale.x;
            float burnMovement = speed * Time.fixedDeltaTime;
            Burn(node.Value, burnMovement);
            node = node.Next;
        }
    }

    private void Burn(Point burningPoint, float movement)
    {
        // The burning point advances along its first line toward that line's other end.
        Point other = burningPoint.lines[0].Other(burningPoint);
        Vector2 dir = other.Pos - burningPoint.Pos;
        float length = dir.magnitude;

        // If this step's movement passes the end of the line, both ends leave the path and are
        // flagged for removal from burningPoints.
        if (movement > length)
        {
            path.RemovePoint(burningPoint);
            path.RemovePoint(other);

            burningPoint.removedFromBurningPoints = true;
            other.removedFromBurningPoints = true;

            // If the far point is itself burning or has no lines left, the fire stops here and an
            // explosion spawns at the point's world position.
            if (other.burning || other.lines.Count == 0)
            {
                GameObject burningPointEmitter = Instantiate(Resources.Load("Explotion") as GameObject);
                burningPointEmitter.transform.position =
                    transform.localToWorldMatrix.MultiplyPoint(burningPoint.Pos);
                burningPointEmitter.GetComponent<Explotion>().Setup(fireType, shapeGroup);
            }
            else
            {
                // Leftover movement carries on down every line leaving the far point. For example,
                // movement 0.3 on a line of length 0.2 leaves 0.1 for each branch. The recursion
                // lets fire cross several short lines in one step.
                float othersMovement = movement - length;
                foreach (var line in other.lines)
                {
                    var newPoint = path.AddPoint(other.Pos);
                    newPoint.Inherit(burningPoint);
                    path.AddLine(newPoint, line.Other(other));
                    newPoint.burning = true;
                    this.burningPoints.AddLast(newPoint);

                    Burn(newPoint, othersMovement);
                }
            }
        }
        else
        {
            // Otherwise the point moves toward the far end, which shortens the line.
            burningPoint.Pos += movement * dir.normalized;
        }
    }


    public PointPair StartFire(LinePoint point)
    {
        // If the target line has already been removed, the group's closest line is used instead,
        // but only within 0.1 units. Otherwise no fire starts and null is returned.
        if (point.line.WasRemoved)
        {
            LinePoint linePoint = shapeGroup.GetClosestLine(point.pos);
            if (linePoint != null)
            {
                float dist = (linePoint.pos - point.pos).magnitude;
                if (dist < 0.1f)
                    return linePoint.StartFire();
            }

            return null;
        }

        Point left;
        Point right;
        // Both points from the split are set burning so the fire spreads in both directions from
        // localPos.
        path.SplitLine(point.line, point.localPos, out left, out right);

        left.burning = true;
        this.burningPoints.AddLast(left);
        right.burning = true;
        this.burningPoints.AddLast(right);
        return new PointPair(left, right);
    }

    private void DrawLines()
    {
        var localToWorld = transform.localToWorldMatrix;
        LineDrawer lineDrawer = UnitySingleton<LineDrawer>.Instance;

        int lineIndex = lineDrawer.GetLineTypeIdx(this);

        foreach (var line in path.lines)
        {
            Vector2 p1 = localToWorld.MultiplyPoint(line.p1.Pos);
            Vector2 p2 = localToWorld.MultiplyPoint(line.p2.Pos);
            Vector2 neighborLeft = localToWorld.MultiplyVector(line.p1.GetNeighborVector()).normalized;
            Vector2 neighborRight = localToWorld.MultiplyVector(line.p2.GetNeighborVector()).normalized;

            UnitySingleton<LineDrawer>.Instance.AddLineDrawRequest(lineIndex, p1, p2, neighborLeft, neighborRight);
        }

        foreach (var burningPoint in burningPoints)
        {
            bool emit = burningPoint.IsEmitionTime(Time.deltaTime);
            if (emit)
            {
                Vector2 pos = transform.TransformPoint(burningPoint.Pos);
                Vector2 oldPos = transform.TransformPoint(burningPoint.oldPos);
                Vector2 dir = (pos - oldPos).normalized;
                // Blending 55% toward the newest direction smooths the particle direction between
                // emissions.
                burningPoint.oldDir = Vector2.Lerp(burningPoint.oldDir, dir, 0.55f).normalized;

                UnitySingleton<ParticleController>.Instance.EmitBurningParticles(pos, burningPoint.oldDir, fireType);
            }
        }
    }


    public LinePoint GetClosestLine(Vector2 pos)
    {
        // The world position is converted to local space because path stores local coordinates.
        // The match is then given this component as its owner.
        pos = transform.worldToLocalMatrix.MultiplyPoint(pos);
        LinePoint point = path.GetClosestLine(pos);
        if (point == null)
            return null;

        point.SetOwner(this);
        return point;
    }

    private void OnEnable()
    {
        shapeGroup.shapeList.Add(this);
    }

    private void OnDisable()
    {
        shapeGroup.shapeList.Remove(this);
    }

    private void OnDrawGizmos()
    {
        // Preview only in edit mode: edges are drawn green and nodes as small white spheres. The
        // scale warning matters because burn speed divides by the x scale alone.
        if (Application.isPlaying)
            return;

        if (Mathf.Abs(transform.localScale.x - transform.localScale.y) > Mathf.Epsilon)
            Debug.LogWarning("Use uniform scales only");


        Gizmos.color = Color.green;
        foreach (var edge in shape.edges)
        {
            Vector3 p1 = transform.TransformPoint(shape.nodes[edge.node1].position);
            Vector3 p2 = transform.TransformPoint(shape.nodes[edge.node2].position);
            Gizmos.DrawLine(p1, p2);
        }

        Gizmos.color = Color.white;
        foreach (var node in shape.nodes)
        {
            Vector3 p = transform.TransformPoint(node.position);
            Gizmos.DrawWireSphere(p, 0.05f);
        }
    }

    public float GetLength()
    {
        return path.GetLength();
    }
}
