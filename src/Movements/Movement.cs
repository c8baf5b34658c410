/*
 * Base class for looping back-and-forth motions driven by a shared fixed-step tick. Each tick
 * advances a per-object timer, flips direction every `time` seconds and calls the overridable
 * MovementUpdate. Subclasses read reverse and NormalizedTime to interpolate.
 */
using UnityEngine;
using Pelnelin;

public class Movement : MonoBehaviour
{
	[Header("Movement")]
	public float time = .5f;

	[HideInInspector]
	public float periodicTime = 0;
	[HideInInspector]
	public bool reverse = false;
	float timer = 0;

	public float NormalizedTime
	{
		get
		{
			// periodicTime runs 0..1 on the way out and 1..2 on the way back, so subtracting 1
			// keeps the result in 0..1 for both halves.
			if (reverse)
			{
				return periodicTime - 1;
			}
			else
			{
				return periodicTime;
			}
		}
	}

	void OnTick(MovementsPeriodController.Tick tick)
	{
		// A reset tick puts every movement back at phase 0 together, so objects stay in step with
		// the controller's common period.
		if (tick.reset)
		{
			timer = 0;
			reverse = false;
		}
		else
		{
			timer += Time.fixedDeltaTime;
		}

		if (timer > time)
		{
			reverse = !reverse;
			timer -= time;
		}

		periodicTime = timer / time;
		if (reverse)
		{
			periodicTime++;
		}

		MovementUpdate();
 	}

	public virtual void MovementUpdate()
	{

	}

	void OnEnable()
	{
		UnitySingleton<MovementsPeriodController>.TouchInstance();
		MovementsPeriodController.TickEvent.Register(OnTick);
	}

	void OnDisable()
	{
		MovementsPeriodController.TickEvent.Unregister(OnTick);
	}

}
