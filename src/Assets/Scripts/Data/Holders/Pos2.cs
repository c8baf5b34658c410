/*
 * Serializable two-float position, turned into a Unity Vector2 on demand.
 */
using System;
using UnityEngine;

[Serializable]
public class Pos2
{
	public float x;
	public float y;

	public Vector2 Vec2 => new Vector2(x, y);
}
