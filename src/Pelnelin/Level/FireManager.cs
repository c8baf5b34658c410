/*
 * Turns taps or clicks into fires: each press is mapped to world space, and the nearest line of
 * the shape group is lit if it lies within TouchRange. Each fire spends one of numberOfFires and
 * raises the count and started events. Awake registers this manager on its shape group, where
 * Level reads the remaining fire count.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.EventSystems;

public class FireManager : MonoBehaviour
{
    private const float TouchRange = 0.25f;

    public ShapeGroup.Id groupId;
    private ShapeGroup shapeGroup;

    public int numberOfFires = 3;

    public class EventFireNumberChange : DalEvent<EventFireNumberChange, int> { }

    public class EventFireStarted : DalEvent<EventFireStarted, Vector2> { }

    private void Awake()
    {
        shapeGroup = ShapeGroup.GetShapeGroup(groupId, true);
        shapeGroup.FireManager = this;
    }

    private void Start()
    {
        // Broadcasts the starting count once so listeners show it.
        EventFireNumberChange.Fire(numberOfFires);
    }

    private void Update()
    {
        // Input is ignored during scene transitions.
        if (CustomSceneManager.TransitionFlag)
        {
            return;
        }

        if (Application.isMobilePlatform)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                // Only touches in the Began phase count, so each finger press tries once.
                if (touch.phase == TouchPhase.Began && !IsOnUI(touch.fingerId))
                {
                    HandleTouch(touch.position);
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0) && !IsOnUI())
            {
                HandleTouch(Input.mousePosition);
            }
        }
    }

    public bool HandleTouch(Vector2 screenPos)
    {
        // With no fires left it broadcasts -1 as a signal instead of a count and lights nothing.
        if (numberOfFires <= 0)
        {
            EventFireNumberChange.Fire(-1);
            return false;
        }

        // Touches do nothing while any shape transform controller is active.
        if (ShapeTransformController.activeControllerNumber > 0)
        {
            return false;
        }

        Vector2 pos = Camera.main.ScreenToWorldPoint(screenPos);
        LinePoint point = shapeGroup.GetClosestLine(pos, true);

        if (point != null)
        {
            // Compared in world units: a press 0.3 from the nearest line is ignored.
            if ((point.pos - pos).magnitude < TouchRange)
            {
                point.StartFire();
                numberOfFires -= 1;
                EventFireNumberChange.Fire(numberOfFires);
                EventFireStarted.Fire(point.pos);
                SoundEffectController.TouchSound(point.pos);
                return true;
            }
        }

        return false;
    }

    private bool IsOnUI(int fingerId = -1)
    {
        if (EventSystem.current != null)
        {
            // The default -1 marks the mouse path, which uses the overload without a pointer id.
            return fingerId == -1 ? EventSystem.current.IsPointerOverGameObject() : EventSystem.current.IsPointerOverGameObject(fingerId);
        }
        return false;
    }
}
