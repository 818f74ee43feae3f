using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public float moveSpeed;
    // Update is called once per frame
    void Update()
    {
        // Scrolls upward at a constant rate without easing.
        var pos =
            transform.localPosition +
            Vector3.up * moveSpeed * Time.deltaTime;
        transform.localPosition = pos;
    }
}
