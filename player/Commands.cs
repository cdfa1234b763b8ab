using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The typed commands: `down X Y`, `move X Y`, `up` (the pointer, in screen pixels), `press
    /// NAME`, `release NAME`, `tap NAME` (a UI touch on the active object of that name) and `show`.
    /// `wait S` and `quit` belong to the main loop (Program).
    /// </summary>
    public static class Commands
    {
        public static void Run(string line)
        {
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "down": if (Point(arg, out Vector2 down)) Engine.PointerDown(down); break;
                case "move": if (Point(arg, out Vector2 move)) Engine.PointerMove(move); break;
                case "up": Engine.PointerUp(); break;
                case "press": Touch(arg, true, false); break;
                case "release": Touch(arg, false, true); break;
                case "tap": Touch(arg, true, true); break;
                case "show": Console.Write(ScreenPrinter.Print()); break;
                default: Console.WriteLine("? unknown command: " + line.Trim()); break;
            }
        }

        static bool Point(string arg, out Vector2 point)
        {
            string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            point = default;
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                point = new Vector2(x, y);
                return true;
            }
            Console.WriteLine("? expected X Y in pixels: " + arg);
            return false;
        }

        /// <summary>Press: the pointer-down handlers. Release: the pointer-up handlers, then the
        /// button's click.</summary>
        static void Touch(string name, bool down, bool up)
        {
            GameObject target = null;
            foreach (GameObject go in Engine.SceneObjects)
                if (go.name == name && go.activeInHierarchy) { target = go; break; }
            if (target == null)
            {
                Console.WriteLine("? no active object named: " + name);
                return;
            }
            var data = new PointerEventData(EventSystem.current);
            if (down)
                foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
                    handler.OnPointerDown(data);
            if (up)
            {
                foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
                    handler.OnPointerUp(data);
                target.GetComponent<Button>()?.onClick.Invoke();
            }
        }
    }
}
