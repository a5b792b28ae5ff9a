/*
 * Works out, for each of four hero categories, which IDs from a fixed catalog are not owned.
 * UnOwnHeroList builds each unown array from the matching own array, so all four own arrays must
 * be assigned before the call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HerosList : MonoBehaviour
{
    /// <summary>
    /// Each category has three fixed IDs, and the four ranges do not overlap.
    /// </summary>
    private int[] allValiant = new int[] { 100, 101, 102 };
    private int[] allGeneral = new int[] { 103, 104, 105 };
    private int[] allIdeaMan = new int[] { 106, 107, 108 };
    private int[] allAdviser = new int[] { 109, 110, 111 };

    public int[] ownValiant, ownGeneral, ownIdeaMan, ownAdviser;
    public int[] unownValiant, unownGeneral, unownIdeaMan, unownAdviser;
    public void UnOwnHeroList()
    {
        unownValiant = ArrayExcept(allValiant, ownValiant);
        unownGeneral = ArrayExcept(allGeneral, ownGeneral);
        unownIdeaMan = ArrayExcept(allIdeaMan, ownIdeaMan);
        unownAdviser = ArrayExcept(allAdviser, ownAdviser);

    }
    int[] ArrayExcept(int[] baseList, int[] otherList)
    {
        int[] toReturn = new int[0];
        List<int> listBase = new List<int>();
        List<int> listOther = new List<int>();
        listBase = baseList.ToList();
        listOther = otherList.ToList();

        // Except keeps base order and drops duplicates: base {100,101,102} minus {101,999} gives
        // {100,102}.
        List<int> listToReturn = listBase.Except(listOther).ToList();

        toReturn = new int[listToReturn.Count];
        listToReturn.CopyTo(toReturn);
        return toReturn;
    }
}
