/*
 * Gives smooth, time-driven noise from one FractalNoise that is built lazily and shared by every
 * call.
 */
using UnityEngine;

public class SmoothRandom
{
	private static FractalNoise s_Noise;

	public static Vector3 GetVector3(float speed)
	{
		float num = Time.time * 0.01f * speed;
		return new Vector3(Get().HybridMultifractal(num, 15.73f, 0.58f), Get().HybridMultifractal(num, 63.94f, 0.58f), Get().HybridMultifractal(num, 0.2f, 0.58f));
	}

	public static float Get(float speed)
	{
		float num = Time.time * 0.01f * speed;
		// Time is scaled by a further 0.01 here, so at equal speed this changes a hundred times
		// slower than GetVector3.
		return Get().HybridMultifractal(num * 0.01f, 15.7f, 0.65f);
	}

	private static FractalNoise Get()
	{
		if (s_Noise == null)
		{
			s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
		}
		return s_Noise;
	}
}
