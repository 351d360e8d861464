/*
 * Plays a clip picked by group key and index through the object's first AudioSource, moved to the
 * given position, with the settings' volume and pitch; Exposed makes the instance reachable
 * through main.
 */
using System;
using UnityEngine;

namespace RD.Utility.Systems.AudioManager
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioManager : Exposed<AudioManager>
    {
        [SerializeField] private AudioGroup[] _groups;

        public void PlayAudio(string key, int index, Vector3 position, AudioSettings settings)
        {
            var source = GetComponent<AudioSource>();
            source.transform.position = position;
            // An unknown key makes Array.Find return null and this line throw.
            source.clip = Array.Find(_groups, group => group.Key == key).Clips[index];
            source.volume = settings.Volume;
            source.pitch = settings.Pitch;
            source.Play();
        }

        [Serializable]
        public class AudioGroup
        {
            public string Key;
            public AudioClip[] Clips;
        }

        [Serializable]
        public class AudioSettings
        {
            public float Volume = 1f;
            public float Pitch = 1f;
        }
    }
}
