using UnityEngine;
using System.Xml.XPath;
using UnitSpace;

/// <summary>
/// Start and Update are empty, so the component does nothing at runtime.
/// </summary>
public class WeaponFormXml : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
