// Stand-in for the list-view asset's click listener: a pointer click on its object calls the handler.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickEventListener : MonoBehaviour, IPointerClickHandler
{
    Action<GameObject> clickedHandler;

    public static ClickEventListener Get(GameObject obj)
    {
        ClickEventListener listener = obj.GetComponent<ClickEventListener>();
        return listener != null ? listener : obj.AddComponent<ClickEventListener>();
    }

    public void SetClickEventHandler(Action<GameObject> handler)
    {
        clickedHandler = handler;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (clickedHandler != null) clickedHandler(gameObject);
    }
}
