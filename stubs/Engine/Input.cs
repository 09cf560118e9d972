// Stand-in for Unity's input and immediate-mode GUI (Input, KeyCode, Event, GUI).
// Not Unity: keys come from the stand-in player's `key` command and last one frame; GUI draws nothing, and a button
// answers true in the frame the player's `click` names its label.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
    }

    public static class Input
    {
        static HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static void Press(KeyCode[] keys) => next.UnionWith(keys);
        internal static void NextFrame() { up = held; down = next; held = new HashSet<KeyCode>(next); next = new HashSet<KeyCode>(); }
        internal static void SetGuiEvent()
        {
            var k = down.Where(x => x < KeyCode.RightShift || x > KeyCode.LeftAlt).Cast<KeyCode?>().FirstOrDefault();
            var mods = (GetKey(KeyCode.LeftShift) || GetKey(KeyCode.RightShift) ? EventModifiers.Shift : 0)
                     | (GetKey(KeyCode.LeftControl) || GetKey(KeyCode.RightControl) ? EventModifiers.Control : 0)
                     | (GetKey(KeyCode.LeftAlt) || GetKey(KeyCode.RightAlt) ? EventModifiers.Alt : 0);
            Event.current = k == null ? new Event { type = EventType.Repaint, modifiers = mods } : new Event { type = EventType.KeyDown, keyCode = k.Value, modifiers = mods };
        }
        // A key's name as the game gives it ("escape", "Space"), any case.
        internal static KeyCode Parse(string name)
        {
            if (Enum.TryParse(name, true, out KeyCode k)) return k;
            throw new ArgumentException($"Input Key named: {name} is unknown");
        }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) => down.Contains(Parse(name));
        public static bool GetKeyUp(KeyCode key) => up.Contains(key) && !held.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static Vector3 mousePosition { get; set; }
    }

    public enum EventType { KeyDown = 4, Repaint = 7 }
    [Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4 }

    public sealed class Event
    {
        public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public EventModifiers modifiers { get; set; }
        bool isKey => type == EventType.KeyDown;

        // A key-down event of the key named (the game names keys only, no modifier).
        public static Event KeyboardEvent(string key) => new Event { type = EventType.KeyDown, keyCode = Input.Parse(key) };
        // As Unity: same type and modifiers, and the same key for key events.
        public override bool Equals(object obj) => obj is Event o && o.type == type && o.modifiers == modifiers && (!isKey || o.keyCode == keyCode);
        public override int GetHashCode() => (int)type ^ (int)keyCode << 8 ^ (int)modifiers << 20;
        public override string ToString() => isKey ? $"Event:{type}   Character:\\0   Modifiers:{modifiers}   KeyCode:{keyCode}" : $"Event:{type}";
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        internal static string pressed;
        internal static bool taken;
        public static bool Button(Rect position, string text) => text == pressed && (taken = true);
        public static bool Toggle(Rect position, bool value, string text) => value;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func(id); return clientRect; }
        public static void DragWindow(Rect position) { }
    }
}
