using UnityEngine;

/// <summary>
/// Lets an effect finish instead of cutting it off: its particle systems stop emitting, and the
/// object is destroyed once the longest particle lifetime has passed.
/// </summary>
public class EffectDelete : MonoBehaviour
{
    private float deleteTime;

    void Start()
    {
        float lifetime = 0;
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            particle.Stop();
            if (particle.startLifetime > lifetime)
            {
                lifetime = particle.startLifetime;
            }
        }
        deleteTime = Time.time + lifetime;
    }

    void Update()
    {
        if (Time.time >= deleteTime)
        {
            Destroy(gameObject);
        }
    }
}
