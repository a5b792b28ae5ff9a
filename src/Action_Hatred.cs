using UnityEngine;

/// <summary>
/// How strongly this unit draws enemies onto itself. An enemy choosing between targets prefers the
/// higher hateLevel; a unit with level 0 is not on hate and holds no one.
/// </summary>
public class Action_Hatred : MonoBehaviour
{
    public int hateLevel;

    public bool isOnHate
    {
        get
        {
            return hateLevel > 0;
        }
    }
}
