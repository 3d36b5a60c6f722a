using UnityEngine;

namespace BrataRen.Framework.Services {
    /// <summary>
    /// Plays the sound effects under Resources/Audio on one AudioSource. The mute state is kept in
    /// DB; while muted nothing plays.
    /// </summary>
    public class AudioService : IService {
        private AudioSource audioSource;
        private bool isMuted;

        public void Awake() {
            audioSource = new GameObject("Audio").AddComponent<AudioSource>();
        }

        public void Start() {
            isMuted = GameServices.DB.GetBool("muted", false);
        }

        public bool IsMuted() {
            return isMuted;
        }

        public void ToggleAudio() {
            isMuted = !isMuted;
            GameServices.DB.SetBool("muted", isMuted, true);
        }

        public void PlayEffect(string name) {
            PlayEffect(name, 1, 1, false);
        }

        public void PlayEffect(string name, float volume, float pitch, bool loop) {
            if (isMuted) {
                return;
            }
            audioSource.clip = Resources.Load<AudioClip>("Audio/" + name);
            audioSource.volume = volume;
            audioSource.pitch = pitch;
            audioSource.loop = loop;
            audioSource.Play();
        }

        public void Destroy() { }
    }
}
