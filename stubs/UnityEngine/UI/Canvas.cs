// Stand-in for the Unity engine: Canvas and CanvasGroup.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;

        /// <summary>The screen, as for a screen-space canvas.</summary>
        public Rect pixelRect
        {
            get
            {
                return new Rect(0f, 0f, Screen.width, Screen.height);
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
