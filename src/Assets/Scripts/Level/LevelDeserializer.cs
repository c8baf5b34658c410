/*
 * Rebuilds a level in the scene from a LevelData record in a fixed order. It creates every shape
 * first and records its Transform under the shape's serialized id. Next it instantiates a Hint
 * prefab per hint, optionally parented to a shape found by id, and then links each hint's
 * condition to another hint by id. Last, it creates shape transform controllers that target shapes
 * by id. Shapes must exist before hints and controllers look them up, and conditions are wired
 * only after all hints exist because a condition may name a hint that appears later in the array.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LevelDeserializer
{
    /// <summary>
    /// Builds the level at the scene root. A repeated shape id makes Dictionary.Add throw, and a
    /// hint or controller that names a shape id absent from the map throws KeyNotFoundException at
    /// the lookup.
    /// </summary>
    public static void DeserializeLevel(LevelData levelData)
    {
        Dictionary<int, Transform> shapeTransformMap = new Dictionary<int, Transform>();
        for (int i = 0; i < levelData.shapes.Length; i++)
        {
            GameObject shape = CreateShape(levelData.shapes[i]);
            // Add rejects a repeated key, so shape ids in levelData.shapes must be unique.
            shapeTransformMap.Add(levelData.shapes[i].id, shape.transform);
        }

        Dictionary<int, Hint> hintMap = new Dictionary<int, Hint>();
        List<Hint> hints = new List<Hint>();
        for (int i = 0; i < levelData.hints.Length; i++)
        {
            GameObject hint = CreateHint(levelData.hints[i], shapeTransformMap);
            Hint hintCmp = hint.GetComponent<Hint>();
            // The indexer, unlike Add, overwrites, so a repeated hint id makes conditions naming
            // that id resolve to the last hint created with it.
            hintMap[levelData.hints[i].id] = hintCmp;
            hints.Add(hintCmp);
        }

        // The hints list is filled in levelData.hints order, so index i refers to the same hint in
        // both; this second pass is needed because a condition may point to a hint created later
        // in the first pass.
        for (int i = 0; i < levelData.hints.Length; i++)
        {
            if (levelData.hints[i].condition != LevelSerializer.NoCondition)
            {
                // For example, hint data {id 3, condition 1} receives the Hint component that was
                // created for the entry whose id is 1.
                hints[i].condition = hintMap[levelData.hints[i].condition];
            }
        }

        // The controllers array is null-checked, unlike shapes and hints, so level data may omit
        // it.
        if (levelData.shapeTransformControllers != null)
        {
            for (int i = 0; i < levelData.shapeTransformControllers.Length; i++)
            {
                CreateShapeTransformController(levelData.shapeTransformControllers[i], shapeTransformMap);
            }
        }
    }

    /// <summary>
    /// Same three passes as DeserializeLevel, but shapes and root-level hints are placed under
    /// parent. Hints already attached to a shape keep that shape as parent so they still follow it,
    /// and controllers are left at the scene root.
    /// </summary>
    public static void DeserializeLevelParented(LevelData levelData, Transform parent)
    {
        Dictionary<int, Transform> shapeTransformMap = new Dictionary<int, Transform>();
        for (int i = 0; i < levelData.shapes.Length; i++)
        {
            GameObject shape = CreateShape(levelData.shapes[i]);
            // Assigning Transform.parent keeps the world position, so the stored localPos acts as
            // a world position here and the local values are recomputed relative to parent.
            shape.transform.parent = parent;
            shapeTransformMap.Add(levelData.shapes[i].id, shape.transform);
        }

        Dictionary<int, Hint> hintMap = new Dictionary<int, Hint>();
        List<Hint> hints = new List<Hint>();
        for (int i = 0; i < levelData.hints.Length; i++)
        {
            GameObject hint = CreateHint(levelData.hints[i], shapeTransformMap);
            // A hint that CreateHint attached to a shape is left on that shape.
            if (hint.transform.parent == null)
            {
                hint.transform.parent = parent;
            }
            Hint hintCmp = hint.GetComponent<Hint>();
            hintMap[levelData.hints[i].id] = hintCmp;
            hints.Add(hintCmp);
        }

        for (int i = 0; i < levelData.hints.Length; i++)
        {
            if (levelData.hints[i].condition != LevelSerializer.NoCondition)
            {
                hints[i].condition = hintMap[levelData.hints[i].condition];
            }
        }

        if (levelData.shapeTransformControllers != null)
        {
            for (int i = 0; i < levelData.shapeTransformControllers.Length; i++)
            {
                CreateShapeTransformController(levelData.shapeTransformControllers[i], shapeTransformMap);
            }
        }
    }

    /// <summary>
    /// The object is created inactive so that the added components' Awake and OnEnable run only at
    /// SetActive(true), after every field below is filled.
    /// </summary>
    static GameObject CreateShape(ShapeData data)
    {
        GameObject shapeGO = new GameObject("Shape " + data.id);
        shapeGO.SetActive(false);
        ShapeBehaviour shapeBehaviour = shapeGO.AddComponent<ShapeBehaviour>();
        shapeBehaviour.shape = data.GetShape();
        shapeBehaviour.transform.localPosition = data.localPos.Vec2;
        // Rotation is stored as a single z Euler angle in degrees.
        shapeBehaviour.transform.localRotation = Quaternion.Euler(0f, 0f, data.rotation);
        // One stored scale value drives both x and y; z stays 1.
        shapeBehaviour.transform.localScale = new Vector3(data.scale, data.scale, 1f);
        shapeBehaviour.nonFlammable = data.nonFlammable;
        shapeBehaviour.generatorFlame = data.generatorFlame;
        shapeBehaviour.secondaryLine = data.secondaryLine;

        // At most one movement component is added; MovementType None adds nothing.
        if (data.movementData.movementType == MovementData.MovementType.PingPong)
        {
            PingPongMovement pingPongMovement = shapeGO.AddComponent<PingPongMovement>();
            pingPongMovement.time = data.movementData.time;
            pingPongMovement.distance = data.movementData.distance;
            pingPongMovement.angle = data.movementData.angle;
        }
        else if (data.movementData.movementType == MovementData.MovementType.Scale)
        {
            ScaleMovement scaleMovement = shapeGO.AddComponent<ScaleMovement>();
            scaleMovement.time = data.movementData.time;
            scaleMovement.endScale = data.movementData.endScale;
        }

        shapeGO.SetActive(true);

        return shapeGO;
    }

    /// <summary>
    /// Loads the "Hint" prefab from Resources on each call, clones it and copies the serialized
    /// fields onto its Hint component.
    /// </summary>
    static GameObject CreateHint(HintData data, Dictionary<int, Transform> shapeTransformMap)
    {
        GameObject hintPrefab = Resources.Load<GameObject>("Hint");
        GameObject hint = GameObject.Instantiate(hintPrefab);
        hint.name = "Hint " + data.id;
        Hint hintCmp = hint.GetComponent<Hint>();
        hintCmp.radius = data.radius;
        hintCmp.waitingDuration = data.waitingDuration;
        hintCmp.startTime = data.startTime;
        hintCmp.endTime = data.endTime;
        hintCmp.fixScale = data.fixScale;
        if (data.parentShapeId != LevelSerializer.NoParent)
        {
            // Parent is set before localPosition so the position is taken relative to the shape;
            // without a parent, the local position equals the world position.
            hint.transform.parent = shapeTransformMap[data.parentShapeId];
        }
        hint.transform.localPosition = data.localPosition.Vec2;
        return hint;
    }

    /// <summary>
    /// The controller is placed by world position and is not parented; its target shape and its
    /// required position, rotation and scale come from the data.
    /// </summary>
    static void CreateShapeTransformController(ShapeTransformControllerData data, Dictionary<int, Transform> shapeTransformMap)
    {
        GameObject shapeTransformControllerPrefab = Resources.Load<GameObject>("ShapeTransformController");
        GameObject shapeTransformController = GameObject.Instantiate(shapeTransformControllerPrefab);
        shapeTransformController.name = "ShapeTransformController";
        shapeTransformController.transform.position = data.position.Vec2;

        ShapeTransformController controller = shapeTransformController.GetComponent<ShapeTransformController>();
        controller.shapeTransform = shapeTransformMap[data.shapeId];
        // The type is stored as an int and cast back, so the stored number must match the enum's
        // underlying value written by LevelSerializer.
        controller.type = (ShapeTransformController.Type)data.type;

        // Both components must sit on the same GameObject as the controller.
        ShapeTransformControllerHint hint = controller.GetComponent<ShapeTransformControllerHint>();
        hint.requiredPos = data.requiredPos.Vec2;
        hint.requiredRotation = data.requiredRotation;
        hint.requiredScale = data.requiredScale;
    }
}
