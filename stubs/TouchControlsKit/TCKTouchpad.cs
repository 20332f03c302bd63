// Stand-in for the touch-controls kit's touchpad: it knows whether a finger is on it.
using UnityEngine;

namespace TouchControlsKit
{
    public class TCKTouchpad : MonoBehaviour
    {
        internal bool touched;

        public void TouchOff()
        {
            touched = false;
        }
    }
}
