// Stand-in for UnityEngine.Video: a VideoPlayer that keeps its source and plays in stand-in time;
// no frame is decoded or drawn.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public sealed class VideoPlayer : Behaviour
    {
        float m_StartedAt;
        double m_Time;
        public VideoSource source { get; set; }
        public string url { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Settable here, unlike Unity, where length is read-only and comes from the prepared clip.
        /// </summary>
        public double length { get; set; }
        public double time
        {
            get { return isPlaying ? m_Time + (Time.time - m_StartedAt) : m_Time; }
            set { m_Time = value; m_StartedAt = Time.time; }
        }
        public void Prepare() { isPrepared = true; }
        public void Play() { isPrepared = true; m_StartedAt = Time.time; isPlaying = true; }
        public void Pause() { m_Time = time; isPlaying = false; }
        public void Stop() { m_Time = 0; isPlaying = false; }
    }
}
