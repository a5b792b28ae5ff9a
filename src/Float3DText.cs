/*
 * Floating text. Init3DFloat sets the TextMesh text, size and colour, plus a launch force and a
 * floor height, and must run before Start. Start applies that impulse to the rigidbody, and Update
 * destroys the object once it falls below the height.
 */
using UnityEngine;

public class Float3DText : MonoBehaviour
{
    private float high;
    private Vector3 force;
    private Transform thisT;

    // Use this for initialization
    void Start()
    {
        rigidbody.AddForce(force, ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y < high)
        {
            Destroy(gameObject);
        }
    }

    public void Init3DFloat(string s, Vector3 f, Color c, float size, float height)
    {
        TextMesh tm = GetComponent<TextMesh>();
        force = f;
        high = height;
        tm.text = s;
        tm.characterSize = size;
        tm.color = c;
    }
}
