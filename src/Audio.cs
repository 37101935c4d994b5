/*
 * Plays background music and one-shot sound effects from clips under the Audio resources folder,
 * using two AudioSources that Awake adds to this singleton's object. Their starting volumes come
 * from player data stored on a 0 to 100 scale, so a stored 80 becomes 0.8.
 */
using UnityEngine;

public class Audio : Singleton<Audio>
{
    private AudioSource m_Music;
    private AudioSource m_Sound;
    private string ResourceDir = "Audio";
    public override void Awake()
    {
        base.Awake();
        m_Music = gameObject.AddComponent<AudioSource>();
        m_Music.playOnAwake = false;
        m_Music.loop = true;
        m_Music.volume = Singleton<Game>.Instance.PlayerData.MusicVolume / 100f;
        m_Sound = gameObject.AddComponent<AudioSource>();
        m_Sound.volume = Singleton<Game>.Instance.PlayerData.SoundVolume / 100f;
    }




    public float MusicVolume { get { return m_Music.volume; } }

    public float SoundVolume { get { return m_Sound.volume; } }

    public void SetMusicVolume(float v)
    {
        m_Music.volume = v;
    }

    public void SetSoundVolume(float v)
    {
        m_Sound.volume = v;
    }


    public void PlayMusic(string audioName)
    {
        // A request for the clip name already set leaves the music running instead of restarting
        // it; StopMusic clears the clip so that the next call loads it again.
        string clipname = m_Music.clip == null ? string.Empty : m_Music.clip.name;
        if (clipname != audioName)
        {
            string path = ResourceDir + "/" + audioName;
            AudioClip clip = Resources.Load<AudioClip>(path);
            if (clip != null)
            {
                m_Music.clip = clip;
                m_Music.Play();
            }
            else
            {
                Debug.Log(path + "=null");
            }
        }
    }

    public void StopMusic()
    {
        m_Music.Stop();
        m_Music.clip = null;
    }

    public void PlaySound(string audioName)
    {
        string path = string.IsNullOrEmpty(ResourceDir) ? string.Empty : ResourceDir + "/" + audioName;
        AudioClip clip = Resources.Load<AudioClip>(path);
        // PlayOneShot lets several sounds overlap on one source without changing its clip.
        m_Sound.PlayOneShot(clip);
    }
}
