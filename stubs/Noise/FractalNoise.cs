// The stand-in for the outside procedural-noise script FractalNoise (of Unity's procedural examples):
// fractal sums of a smooth 2D noise. SmoothRandom uses only HybridMultifractal.
using UnityEngine;

public class FractalNoise
{
    // Octave i is scaled by lacunarity^(-i*H).
    private float[] exponents;
    private float lacunarity;
    private float octaves;

    public FractalNoise(float H, float lacunarity, float octaves)
    {
        this.lacunarity = lacunarity;
        this.octaves = octaves;
        exponents = new float[(int)octaves + 1];
        for (int i = 0; i < exponents.Length; i++)
        {
            exponents[i] = (float)System.Math.Pow(lacunarity, -i * H);
        }
    }

    // The hybrid multifractal: each octave is weighted by the octaves before it, so smooth places
    // stay smooth and rough places get rougher; offset lifts the noise above zero. A fraction of
    // an octave adds that part of the last one.
    public float HybridMultifractal(float x, float y, float offset)
    {
        float result = (Noise(x, y) + offset) * exponents[0];
        float weight = result;
        x *= lacunarity;
        y *= lacunarity;
        int i = 1;
        for (; i < (int)octaves; i++)
        {
            if (weight > 1f)
            {
                weight = 1f;
            }
            float signal = (Noise(x, y) + offset) * exponents[i];
            result += weight * signal;
            weight *= signal;
            x *= lacunarity;
            y *= lacunarity;
        }
        float remainder = octaves - (int)octaves;
        if (remainder > 0f)
        {
            result += remainder * Noise(x, y) * exponents[i];
        }
        return result;
    }

    // Gradient noise, within -1..1: each whole point has a gradient picked by a hash of its
    // coordinates, and the four around (x, y) are blended smoothly.
    static float Noise(float x, float y)
    {
        int x0 = Mathf.FloorToInt(x);
        int y0 = Mathf.FloorToInt(y);
        float fx = x - x0;
        float fy = y - y0;
        float u = Fade(fx);
        float a = Mathf.Lerp(Grad(x0, y0, fx, fy), Grad(x0 + 1, y0, fx - 1, fy), u);
        float b = Mathf.Lerp(Grad(x0, y0 + 1, fx, fy - 1), Grad(x0 + 1, y0 + 1, fx - 1, fy - 1), u);
        return Mathf.Lerp(a, b, Fade(fy));
    }

    static float Fade(float t)
    {
        return t * t * (3 - 2 * t);
    }

    static float Grad(int ix, int iy, float dx, float dy)
    {
        uint h = (uint)(ix * 73856093 ^ iy * 19349663);
        h = (h ^ (h >> 13)) * 1274126177u;
        float angle = (h & 1023) * (2 * Mathf.PI / 1024);
        return Mathf.Cos(angle) * dx + Mathf.Sin(angle) * dy;
    }
}
