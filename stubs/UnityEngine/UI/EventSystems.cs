// Stand-in for the Unity engine: the UI event system (UnityEngine.EventSystems).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Imitates the Unity event-system types; the host answers the pointer check, and selection
    /// calls the handlers directly.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled event systems, oldest first; the newest live one is current.
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        private GameObject selected;

        public static EventSystem current
        {
            get
            {
                enabledSystems.RemoveAll(system => system == null);
                return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get
            {
                return selected == null ? null : selected;
            }
        }

        /// <summary>True when the host says a UI element is under the pointer (Host.PointerOverUI).</summary>
        public bool IsPointerOverGameObject()
        {
            return Host.PointerOverUI;
        }

        /// <summary>
        /// The pointer id is ignored here, whereas Unity answers per pointer from its input module.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return Host.PointerOverUI;
        }

        /// <summary>Selects the object and sends OnSelect to its ISelectHandler components.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (this.selected == selected)
            {
                return;
            }
            // Unlike Unity, the object selected before gets no OnDeselect.
            this.selected = selected;
            if (selected == null)
            {
                return;
            }
            var eventData = new BaseEventData(this);
            foreach (Component component in selected.GetComponents<Component>())
            {
                var handler = component as ISelectHandler;
                if (handler != null)
                {
                    handler.OnSelect(eventData);
                }
            }
        }

        protected virtual void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        protected virtual void OnDisable()
        {
            enabledSystems.Remove(this);
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped here; Unity keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class AxisEventData : BaseEventData
    {
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }

        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
            moveDir = MoveDirection.None;
        }
    }

    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IMoveHandler : IEventSystemHandler
    {
        void OnMove(AxisEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
