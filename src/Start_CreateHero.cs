using UnityEngine;

/// <summary>
/// On "@GameStart": where each hero goes back to when another one takes control.
/// </summary>
public class Start_CreateHero : MonoBehaviour
{
    public Vector3[] HeroPoints
    {
        get { return Data.heroPoints; }
    }
}
