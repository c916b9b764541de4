/*
 * Defines three levels for debug output coloring: normal, warn and error.
 */
using UnityEngine;
using UnityEngine.UI;

namespace epoching.easy_debug_on_the_phone
{
    public enum ColorType
    {
        normal,
        warn,
        error
    }
}
