// Stand-in for Lean Touch: the touchscreen's swipes, which the host reports through the player loop.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        /// <summary>Pixels moved across the screen during the swipe.</summary>
        public Vector2 SwipeScreenDelta;
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerSwipe;

        internal static void Swipe(Vector2 delta) => OnFingerSwipe?.Invoke(new LeanFinger { SwipeScreenDelta = delta });
    }
}
