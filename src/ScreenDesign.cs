/*
 * Scene-building helpers that act on the swapns list. PrefabsToInfo records each listed object's
 * name, position, scale and rotation into parallel arrays. It then replaces the object with a copy
 * of the screen/meshReplace resource, sized to the object's bounds and tagged with its array
 * index. ArrayPrefabs replaces the list with evenly spaced clones of arrayParent.
 */
using UnityEngine;

public class ScreenDesign : MonoBehaviour
{
    public Material shareMat;
    public int rayLayer = 10, navLayer;
    public bool isEndHit;
    public bool isHide;
    public GameObject prefab;

    public bool isMultiple;//:自动排列prefab
    public GameObject[] prefabs;
    public Vector3 currPoint;
    public float angel;
    public bool isRandomAngle;
    public float offset = 0f;

    public GameObject[] swapns;//开始存放prefab,
    public bool isArrayPrefab;
    public GameObject arrayParent;
    public Vector3 distance;
    public int arraySize = 0;//其他相关长度
    public string path;
    public bool isPrefab;
    public bool isMaterial;
    public float maxScale = 1;
    public float minScale = 1;
    public string[] names;
    public Vector3[] points;
    public Vector3[] scales;
    public Vector3[] angles;

    //prefab to info---------------
    public void PrefabsToInfo()
    {
        if (path.Length == 0) return;
        if (!isPrefab) return;

        GameObject empty = (GameObject)Instantiate(Resources.Load("screen/" + "meshReplace"));

        // This local count shadows the arraySize field; the four arrays share their indexes with
        // swapns.
        int arraySize = swapns.Length;
        names = new string[arraySize];
        points = new Vector3[arraySize];
        scales = new Vector3[arraySize];
        angles = new Vector3[arraySize];

        for (int i = 0; i < arraySize; i++)
        {
            // A null slot is skipped, leaving null or zero values at that index in the arrays.
            if (!swapns[i]) continue;

            GameObject meshObject = swapns[i];
            names[i] = meshObject.transform.name;
            points[i] = meshObject.transform.position;
            scales[i] = meshObject.transform.localScale;
            angles[i] = meshObject.transform.eulerAngles;

            // Clones the one loaded template per slot; the template itself is destroyed after the
            // loop.
            swapns[i] = (GameObject)Instantiate(empty);
            swapns[i].name = meshObject.name;
            swapns[i].layer = meshObject.layer;
            swapns[i].transform.parent = transform;

            MeshRenderer mr = meshObject.GetComponent<MeshRenderer>();
            if (mr)
            {
                Bounds bounds = mr.bounds;

                swapns[i].transform.position = bounds.center;
                // Bounds min (0,0,0) and max (2,4,2) give scale (2,4,2) and position (1,2,1),
                // matching the renderer's world box.
                swapns[i].transform.localScale = bounds.max - bounds.min;
            }
            else
            {
                swapns[i].transform.position = meshObject.transform.position;
            }

            RenederOnScreen comp = swapns[i].AddComponent<RenederOnScreen>();
            // The index ties the new object to its slot in names, points, scales and angles.
            comp.index = i;

            Destroy(meshObject);
        }

        Destroy(empty);
    }//***

    //--------------------------------------
    public void ArrayPrefabs()
    {
        // A zero or negative arraySize leaves the current list untouched.
        if (arraySize <= 0) return;

        foreach (GameObject obj in swapns)
        {
            if (obj) Destroy(obj);
        }

        //生成新的列表
        swapns = new GameObject[arraySize];
        Transform tm = arrayParent.transform;
        for (int i = 0; i < arraySize; i++)
        {
            GameObject meshObject = swapns[i];
            swapns[i] = (GameObject)Instantiate(arrayParent, tm.position, tm.rotation);
            swapns[i].name = arrayParent.name;
            // Offsets start at one step: distance (2,0,0) with arraySize 3 places clones 2, 4 and
            // 6 units from arrayParent.
            swapns[i].transform.position += distance * (i + 1);
            swapns[i].transform.parent = transform;
            DestroyImmediate(meshObject);
        }
    }//***

    //--------------------------------------
    public void InfoToPrefabs()
    {
        if (path.Length == 0) return;
        if (isPrefab) return;
    }//***

    //--------------------------------------
    public void CloseMaterial()
    {

    }//***

    //--------------------------------------
    public void OpenMaterial()
    {

    }//***

}
