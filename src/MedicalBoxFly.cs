using UnityEngine;

/// <summary>
/// Missile payload: stores the heal amount and applies it when the missile calls RestroeLife.
/// </summary>
public class MedicalBoxFly : MonoBehaviour 
{
    public float hpData;

    public float HpData
    {
        set { hpData = value; }
    }

    //************** method on the run **************b
	#region event method
    /// <summary>
    /// Restore life on its target.
    /// </summary>
    private void RestroeLife()
    {
        Missile missile = GetComponent<Missile>();
        // The target may be gone or dead by arrival; the heal is then lost.
        if (missile.target)
        {
            State state = missile.target.GetComponent<State>();
            if(!state.IsDead)
            {
                state.AddHP(hpData);
            }
        }
    }
    #endregion
    //************** method end **************e
}
