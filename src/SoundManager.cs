/*
 * Keeps one persistent sound player for BGM and SE clips, looked up by clip name. A single looping
 * BGM source plays one track at a time. SE sources are reused when idle and grown up to MaxSE. All
 * playback is skipped while the global sound flag is off.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;




public class SoundManager : SingletonMono<SoundManager>
{

    public List<AudioClip> BGMList;
    public List<AudioClip> SEList;

    public int MaxSE = 10;

    private AudioSource bgmSource;
    private List<AudioSource> seSources;

    private Dictionary<string, AudioClip> bgmDict;
    private Dictionary<string, AudioClip> seDict;

    public void Awake()
    {
        // A second instance removes only this component and returns, keeping the first one's
        // sources.
        if (this != SoundManager.Instance)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // Adds a listener when no enabled AudioListener exists, including when there are none at
        // all.
        if (FindObjectsOfType(typeof(AudioListener)).All(o => !((AudioListener)o).enabled))
        {
            gameObject.AddComponent<AudioListener>();
        }

        bgmSource = gameObject.AddComponent<AudioSource>();
        seSources = new List<AudioSource>();

        bgmDict = new Dictionary<string, AudioClip>();
        seDict = new Dictionary<string, AudioClip>();

        System.Action<Dictionary<string, AudioClip>, AudioClip> addClipDict = (dict, c) =>
        {
            // Duplicate clip names keep the first clip in the list.
            if (!dict.ContainsKey(c.name))
            {
                dict.Add(c.name, c);
            }
        };

        BGMList.ForEach(bgm => addClipDict(bgmDict, bgm));
        SEList.ForEach(se => addClipDict(seDict, se));
    }

    public void PlaySE(string seName)
    {
        // The flag is checked first, so an unknown name throws only while sound is on.
        if (!GlobalData.GetSoundFlag())
        {
            return;
        }

        if (!seDict.ContainsKey(seName))
        {
            throw new System.ArgumentException(seName + " not found", "seName");
        }
        var s = seSources.FirstOrDefault(s1 => !s1.isPlaying);
        if (s == null)
        {
            // When all MaxSE sources are busy, the new effect is dropped and a log line is
            // written.
            if (seSources.Count >= MaxSE)
            {
                Debug.Log("SE AudioSource is full");
                return;
            }
            s = gameObject.AddComponent<AudioSource>();
            seSources.Add(s);
        }

        s.volume = 0.8f;
        s.clip = seDict[seName];
        s.Play();
    }

    public void StopSE()
    {
        seSources.ForEach(s => s.Stop());
    }

    public void PlayBGM(string bgmName)
    {
        if (!GlobalData.GetSoundFlag())
        {
            return;
        }
        if (!bgmDict.ContainsKey(bgmName))
        {
            throw new System.ArgumentException(bgmName + " not found", "bgmName");
        }

        // Asking for the clip already set does not restart it. StopBGM clears the clip, so the
        // next request plays again.
        if (bgmSource.clip == bgmDict[bgmName])
        {
            return;
        }

        bgmSource.Stop();
        bgmSource.clip = bgmDict[bgmName];
        bgmSource.loop = SoundHelper.GetLoopBGMFlag(bgmName);
        bgmSource.Play();
    }

    public void StopBGM()
    {
        bgmSource.Stop();
        bgmSource.clip = null;
    }

    //BGMだけ再生を止める
    public void PauseBGM()
    {
        bgmSource.Pause();
    }

    //BGMの止めていた再生を始める
    public void PuaseBGMPlay()
    {
        bgmSource.Play();
    }


}
