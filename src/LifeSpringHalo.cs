using UnityEngine;

/// <summary>
/// Halo lifetime helper: both summon events funnel into one destroy so the halo never outlives its
/// spring.
/// </summary>
public class LifeSpringHalo : MonoBehaviour 
{
    //************** method on custom **************b
    /// <summary>
    /// Summon unit died.
    /// </summary>
    private void SummonDeath()
    {
        SummonEffect();
    }
    /// <summary>
	/// Summon time over
	/// </summary>
	private void SummonOver()
	{
		SummonEffect();
	}
    ////**** remove the halo.
    private void SummonEffect()
	{
		// Destroys the whole halo object, not just this component.
		Destroy(gameObject);
	}
    //************** method end **************e

}
