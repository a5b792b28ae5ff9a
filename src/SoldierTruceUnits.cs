/*
 * Runs once on the sphere object built by SoldierTruce. FitUnitsEffect reads the units that the
 * ColliderSphereFrame found and fires a copy of one missile prefab from the speller to each live
 * unit, with a SoldierTruceMissile attached. It then destroys the sphere object.
 */
using UnityEngine;
using UnitSpace;

public class SoldierTruceUnits : MonoBehaviour
{
    //发起施法对象
    private GameObject speller;

    //持续时间
    private float delayTime;

    private void FitUnitsEffect()
    {
        ColliderSphereFrame sphereFrame = GetComponent<ColliderSphereFrame>();
        GameObject[] units = sphereFrame.FitUnits;
        Vector3 damagePoint = speller.GetComponent<State>().damagePoint.position;
        if (units.Length > 0)
        {
            GameObject misPrefab = Unit.CreateMissile("solderTruce", 7f, 0f);
            // The template is parented here so it is destroyed with this object; the copies are
            // not parented, so they keep flying.
            misPrefab.transform.parent = this.transform;
            foreach (GameObject unit in units)
            {
                if (unit)
                {
                    GameObject skillTigger = (GameObject)Instantiate(misPrefab, speller.transform.position, speller.transform.rotation);
                    Unit.MissileFlyToUnit(speller, unit, skillTigger, skillTigger, damagePoint, "SloderNoAtk");
                    SoldierTruceMissile controller = skillTigger.AddComponent<SoldierTruceMissile>();
                    controller.InitSloderTruce(unit, delayTime);
                }
            }
        }
        Destroy(this.gameObject);
    }

    //初始化基础数据
    public void BaseData(GameObject unit, float delay)
    {
        speller = unit;
        delayTime = delay;
    }
}
