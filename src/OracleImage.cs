/*
 * Shows one cell of a columns × rows sprite sheet. Start can take its index from the
 * OracleIconIndex on the parent ModelDorp's source. It then gives the renderer its own
 * alpha-blended particle material with the same texture and applies the cell's scale and offset.
 * OracleIndexEditor applies the same math to the shared material.
 */
using UnityEngine;
using UnitSpace;

public class OracleImage : MonoBehaviour
{
    public int columns = 8;
    public int rows = 8;
    public int index = 1;
    private Material material;
    
    void Start()
    {
        ModelDorp model = GetComponentInParent<ModelDorp>();
        if (model)
        {
            OracleIconIndex oracle = model.source.GetComponent<OracleIconIndex>();
            oracle.OracleImageBase(this);
        }
        // A texture set earlier by OracleImageBase carries over here. The new material belongs to
        // this renderer alone, so later index changes affect no other object.
        Material mat = renderer.material;
        Shader shader = Shader.Find("Mobile/Particles/Alpha Blended");
        material = new Material(shader);
        material.shader = shader;
        material.mainTexture = mat.mainTexture;
        renderer.material = material;
        OracleIndex(index);
    }
    public void OracleIndex(int data)
    {
        index = data;
        // Any out-of-range index wraps to 0; with 8 × 8, index 64 or above shows cell 0.
        if (index >= rows * columns)
            index = 0;
        Vector2 size = new Vector2(1.0f / columns, 1.0f / rows);
        material.SetTextureScale("_MainTex", size);
        // x is the fractional part of index / columns and y is row / rows. For example, index 10
        // with 8 columns gives x = 0.25 and y = 0.125, which is column 2 of row 1 counted from the
        // bottom.
        Vector2 offset = new Vector2((float)index / columns - index / columns, (float)(index / columns) / rows);
        material.SetTextureOffset("_MainTex", offset);
    }
    public void OracleIndexEditor(int data)
    {
        index = data;
        if (index >= rows * columns)
            index = 0;
        Vector2 size = new Vector2(1.0f / columns, 1.0f / rows);
        // sharedMaterial changes the material asset that every renderer using it shares, without
        // making a per-object copy.
        renderer.sharedMaterial.SetTextureScale("_MainTex", size);
        Vector2 offset = new Vector2((float)index / columns - index / columns, (float)(index / columns) / rows);
        renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
    }
}
