/*
 * Singleton that plays sounds through one AudioSource, added in Awake. The one-shot methods build
 * a path from a SoundList prefix and load it through mainManager.LoadAudio, while LoopPlaySound
 * loads from the Resources sound folder.
 */
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    protected AudioSource _thisAudioSource;

    public SoundList _soundList = new SoundList();

    private void Awake()
    {
        base.gameObject.AddComponent<AudioSource>();
        this._thisAudioSource = base.gameObject.GetComponent<AudioSource>();
    }

    private void Start()
    {
    }

    public void PlaySystemSound(string _soundName)
    {
        AudioClip audioClip = MonoSingleton<mainManager>.Instance.LoadAudio(this._soundList._systemPath + _soundName);
        // A missing clip is skipped instead of played.
        if (audioClip)
        {
            this._thisAudioSource.PlayOneShot(audioClip);
        }
    }

    public void PlayEffectSound(string _soundName)
    {
        // The literal text "null", not a null reference, marks an entry with no sound.
        if (_soundName == "null")
        {
            return;
        }
        AudioClip clip = MonoSingleton<mainManager>.Instance.LoadAudio(this._soundList._effectPath + _soundName);
        this._thisAudioSource.PlayOneShot(clip);
    }

    public void PlayEffectSound(AudioClip _Clip)
    {
        if (_Clip == null)
        {
            return;
        }
        this._thisAudioSource.PlayOneShot(_Clip);
    }

    public void LoopPlaySound(string _soundName)
    {
        // Looping uses the same source as the one-shots, so this clip replaces any earlier looping
        // clip.
        this._thisAudioSource.loop = true;
        this._thisAudioSource.clip = Resources.Load<AudioClip>("sound/" + _soundName);
        this._thisAudioSource.Play();
    }
}
