/*
 * Serializable level layout holding its shapes, hints and shape transform controllers, plus a fire
 * count. Both methods scan every shape for the same four features. One folds them into a text
 * code, and the other returns them as flags.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelData
{
	public int numberOfFires;
	public ShapeData[] shapes;
	public HintData[] hints;
	public ShapeTransformControllerData[] shapeTransformControllers;
	/// <summary>
	/// Skipped by serialization; it starts at the unassigned level number, -1, until something sets
	/// it.
	/// </summary>
	[NonSerialized] public int levelNo = CustomSceneManager.UnassignedLevelNo;

	/// <summary>
	/// Example: three fires, one nonFlammable shape and one Scale-moving shape give "fire_3_nf_ms".
	/// Suffixes always follow this fixed order, and an empty shapes array gives just "fire_3".
	/// </summary>
	public string GetLevelCode()
	{
		var levelCode = "fire_" + numberOfFires;

		var hasNonFlammable = false;
		var hasGeneratorFire = false;
		var hasPingPong = false;
		var hasScale = false;
		foreach (var shape in shapes)
		{
			hasNonFlammable = hasNonFlammable || shape.nonFlammable;
			hasGeneratorFire = hasGeneratorFire || shape.generatorFlame;
			hasPingPong = hasPingPong || shape.movementData.movementType == MovementData.MovementType.PingPong;
			hasScale = hasScale || shape.movementData.movementType == MovementData.MovementType.Scale;
		}

		if (hasNonFlammable)
			levelCode += "_nf";
		if (hasGeneratorFire)
			levelCode += "_gf";
		if (hasPingPong)
			levelCode += "_mp";
		if (hasScale)
			levelCode += "_ms";

		return levelCode;
	}

	public void GetLevelInfo(out bool nonFlammable, out bool generatorFlame, out bool movementPong, out bool movementScale)
	{
		nonFlammable = false;
		generatorFlame = false;
		movementPong = false;
		movementScale = false;

		foreach (var shape in shapes)
		{
			nonFlammable = nonFlammable || shape.nonFlammable;
			generatorFlame = generatorFlame || shape.generatorFlame;
			movementPong = movementPong || shape.movementData.movementType == MovementData.MovementType.PingPong;
			movementScale = movementScale || shape.movementData.movementType == MovementData.MovementType.Scale;
		}
	}
}
