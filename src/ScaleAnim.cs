/*
 * Pulses localScale between form and to by |sin(time*speed)|, so one swing there and back takes
 * π/speed seconds, e.g. 1 s at speed π.
 */
using UnityEngine;

public class ScaleAnim : MonoBehaviour
{
    public Vector3 form;
    public Vector3 to;
    public float speed;
    private void Update()
    {
        float t = Mathf.Sin(Time.time * speed);
        if (t > 0)
        {
            transform.localScale = Vector3.Lerp(form, to, t);
        }
        else
        {
            transform.localScale = Vector3.Lerp(form, to, -t);
        }
    }
}
