// Stand-in for the Unity engine (UnityEngine): touch and key input, set by the start program.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// One finger at most. A key pressed with PressKey is down (GetKeyDown) during the next frame and
    /// released (GetKeyUp) during the frame after it; EngineHost.Frame calls EndFrame after each frame.
    /// </summary>
    public static class Input
    {
        static bool touching;
        static Vector2 touchPosition;
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => touching ? 1 : 0;
        /// <summary>Follows the first touch and stays where it was lifted.</summary>
        public static Vector3 mousePosition => new Vector3(touchPosition.x, touchPosition.y, 0f);

        public static Touch GetTouch(int index) => new Touch { position = touchPosition };
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static void SetTouch(bool down, Vector2 position)
        {
            touching = down;
            touchPosition = position;
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void EndFrame()
        {
            keysUp = keysDown;
            keysDown = new HashSet<KeyCode>();
        }
    }
}
