/*
 * Registers with GameManage when present. GameStart prepares every ScreenBlackHole below this
 * object and shows the mesh of those with ScreenBlackHoleShow, whose visibility callbacks need an
 * enabled renderer. BaseData does the reverse, switching every hole and its renderer off.
 */
using UnityEngine;

public class ScreenBlackHoleStart : MonoBehaviour
{
    void Start()
    {
        GameManage managed = Data.ScreenBase.GetComponent<GameManage>();
        if (managed)
            managed.AddGamesStart(this.gameObject);
    }

    void GameStart()
    {
        ScreenBlackHole[] holes= GetComponentsInChildren<ScreenBlackHole>();
        foreach (var hole in holes)
        {
            hole.BlackHoleBaseData();
            if (hole.GetComponent<ScreenBlackHoleShow>())
                hole.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    public void BaseData()
    {
        ScreenBlackHole[] holes = GetComponentsInChildren<ScreenBlackHole>();
        foreach (var hole in holes)
        {
            hole.enabled = false;
            hole.GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
