/*
 * Runs the onClick listeners, in the order they were added, on each click, unless interactable has
 * been set false.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class AnimatedButton : MonoBehaviour, IPointerClickHandler
{
    public bool interactable = true;
    public UnityEvent onClick = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (interactable)
        {
            onClick.Invoke();
        }
    }
}
