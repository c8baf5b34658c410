/*
 * Singleton that sends one tick per physics step to every registered Movement, and sends nothing
 * while the game is paused. Once per common period it sends a reset tick instead. The period is
 * the least common multiple of the durations of all movements found, so each movement completes
 * whole out-and-back cycles before the shared restart.
 */
using UnityEngine;
using Pelnelin;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject, true)]
public class MovementsPeriodController : UnitySingleton<MovementsPeriodController>
{
	public class TickEvent : DalEvent<TickEvent, Tick> { }

	public struct Tick
	{
		public float timer;
		public bool reset;
	}

	public float timer = 0;
	public float commonPeriodDuration = 100;

	void FixedUpdate()
	{
		if (GameState.Paused) return;

		timer += Time.fixedDeltaTime;
		if (timer > commonPeriodDuration)
		{
			timer -= commonPeriodDuration;

			Tick tick = new Tick
			{
				timer = timer,
				reset = true
			};
			TickEvent.Fire(tick);
		}
		else
		{
			Tick tick = new Tick
			{
				timer = timer,
				reset = false
			};
			TickEvent.Fire(tick);
		}
	}

	void Start()
	{
		CalculateCommonPeriod();
	}

	void CalculateCommonPeriod()
	{
		// Only movements that are active when Start runs are counted.
		Movement[] movements = FindObjectsOfType<Movement>();
		if (movements.Length == 0)
		{
			return;
		}

		float multiplier = 100;
		// Durations are compared as whole hundredths of a second. For example, 0.5 and 0.75 become
		// 50 and 75, their LCM is 150, and the period is 150 / 100 * 2 = 3 seconds.
		int lcm = (int)(movements[0].time * multiplier);
		for (int i = 1; i < movements.Length; i++)
		{
			lcm = CalculateLCM(lcm, (int)(movements[i].time * multiplier));
		}

		commonPeriodDuration = lcm / multiplier * 2;
	}

	public static int CalculateLCM(int a, int b)
	{
		int max, min;
		if (a > b)
		{
			max = a;
			min = b;
		}
		else
		{
			max = b;
			min = a;
		}
		// Tries multiples of the larger value until one is divisible by the smaller. For 6 and 4,
		// 6 fails and 12 succeeds. If no multiple below min works, the product is returned, and a
		// min of 0 gives 0.
		for (int i = 1; i < min; i++)
		{
			if ((max * i) % min == 0)
			{
				return i * max;
			}
		}

		return max * min;
	}

}
