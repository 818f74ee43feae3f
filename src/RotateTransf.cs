/*
 * Spins the object about z at speed degrees per second, keeping the x and y angles stored in
 * eular.
 */
using UnityEngine;

public class RotateTransf : MonoBehaviour
{
    public float speed;
    public Vector3 eular;
    private void Update()
    {
        eular.z += Time.deltaTime * speed;
        transform.eulerAngles = eular;
    }
}
