/*
 * Mutes or restores the music and sound-effect groups of one AudioMixer and saves each choice
 * through PlayerPrefsManager. Both switches use the same two levels, 0 dB for full volume and -80
 * dB for silence.
 */
using UnityEngine.Audio;

public class AudioManager
    {
        private AudioMixer _audioMixer;

        public AudioManager(AudioMixer audioMixer)
        {
            _audioMixer = audioMixer;
        }

        /// <summary>
        /// The name "musicVolume" must match a parameter exposed on the mixer. The same pattern
        /// applies to "sfxVolume" in SFXSwitch.
        /// </summary>
        public void MusicSwitch(bool isOn)
        {
            if (isOn)
            {
                _audioMixer.SetFloat("musicVolume", 0f);
                PlayerPrefsManager.TurnOnMusic();
            }
            else
            {
                _audioMixer.SetFloat("musicVolume", -80f);
                PlayerPrefsManager.TurnOffMusic();
            }
        }

        public void SFXSwitch(bool isOn)
        {

            if (isOn)
            {
                _audioMixer.SetFloat("sfxVolume", 0f);
                PlayerPrefsManager.TurnOnSFX();
            }
            else
            {
                _audioMixer.SetFloat("sfxVolume", -80f);
                PlayerPrefsManager.TurnOffSFX();
            }
        }
    }
