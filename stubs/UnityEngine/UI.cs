// Plain stand-in for the Unity engine that lets the project's code run: the UI components (state only, no rendering).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = new Color(1, 1, 1, 1);
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // The Image on the same object (a blank adds one).
        public Image image => GetComponent<Image>();

        // The next active Selectable after this one among the children of the same parent; null after the last.
        public Selectable FindSelectableOnDown()
        {
            Transform parent = transform.parent;
            if (parent is null) return null;
            int index = parent.m_Children.IndexOf(transform);
            for (int i = index + 1; i < parent.m_Children.Count; i++)
                foreach (Component c in parent.m_Children[i].m_GameObject.m_Components)
                    if (c is Selectable s && s.isActiveAndEnabled) return s;
            return null;
        }

        public void Select()
        {
            EventSystem system = EventSystem.current;
            if (!(system is null)) system.SetSelectedGameObject(gameObject, null);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }

        // Focuses the field: it becomes the selected object (when active and interactable).
        public void ActivateInputField()
        {
            if (isActiveAndEnabled && interactable) Select();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }
    }

    public class Toggle : Selectable
    {
        bool m_IsOn;
        public bool isOn { get => m_IsOn; set => m_IsOn = value; }
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup { }
}
