// Stand-in for the Unity engine: input (buttons, mouse, touches), fed by the host for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        sealed class ButtonState
        {
            public bool held;
            public bool down;
            public bool up;
        }

        static readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();
        static readonly ButtonState[] mouseButtons = { new ButtonState(), new ButtonState(), new ButtonState() };
        static readonly List<Touch> touchList = new List<Touch>();

        // Set by ResetInputAxes: every button reads as released until the frame ends.
        static bool resetThisFrame;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetButton(string buttonName)
        {
            ButtonState state;
            // A name that was never pressed gives false in this stub. Unity throws for a button
            // not defined in the input settings.
            return !resetThisFrame && buttons.TryGetValue(buttonName, out state) && state.held;
        }

        public static bool GetButtonDown(string buttonName)
        {
            ButtonState state;
            return !resetThisFrame && buttons.TryGetValue(buttonName, out state) && state.down;
        }

        public static bool GetButtonUp(string buttonName)
        {
            ButtonState state;
            return !resetThisFrame && buttons.TryGetValue(buttonName, out state) && state.up;
        }

        public static bool GetMouseButton(int button)
        {
            return !resetThisFrame && MouseButton(button).held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return !resetThisFrame && MouseButton(button).down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !resetThisFrame && MouseButton(button).up;
        }

        /// <summary>True in the frame a button or mouse button went down.</summary>
        public static bool anyKeyDown
        {
            get
            {
                if (resetThisFrame)
                {
                    return false;
                }
                foreach (ButtonState state in buttons.Values)
                {
                    if (state.down)
                    {
                        return true;
                    }
                }
                foreach (ButtonState state in mouseButtons)
                {
                    if (state.down)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        /// <summary>Every button reads as released for the rest of this frame.</summary>
        public static void ResetInputAxes()
        {
            resetThisFrame = true;
        }

        static ButtonState MouseButton(int button)
        {
            // An index outside 0 to 2 reads as never pressed here. Unity throws for an invalid
            // mouse button index.
            return button >= 0 && button < mouseButtons.Length ? mouseButtons[button] : new ButtonState();
        }

        static ButtonState Button(string name)
        {
            ButtonState state;
            if (!buttons.TryGetValue(name, out state))
            {
                state = new ButtonState();
                buttons[name] = state;
            }
            return state;
        }

        // ----- Fed by the host (HostPlatform.cs) -----

        internal static void Press(string name)
        {
            ButtonState state = Button(name);
            if (!state.held)
            {
                state.held = true;
                state.down = true;
            }
        }

        internal static void Release(string name)
        {
            ButtonState state = Button(name);
            if (state.held)
            {
                state.held = false;
                state.up = true;
            }
        }

        internal static void SetMouse(Vector2 position, bool buttonDown)
        {
            mousePosition = new Vector3(position.x, position.y, 0f);
            ButtonState state = mouseButtons[0];
            if (buttonDown && !state.held)
            {
                state.held = true;
                state.down = true;
            }
            else if (!buttonDown && state.held)
            {
                state.held = false;
                state.up = true;
            }
        }

        internal static void SetTouches(Touch[] touches)
        {
            touchList.Clear();
            if (touches != null)
            {
                touchList.AddRange(touches);
            }
        }

        internal static void Clear()
        {
            buttons.Clear();
            foreach (ButtonState state in mouseButtons)
            {
                state.held = false;
                state.down = false;
                state.up = false;
            }
            touchList.Clear();
            mousePosition = new Vector3(0f, 0f, 0f);
            resetThisFrame = false;
        }

        /// <summary>End of frame: down/up flags clear; Began and Moved touches become Stationary,
        /// Ended and Canceled ones are removed.</summary>
        internal static void EndFrame()
        {
            resetThisFrame = false;
            foreach (ButtonState state in buttons.Values)
            {
                state.down = false;
                state.up = false;
            }
            foreach (ButtonState state in mouseButtons)
            {
                state.down = false;
                state.up = false;
            }
            for (int i = touchList.Count - 1; i >= 0; i--)
            {
                Touch touch = touchList[i];
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    touchList.RemoveAt(i);
                }
                else if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
                {
                    touch.phase = TouchPhase.Stationary;
                    touch.deltaPosition = new Vector2(0f, 0f);
                    touchList[i] = touch;
                }
            }
        }
    }

    /// <summary>One finger on the screen. Settable, so a host can make them.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
