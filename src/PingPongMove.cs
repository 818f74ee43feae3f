using UnityEngine;

/// <summary>
/// Moves its object to and fro along x, distance either side of where it was enabled.
/// </summary>
public class PingPongMove : MonoBehaviour
{
    public float speed = 2;
    public float distance = 2;
    private Vector3 origin;
    private float time;

    private void OnEnable()
    {
        origin = transform.localPosition;
        time = 0;
    }

    private void Update()
    {
        time += Time.deltaTime;
        var pos = origin;
        // Starts at origin, since PingPong(distance, 2 * distance) is distance.
        pos.x += Mathf.PingPong(time * speed + distance, distance * 2) - distance;
        transform.localPosition = pos;
    }
}
