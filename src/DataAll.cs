/*
 * Subclass of DataCount that declares no members of its own.
 */
using UnityEngine;

public class DataAll : DataCount
{
}
