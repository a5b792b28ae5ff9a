using UnityEngine;

/// <summary>
/// The drop animation of a ground item. At Start it loads the item's model,
/// itemModel/path/modelName (itemModel/skillHit when there is none), as its child; source is the
/// item the model shows, which the model's own scripts may read.
/// </summary>
public class ModelDorp : MonoBehaviour
{
    public string path;
    public string modelName;
    public Transform source;

    void Start()
    {
        Object obj = Resources.Load("itemModel/" + path + "/" + modelName);
        if (!obj)
        {
            obj = Resources.Load("itemModel/skillHit");
        }
        GameObject model = (GameObject)Instantiate(obj);
        model.name = modelName;
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
    }
}
