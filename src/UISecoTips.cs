using UnityEngine;

/// <summary>
/// The tips panel of the second-level menu (UIMeshSeco.secoTips); nothing calls on it.
/// </summary>
public class UISecoTips : MonoBehaviour
{
}
