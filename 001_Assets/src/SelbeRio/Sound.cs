// The maker's runtime library, SelbeRio.Sound, written from its callers: sound effects as AudioSources on one object.
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRio.Sound
{
    /// <summary>
    /// Wraps one AudioSource that SoundManager added to its own object; Play starts that source,
    /// and SoundManager.reset destroys it.
    /// </summary>
    public class SoundClip
    {
        internal readonly AudioSource source;

        internal SoundClip(AudioSource source)
        {
            this.source = source;
        }

        public void Play() => source.Play();
    }

    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Created on first use by getInstance, on a new object named "SoundManager"; reset only
        /// reads it and never creates one.
        /// </summary>
        static SoundManager instance;
        readonly List<SoundClip> sounds = new List<SoundClip>();

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            }
            return instance;
        }

        /// <summary>Forgets every sound.</summary>
        public static void reset()
        {
            // With no manager yet there is nothing to forget, and reset does not create one.
            if (instance == null) return;
            // Only the AudioSource components are destroyed; the manager object stays, ready for
            // the next addSound.
            foreach (SoundClip sound in instance.sounds) Destroy(sound.source);
            instance.sounds.Clear();
        }

        public SoundClip addSound(AudioClip clip, string group)
        {
            // Each call adds its own AudioSource, so two sounds built from the same clip can play
            // at the same time.
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            SoundClip sound = new SoundClip(source);
            sounds.Add(sound);
            return sound;
        }

        public void Play(SoundClip sound) => sound.Play();
    }
}

namespace SelbeRio.Audio
{
}
