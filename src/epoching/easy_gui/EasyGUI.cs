/*
 * Declares two callback delegate types: one parameterless, one taking a single string.
 */
using UnityEngine;
using UnityEngine.UI;


namespace epoching.easy_gui
{
    public delegate void Handler();
    public delegate void hander_one_argument(string str);
}
