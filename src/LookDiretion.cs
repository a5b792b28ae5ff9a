/*
 * Each frame, turns the object to face away from the camera within the x–y plane. It does nothing
 * until SetCameraTra supplies a camera transform.
 */
using UnityEngine;

public class LookDiretion : MonoBehaviour
{
    private Transform camTra;
    private void Update()
    {
        if (!camTra) return;
        Vector3 dire = transform.position - new Vector3(camTra.position.x, camTra.position.y, transform.position.z);
        dire.Normalize();
        transform.LookAt(transform.position + dire * 2);
    }
    public void SetCameraTra(Transform camT)
    {
        camTra = camT;
    }
}
