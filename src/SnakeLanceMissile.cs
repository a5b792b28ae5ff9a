/*
 * Empty component: neither its start method nor its trigger method does anything.
 */
using UnityEngine;
using UnitSpace;

public class SnakeLanceMissile : MonoBehaviour
{
    private void Start()
    {

    }

    private void SnakeLanceTrigger()
    {

    }
}
