using UnityEngine;

/// <summary>
/// A shop; the goods for sale are its children, and a bought one is loaded again from
/// Resources under fileName + "/" + its name.
/// </summary>
public class SellShop : MonoBehaviour
{
    public string fileName;
}
