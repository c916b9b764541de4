/*
 * Plays the game's sound effects through one AudioSource, exposed as the static Instance that
 * Awake sets. Awake picks the active theme from the audio preset in GeneralGameData, and PlayClip
 * and PlayClipLooped both route through PlayClipPitched after cancelling this component's
 * coroutines. isBusy lets callers wait while a clip plays or a queued clip waits.
 * SetSaveFileSounds loads team callout audio from file paths and replaces buzzClip entries when
 * each load finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System;

public class AudioManagerScript : MonoBehaviour
{
    public AudioClip openingClip;
    public AudioClip[] teamIntroClip;
    public AudioClip boardRevealClip;
    public AudioClip randomTeamSelect;
    public AudioClip[] buzzClip;
    public AudioClip squareSelectClip;

    public AudioTheme[] audioThemes;
    public AudioTheme activeTheme;

    public AudioClip correctAnswerClip;
    public AudioClip incorrectAnswerClip;

    public AudioClip ringInTimerOverClip;
    public AudioClip answerTimerOverClip;

    public AudioClip bonusClip;
    public AudioClip finalClip;

    public AudioClip[] teamWinClip;
    public AudioClip endFanfare;

    public AudioSource player;

    //////SAVE FILE SOUNDS
    public void SetSaveFileSounds(MonoBehaviour mono)
    {
        // Each non-null callout path starts a load on the given MonoBehaviour, and a successful
        // load replaces buzzClip at the same index, so buzzClip must be at least as long as
        // TeamCalloutPaths.
        for(int i = 0; i < GeneralGameData.Instance.TeamCalloutPaths.Length; ++i)
        {
            if(GeneralGameData.Instance.TeamCalloutPaths[i] != null)
            {
                //Save i for the closure
                int temp = i;

                mono.StartCoroutine(SetAudioClip(GeneralGameData.Instance.TeamCalloutPaths[temp], (UnityWebRequest clip) => { 
                    if(clip != null)
                    {
                        buzzClip[temp] = DownloadHandlerAudioClip.GetContent(clip);
                    }
                }));
            }
        }
    }

    //////MANAGER JUNK
    public static AudioManagerScript Instance;

    public bool queuedClip;
    public bool repeatingSound;

    /// <summary>
    /// Reports busy while the source is playing, while QueuePlaySound is waiting, or while the
    /// repeatingSound flag is set elsewhere.
    /// </summary>
    public bool isBusy() 
    {
        if (player.isPlaying || queuedClip || repeatingSound)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    private void Awake()
    {
        // GeneralGameData.Instance must already exist when Awake runs, because its audioPreset is
        // cast to an int and used as an index into audioThemes.
        SetTheme();
        player = GetComponent<AudioSource>();
        Instance = this;

        queuedClip = false;
    }

    public void SetTheme()
    {
        activeTheme = audioThemes[(int)GeneralGameData.Instance.audioPreset];
    }

    public void PlayClip(AudioClip clip)
    {
        // StopAllCoroutines cancels any StartFade or QueuePlaySound running on this component, so
        // an older fade cannot later stop or quiet the new clip.
        StopAllCoroutines();
        player.loop = false;
        PlayClipPitched(clip, 1);
    }

    public void PlayClipLooped(AudioClip clip)
    {
        StopAllCoroutines();
        player.loop = true;
        PlayClipPitched(clip, 1);
    }

    /// <summary>
    /// Lerps the volume from its current level to the target over duration seconds; with duration 2
    /// and target 0, the volume is half the start level after 1 s. It then stops playback, restores
    /// the starting volume and turns looping off, so the next clip plays at full level.
    /// </summary>
    public IEnumerator StartFade(float duration, float targetVolume)
    {
        // store the audio source current volume level (this will be each audio sources's initial volume level)
        float currentTime = 0;
        float start = player.volume;
        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            player.volume = Mathf.Lerp(start, targetVolume, currentTime / duration);
            yield return null;
        }
        player.Stop();
        player.volume = start;
        player.loop = false;
        yield break;
    }

    public void PlayClipPitched(AudioClip clip, float pitch)
    {
        player.pitch = pitch;
        player.Stop();
        player.clip = clip;
        player.Play();
    }

    public void StopClip()
    {
        player.Stop();
    }

    public delegate IEnumerator DelegateMethod();

    /// <summary>
    /// Waits until the source stops, then starts the given routine as a coroutine on this
    /// component.
    /// </summary>
    public IEnumerator WaitForSound(DelegateMethod routine)
    {
        yield return new WaitUntil(() => { return (player.isPlaying == false); });
        StartCoroutine(routine());
    }

    /// <summary>
    /// queuedClip stays true while waiting, so isBusy reports busy even in the gap before the
    /// queued clip starts.
    /// </summary>
    public IEnumerator QueuePlaySound(AudioClip clip)
    {
        queuedClip = true;
        yield return new WaitUntil(() => { return (player.isPlaying == false); });
        PlayClip(clip);
        queuedClip = false;
    }

    public DelegateMethod routine;
    private IEnumerator coroutine;

    //Loads an audio clip from the file system and hands the request to the callback, or null when it fails
    public IEnumerator SetAudioClip(string filePath, Action<UnityWebRequest> callback)
    {
        // new Uri needs an absolute path or URI; a relative path throws UriFormatException.
        Uri uri = new Uri(filePath);

        using UnityWebRequest wr = UnityWebRequestMultimedia.GetAudioClip(uri, AudioType.UNKNOWN);
        yield return wr.SendWebRequest();
        // The request is disposed by the using declaration when this coroutine ends, so the
        // callback must read the clip before it returns, as SetSaveFileSounds does.
        if (wr.isNetworkError || wr.isHttpError)
        {
            Debug.Log(wr.error);
            callback(null);
        }
        else
        {
            callback(wr);
        }
    }
}
