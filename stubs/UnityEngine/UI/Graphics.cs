// Stand-in for the Unity engine: UI graphics — Graphic, Text, Image, RawImage (UnityEngine.UI).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        /// <summary>The UI object's RectTransform (its Transform is swapped for one the first time it is asked).</summary>
        public RectTransform rectTransform
        {
            get
            {
                return gameObject.EnsureRectTransform();
            }
        }

        /// <summary>The nearest Canvas on this object or up its parents.</summary>
        public Canvas canvas
        {
            get
            {
                return GetComponentInParent<Canvas>();
            }
        }

        protected virtual void Awake()
        {
            gameObject.EnsureRectTransform();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
