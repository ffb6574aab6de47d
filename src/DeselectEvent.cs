/*
 * Forwards Unity's deselect callback to a serializable UnityEvent, so listeners can be wired in
 * the Inspector without code.
 */
using UnityEngine;

using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DeselectEvent : MonoBehaviour, IDeselectHandler {

	[System.Serializable] public class myBaseEvent : UnityEvent<BaseEventData>{}
	
	[SerializeField] public myBaseEvent onDeselect = new myBaseEvent ();

	public void OnDeselect(BaseEventData eventData)
	{
		onDeselect.Invoke(eventData);
	}
}
