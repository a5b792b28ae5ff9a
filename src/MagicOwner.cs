using UnityEngine;

/// <summary>
/// Marks a magic effect with the unit it was created on, so SkillMagic can remove that unit's
/// effects.
/// </summary>
public class MagicOwner : MonoBehaviour
{
    public GameObject owner;
}
