/*
 * Starts the sibling ScreenBlackHole when its renderer comes into a camera's view and stops it
 * when it leaves every view.
 */
using UnityEngine;

public class ScreenBlackHoleShow : MonoBehaviour
{
    void OnBecameVisible()
    {
        ScreenBlackHole blackHole = GetComponent<ScreenBlackHole>();
        blackHole.BlackHoleOpen();
    }

    void OnBecameInvisible()
    {
        ScreenBlackHole blackHole = GetComponent<ScreenBlackHole>();
        blackHole.BlackHoleClose();
    }
}
