using System.Collections.Generic;
using UnityEngine;

namespace Arena
{
    /// <summary>
    /// Reads keys and pad taps, and remembers when each went down, so that two of them close
    /// together make one diagonal shot.
    /// </summary>
    public static class InputTracker
    {
        private static readonly Dictionary<KeyCode, float> keyDownTimes = new Dictionary<KeyCode, float>();
        private static readonly Dictionary<string, float> buttonTapTimes = new Dictionary<string, float>();
        private static string lastButtonTapped;

        public static bool Has_Pressed_Key(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        /// <summary>
        /// True on the frame the second of the two keys goes down, when the first went down at most
        /// that many seconds before.
        /// </summary>
        public static bool Has_Pressed_Both_Keys(KeyCode first, KeyCode second, float seconds)
        {
            RecordKeyDown(first);
            RecordKeyDown(second);

            if (!Input.GetKeyDown(first) && !Input.GetKeyDown(second))
                return false;

            return keyDownTimes.ContainsKey(first) && keyDownTimes.ContainsKey(second) && Mathf.Abs(keyDownTimes[first] - keyDownTimes[second]) <= seconds;
        }

        private static void RecordKeyDown(KeyCode key)
        {
            if (Input.GetKeyDown(key))
                keyDownTimes[key] = Time.time;
        }

        public static GameObject Get_Object_At_Screen_Position(Vector2 position, string layerName)
        {
            Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(position), LayerMask.GetMask(layerName));
            return (hit != null) ? hit.gameObject : null;
        }

        public static void RegisterButtonTapped(string buttonTag)
        {
            buttonTapTimes[buttonTag] = Time.time;
            lastButtonTapped = buttonTag;
        }

        /// <summary>
        /// True when the last tap was one of the two buttons and the other was tapped at most that
        /// many seconds before it.
        /// </summary>
        public static bool HasPressedBothButtons(string first, string second, float seconds)
        {
            string other = (lastButtonTapped == first) ? second : (lastButtonTapped == second) ? first : null;

            return other != null && buttonTapTimes.ContainsKey(other) && buttonTapTimes[lastButtonTapped] - buttonTapTimes[other] <= seconds;
        }
    }
}
