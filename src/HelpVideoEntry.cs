/*
 * Holds one help video row from split text: an integer index, a description and a URL with
 * trailing CR and LF removed.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpVideoEntry
{
    public int index;
    public string description;
    public string URL;
    public string redirectURL;

    public HelpVideoEntry(string[] text)
    {
        index = Int32.Parse(text[0]);
        description = text[1];
        URL = text[2];
        URL = URL.TrimEnd('\r', '\n');
    }
}
