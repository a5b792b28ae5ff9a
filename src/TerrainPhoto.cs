using UnityEngine;

/// <summary>
/// On the scene root with ScreenInfo: lays the level's terrain photo (the miniMap that GlobalMiniMap
/// took into levelData/&lt;level&gt;/) over the map's bounds, under the map marks, so the map cameras
/// show the terrain. A level without a photo gets none.
/// </summary>
public class TerrainPhoto : MonoBehaviour
{
    public void CreateTerrainPhoto()
    {
        Texture2D map = Resources.Load("levelData/" + Application.loadedLevelName + "/miniMap", typeof(Texture2D)) as Texture2D;
        if (!map)
        {
            return;
        }
        ScreenInfo info = GetComponent<ScreenInfo>();
        GameObject photo = new GameObject("terrainPhoto");
        // On the map marks' layer, which the map cameras see and the main camera doesn't.
        photo.layer = LayerMask.NameToLayer("global");
        photo.transform.parent = transform;
        Vector2 centre = (info.minBound + info.maxBound) * 0.5f;
        photo.transform.position = new Vector3(centre.x, Data.MAP_GLOBAL_HIGH - 1, centre.y);
        photo.transform.localScale = new Vector3(info.maxBound.x - info.minBound.x, 1, info.maxBound.y - info.minBound.y);
        photo.AddComponent<MeshFilter>();
        // A new renderer has no material: the photo gets its own.
        Material look = new Material(Shader.Find("Unlit/Texture"));
        look.mainTexture = map;
        photo.AddComponent<MeshRenderer>().material = look;
    }
}
