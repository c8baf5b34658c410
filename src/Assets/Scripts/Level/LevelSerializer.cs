/*
 * Captures the current scene as a LevelData record in the layout LevelDeserializer reads. It finds
 * every ShapeBehaviour, Hint and ShapeTransformController in the scene and gives each saved shape
 * or hint an id equal to its index in the FindObjectsOfType result. Object references (a hint's
 * parent shape, a hint's condition hint, a controller's target shape) become those ids through
 * maps keyed by Unity instance ID. Shapes are recorded first so the shape map is complete before
 * hints and controllers use it, and hint conditions are filled in a second pass once every hint id
 * is known.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LevelSerializer
{
    /// <summary>
    /// Sentinel ids meaning no parent shape or no condition; the deserializer compares against the
    /// same constants.
    /// </summary>
    public const int NoParent = -1;
    public const int NoCondition = -1;

    public static LevelData SerializeLevel()
    {
        List<ShapeData> shapes = new List<ShapeData>();

        List<HintData> hints = new List<HintData>();
        List<ShapeTransformControllerData> shapeTransformControllers = new List<ShapeTransformControllerData>();

        // Maps a ShapeBehaviour's instance ID to its serialized id.
        Dictionary<int, int> shapeIdMap = new Dictionary<int, int>();

        ShapeBehaviour[] shapeBehaviours = Object.FindObjectsOfType<ShapeBehaviour>();
        for (int i = 0; i < shapeBehaviours.Length; i++)
        {
            if (IsShapeValid(shapeBehaviours[i]))
            {
                // The id is the array index, so skipped shapes leave gaps: if index 1 fails
                // IsShapeValid, the saved ids are 0, 2, 3 and so on. Only the z rotation and the x
                // scale are recorded.
                ShapeData shape = new ShapeData
                {
                    id = i,
                    localPos = new Pos2
                    {
                        x = shapeBehaviours[i].transform.localPosition.x,
                        y = shapeBehaviours[i].transform.localPosition.y
                    },
                    rotation = shapeBehaviours[i].transform.localRotation.eulerAngles.z,
                    scale = shapeBehaviours[i].transform.localScale.x,
                    nonFlammable = shapeBehaviours[i].nonFlammable,
                    generatorFlame = shapeBehaviours[i].generatorFlame,
                    secondaryLine = shapeBehaviours[i].secondaryLine,
                    movementData = GetMovementData(shapeBehaviours[i])
                };
                shape.SetShape(shapeBehaviours[i].shape);
                shapes.Add(shape);
                // Keying by instance ID lets later lookups start from component references held by
                // hints and controllers.
                shapeIdMap.Add(shapeBehaviours[i].GetInstanceID(), i);
            }
        }

        Hint[] hintArray = Object.FindObjectsOfType<Hint>();
        Dictionary<int, int> hintIdMap = new Dictionary<int, int>();
        for (int i = 0; i < hintArray.Length; i++)
        {
            // Only hints whose own active flag is set are saved; activeSelf ignores whether a
            // parent is inactive.
            if (hintArray[i].gameObject.activeSelf)
            {
                HintData hint = new HintData
                {
                    id = i,
                    parentShapeId = GetHintParentId(hintArray[i], shapeIdMap),
                    localPosition = new Pos2
                    {
                        x = hintArray[i].transform.localPosition.x,
                        y = hintArray[i].transform.localPosition.y
                    },
                    radius = hintArray[i].radius,
                    waitingDuration = hintArray[i].waitingDuration,
                    startTime = hintArray[i].startTime,
                    endTime = hintArray[i].endTime,
                    fixScale = hintArray[i].fixScale
                };
                hints.Add(hint);
                hintIdMap.Add(hintArray[i].GetInstanceID(), i);
            }
        }

        // hints holds only active hints in hintArray order, so advancing hintsIndex only on active
        // entries keeps it aligned with the first loop.
        int hintsIndex = 0;
        for (int i = 0; i < hintArray.Length; i++)
        {
            if (hintArray[i].gameObject.activeSelf)
            {
                // A condition that points to an unsaved (inactive) hint is missing from hintIdMap,
                // and the lookup throws.
                hints[hintsIndex].condition = GetHintConditionId(hintArray[i], hintIdMap);
                hintsIndex++;
            }
        }

        // Every controller is saved with no active check; its target shape must have been saved or
        // the id lookup throws.
        ShapeTransformController[] controllers = Object.FindObjectsOfType<ShapeTransformController>();
        for (int i = 0; i < controllers.Length; i++)
        {
            ShapeTransformControllerHint shapeControllerHint = controllers[i].GetComponent<ShapeTransformControllerHint>();
            ShapeTransformControllerData controllerData = new ShapeTransformControllerData
            {
                position = new Pos2
                {
                    x = controllers[i].transform.position.x,
                    y = controllers[i].transform.position.y
                },
                shapeId = GetShapeTransformControllerShapeId(controllers[i], shapeIdMap),
                type = (int)controllers[i].type,
                requiredPos = new Pos2
                {
                    x = shapeControllerHint.requiredPos.x,
                    y = shapeControllerHint.requiredPos.y
                },
                requiredScale = shapeControllerHint.requiredScale,
                requiredRotation = shapeControllerHint.requiredRotation
            };
            shapeTransformControllers.Add(controllerData);
        }

        LevelData data = new LevelData
        {
            shapes = shapes.ToArray(),
            hints = hints.ToArray(),
            shapeTransformControllers = shapeTransformControllers.ToArray()
        };
        // Reads the fire count from a LevelLoader that must exist in the scene.
        data.numberOfFires = Object.FindObjectOfType<LevelLoader>().numberOfFires;

        return data;
    }

    /// <summary>
    /// An enabled PingPongMovement takes precedence over an enabled ScaleMovement, and disabled
    /// components are ignored.
    /// </summary>
    static MovementData GetMovementData(ShapeBehaviour shapeBehaviour)
    {
        MovementData data = new MovementData();

        PingPongMovement pingPongMovement = shapeBehaviour.GetComponent<PingPongMovement>();
        ScaleMovement scaleMovement = shapeBehaviour.GetComponent<ScaleMovement>();

        if (pingPongMovement != null && pingPongMovement.enabled)
        {
            data.movementType = MovementData.MovementType.PingPong;
            data.time = pingPongMovement.time;
            data.distance = pingPongMovement.distance;
            data.angle = pingPongMovement.angle;
        }
        else if (scaleMovement != null && scaleMovement.enabled)
        {
            data.movementType = MovementData.MovementType.Scale;
            data.time = scaleMovement.time;
            data.endScale = scaleMovement.endScale;
        }
        else
        {
            data.movementType = MovementData.MovementType.None;
        }

        return data;
    }

    /// <summary>
    /// Returns NoParent for a root-level hint or for a hint whose parent has no ShapeBehaviour;
    /// otherwise it returns the parent shape's serialized id.
    /// </summary>
    static int GetHintParentId(Hint hint, Dictionary<int, int> shapeIds)
    {
        if (hint.gameObject.transform.parent == null)
        {
            return NoParent;
        }

        ShapeBehaviour parentShape = hint.gameObject.transform.parent.GetComponent<ShapeBehaviour>();
        if (parentShape == null)
        {
            return NoParent;
        }

        return shapeIds[parentShape.GetInstanceID()];
    }

    static int GetShapeTransformControllerShapeId(ShapeTransformController shapeTransformController, Dictionary<int, int> shapeIds)
    {
        // Reads the ShapeBehaviour on the controller's target Transform and maps its instance ID
        // to the serialized id.
        ShapeBehaviour shapeTransformShape = shapeTransformController.shapeTransform.GetComponent<ShapeBehaviour>();
        return shapeIds[shapeTransformShape.GetInstanceID()];
    }

    static int GetHintConditionId(Hint hint, Dictionary<int, int> hintIds)
    {
        if (hint.condition == null)
        {
            return NoCondition;
        }

        return hintIds[hint.condition.GetInstanceID()];
    }

    /// <summary>
    /// A shape is saved only if it exists, is active in itself, and has at least one node.
    /// </summary>
    static bool IsShapeValid(ShapeBehaviour shapeBehaviour)
    {
        return shapeBehaviour != null &&
            shapeBehaviour.gameObject.activeSelf &&
            shapeBehaviour.shape != null &&
            shapeBehaviour.shape.nodes.Count != 0;
    }
}
