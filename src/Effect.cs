using UnityEngine;

/// <summary>
/// A visual effect, with its sound. When the missile or skill carrying it ends, the effect stays
/// on the unit hit or on the point reached and is handed to EffectDelete to finish.
/// </summary>
public class Effect : MonoBehaviour
{
    public bool isMute;

    /// <summary>
    /// The clip of this effect's AudioSource; it plays at Start unless isMute.
    /// </summary>
    public AudioClip sound
    {
        set
        {
            AudioSource source = GetComponent<AudioSource>();
            if (source)
            {
                source.clip = value;
            }
        }
    }

    /// <summary>
    /// The transform that followers of this effect are parented to.
    /// </summary>
    public Transform OnBecame
    {
        get
        {
            return transform;
        }
    }

    void Start()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source && source.clip && !isMute)
        {
            source.Play();
        }
    }

    public void Play()
    {
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            particle.Play();
        }
    }

    public void Stop()
    {
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            particle.Stop();
        }
    }

    /// <summary>
    /// Stays on the target at point (its damage point), or on the target itself without one.
    /// </summary>
    public void DeathOnTarget(GameObject target, Transform point)
    {
        transform.parent = point ? point : target.transform;
        transform.localPosition = Vector3.zero;
        gameObject.AddComponent<EffectDelete>();
    }

    public void DeathOnPoint(Vector3 point)
    {
        transform.parent = Data.levelBase;
        transform.position = point;
        gameObject.AddComponent<EffectDelete>();
    }
}
