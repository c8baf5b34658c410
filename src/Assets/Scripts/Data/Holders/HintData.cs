/*
 * Serializable hint record holding a position relative to a parent shape, timing values and a
 * radius defaulting to 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class HintData
{
	public Pos2 localPosition;
	public int id;
	public int parentShapeId;
	public int condition;
	public float waitingDuration;
	public float startTime;
	public float endTime;
	public float radius = 0.5f;
	public bool fixScale;
}
