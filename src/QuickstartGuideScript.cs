/*
 * Opens the named PDF in the streaming assets folder through Process.Start, skipping it when no
 * name is set.
 */
using UnityEngine;
using System.IO;
using System.Diagnostics;

public class QuickstartGuideScript : MonoBehaviour
{
    public string quickStartPDF;

    public void LaunchGuide()
    {
        if (quickStartPDF != null)
        {
            Process.Start(Path.Combine(Application.streamingAssetsPath, quickStartPDF));
        }
    }
}
