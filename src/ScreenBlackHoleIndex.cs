/*
 * Renumbers the children of every mushUnits transform. Each name keeps its text from the first '_'
 * on, and the part before it becomes a running number starting at 1, in the order MixChild
 * collects them, one mushUnits entry after another. For example, the third child overall named
 * 'x_left' becomes '3_left'. These leading numbers are the ids ScreenBlackHoleXml matches.
 */
using UnityEngine;

public class ScreenBlackHoleIndex : MonoBehaviour
{
    public Transform[] mushUnits;

    public void SaveKey()
    {
        Transform[] transs = MixChild();
        for (int i = 0; i < transs.Length; i++)
		{
            string strName = transs[i].name;
            int index = strName.IndexOf('_');

            // A name with no '_' gives index -1 and is left as it is.
            if (index < 0)
                continue;
            strName = strName.Substring(index,strName.Length-index);

            transs[i].name = (i + 1) + strName;
		}
    }

    Transform[] MixChild()
    {
        Transform[] transs = new Transform[0];
        for (int i = 0; i < mushUnits.Length; i++)
        {
            Transform[] trans = new Transform[mushUnits[i].childCount];
            for (int j = 0; j < trans.Length; j++)
			{
                trans[j] = mushUnits[i].GetChild(j);
			}
            transs = Data.ArrayMerge<Transform>(transs, trans);
        }
        return transs;
    }
}
