/*
 * Fires the configured UnityEvent each time the object becomes enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class CallByEnabled : MonoBehaviour
{
    public UnityEvent enableEvent;
    private void OnEnable()
    {
        enableEvent.Invoke();
    }
}
