/*
 * A serialisable parameterless UnityEvent, so listeners can be set in the Inspector; Ball raises
 * it on paddle and wall hits.
 */
using UnityEngine.Events;

[System.Serializable]
public class CollisionEvent : UnityEvent
{

}
