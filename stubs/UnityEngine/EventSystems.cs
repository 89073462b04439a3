// Plain stand-in for the Unity engine that lets the project's code run: EventSystem and pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; } = InputButton.Left;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Enabled = new List<EventSystem>();
        [NonSerialized] GameObject m_Selected;

        // The most recently enabled EventSystem.
        public static EventSystem current => s_Enabled.Count > 0 ? s_Enabled[s_Enabled.Count - 1] : null;

        public GameObject currentSelectedGameObject => m_Selected;
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => m_Selected = selected;

        // As the standalone input module does, Return or keypad Enter submits the selected object:
        // an active, interactable Button on it is clicked.
        void Update()
        {
            if (!m_Selected || !(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) return;
            UI.Button button = m_Selected.m_Components.Find(c => c is UI.Button) as UI.Button;
            if (button && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
        }

        void OnEnable() { s_Enabled.Remove(this); s_Enabled.Add(this); }
        void OnDisable() => s_Enabled.Remove(this);
        internal static void ResetAll() => s_Enabled.Clear();
    }
}
