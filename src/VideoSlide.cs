using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;

public interface ScrubBarInfterface
{
    bool scrubbing { get; set; }
    void ScrubVideo(float position);
}

/// <summary>
/// Plays a video slide's video, which sits beside the game package, in the part of the screen its
/// barcode gives (fractions of the screen: x, y, width, height).
/// </summary>
public class VideoSlide : MonoBehaviour, ScrubBarInfterface
{
    public static VideoSlide Instance;
    public VideoPlayer videoPlayer;
    public RectTransform videoRect;
    public bool scrubbing { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void GetVideoFile(string fileName)
    {
        string folder = Path.GetDirectoryName(PlayerPrefs.GetString("FileName"));
        string path = Directory.GetFiles(folder, fileName + "*").FirstOrDefault();
        if (path == null)
        {
            Debug.LogWarning("Video not found: " + fileName);
            return;
        }
        videoPlayer.url = path;
        videoPlayer.Play();
    }

    public void SetVideoSize(float x, float y, float width, float height)
    {
        RectTransform screen = (RectTransform)videoRect.parent;
        videoRect.anchoredPosition = new Vector2(x * screen.rect.width, -y * screen.rect.height);
        videoRect.sizeDelta = new Vector2(width * screen.rect.width, height * screen.rect.height);
    }

    public void ScrubVideo(float position)
    {
        scrubbing = true;
        videoPlayer.time = position * videoPlayer.length;
    }
}
