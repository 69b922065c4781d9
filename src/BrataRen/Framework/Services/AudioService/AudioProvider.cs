using BrataRen.Framework.Services.Database;
using UnityEngine;

namespace BrataRen.Framework.Services.AudioService
{
    /// <summary>
    /// One mute switch kept in the store; effects are the AudioData asset's clips, played through
    /// an AudioSource on a host object made on first use.
    /// </summary>
    public class AudioProvider : IAudio
    {
        const string MUTED_KEY = "audio_muted";
        AudioData audioData;
        AudioSource source;

        public void Awake() { }
        public void Start() { }
        public void Destroy() { }

        public bool IsMuted()
        {
            return GameServices.DB.GetBool(MUTED_KEY, false);
        }

        public void ToggleAudio()
        {
            ((IWDataStore)GameServices.DB).SetBool(MUTED_KEY, !IsMuted(), true);
        }

        public void PlayEffect(string effect)
        {
            if (IsMuted())
                return;
            if (audioData == null)
                audioData = Resources.Load<AudioData>("AudioData");
            AudioClip clip = audioData.GetEffectClip(effect);
            if (clip == null)
                return;
            if (source == null)
                source = new GameObject("AudioProvider").AddComponent<AudioSource>();
            source.PlayOneShot(clip);
        }
    }
}
