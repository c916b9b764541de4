/*
 * Lists the two audio presets, Standard and Humorous.
 */
using UnityEngine;
using UnityEngine.UI;

public enum AudioPresetTypes
{
    Standard,
    Humorous
}
