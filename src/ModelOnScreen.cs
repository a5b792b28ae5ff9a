/*
 * Shows an item model only while this object is seen by a camera. On becoming visible, it loads
 * itemModel/<modelName>, or skillHit if that name is missing, and places the model at this
 * position under Data.levelBase. On becoming invisible, it destroys the model. The position is set
 * once, so the model does not follow this object.
 */
using UnityEngine;

public class ModelOnScreen : MonoBehaviour
{
    public string modelName;
    private GameObject model;
    private void OnBecameVisible()
    {
        if (!model)
        {
            UnityEngine.Object obj= Resources.Load("itemModel/" + modelName);
            if (!obj) 
                obj = Resources.Load("itemModel/skillHit"); 
            model = (GameObject)Instantiate(obj);
            model.name = "model";
            model.transform.parent = Data.levelBase;
            model.transform.position = transform.position;
        }
    }
    private void OnBecameInvisible() 
    {
        if (model)
        {
            Destroy(model);
            model = null;
        }
    }
}
