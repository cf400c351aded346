// Stand-in for Luminosity.IO (InControl-style input manager): reads axes and buttons by name from the UnityEngine.Input stand-in.
using System.Collections.Generic;
using UnityEngine;

namespace Luminosity.IO
{
    public enum PlayerID { One, Two, Three, Four }

    public static class InputManager
    {
        static readonly Dictionary<PlayerID, string> schemes = new Dictionary<PlayerID, string>();

        public static float GetAxis(string name, PlayerID playerID = PlayerID.One) => Input.GetAxis(name);
        public static bool GetButton(string name, PlayerID playerID = PlayerID.One) => Input.GetButton(name);
        public static bool GetButtonDown(string name, PlayerID playerID = PlayerID.One) => Input.GetButtonDown(name);

        // Every player reads the one set of axes the Input stand-in holds; the scheme name is only kept.
        public static void SetControlScheme(string name, PlayerID playerID) => schemes[playerID] = name;
    }
}

namespace Luminosity.IO.Examples
{
    public class TouchPad : MonoBehaviour
    {
        public Vector2 m_sensitivity = Vector2.one;
    }
}
