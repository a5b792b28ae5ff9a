/*
 * An empty component whose presence on an object is its only effect.
 */
using UnityEngine;

public class BuffPoint : MonoBehaviour 
{
}
