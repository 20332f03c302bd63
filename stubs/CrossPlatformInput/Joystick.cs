// Stand-in for the standard assets' on-screen joystick: deltaVec is the stick's input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour
    {
        public static Vector2 deltaVec;
    }
}
