// Stand-in for UnityEngine.UI's Selectable and Button (Unity UI, not available here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        // The target graphic as an Image; when none is set, the Graphic on this object.
        public Image image
        {
            get
            {
                if (targetGraphic == null)
                {
                    targetGraphic = GetComponent<Graphic>();
                }
                return targetGraphic as Image;
            }
            set { targetGraphic = value; }
        }

        /// <summary>
        /// Only this flag; Unity also checks the enclosing CanvasGroups.
        /// </summary>
        public bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized] ButtonClickedEvent m_OnClick;

        public ButtonClickedEvent onClick
        {
            get
            {
                if (m_OnClick == null)
                {
                    m_OnClick = new ButtonClickedEvent();
                }
                return m_OnClick;
            }
            set { m_OnClick = value; }
        }

        // A click reaches the listeners only while the button is active, enabled and interactable.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }
}
