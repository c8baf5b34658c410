/*
 * Moves the object along a straight line between its starting position and a point `distance` away
 * at `angle` degrees. Direction and phase come from the base Movement.
 */
using UnityEngine;

public class PingPongMovement : Movement
{
	[Header("PingPongMovement")]
	public float distance = 0;
	public float angle = 0;

	Vector2 destination;
	Vector2 startPos;

	void Awake()
	{
		startPos = transform.position;
		destination = GetDestination();
	}

	public override void MovementUpdate()
	{
		if (reverse)
		{
			// Assigning a Vector2 to position sets z to 0.
			transform.position = Vector2.Lerp(destination, startPos, NormalizedTime);
		}
		else
		{
			transform.position = Vector2.Lerp(startPos, destination, NormalizedTime);
		}
	}

	Vector2 GetDestination()
	{
		// Rotates up about Z. For example, angle 90 turns (0,1) into (-1,0), so distance 2 puts
		// the destination two units to the left.
		Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		Vector2 dir = (rotation * Vector3.up).normalized;
		return (Vector2)transform.position + (dir.normalized * distance);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;

		// In play mode the stored path is drawn; in the editor it is recomputed from the current
		// position.
		if (Application.isPlaying)
		{
			Gizmos.DrawLine(startPos, destination);
		}
		else
		{
			Gizmos.DrawLine(transform.position, GetDestination());
		}
	}

}
