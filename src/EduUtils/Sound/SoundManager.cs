using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// Holds the game's sounds in named layers ("SFX", "VOICE", and a default one) and plays them
    /// through AudioSources on an object kept across scene loads, made when first needed.
    /// </summary>
    public class SoundManager
    {
        private const string DefaultLayer = "DEFAULT";

        private static SoundManager instance;

        private readonly Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer>();

        /// <summary>
        /// The sounds started and not yet replaced, each with an AudioSource of its own; a source
        /// that has finished is taken for the next sound.
        /// </summary>
        private readonly List<AudibleSound> sounds = new List<AudibleSound>();

        private GameObject player;

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new SoundManager();
            }
            return instance;
        }

        /// <summary>
        /// Drops the sounds added so far, as each scene adds its own; sounds already playing go on.
        /// </summary>
        public static void reset()
        {
            foreach (SoundLayer layer in getInstance().layers.Values)
            {
                layer.sounds.Clear();
            }
        }

        /// <summary>
        /// The layer of that name, made the first time it is asked for.
        /// </summary>
        public SoundLayer getLayerByName(string name)
        {
            if (!layers.TryGetValue(name, out SoundLayer layer))
            {
                layer = new SoundLayer();
                layers.Add(name, layer);
            }
            return layer;
        }

        public SoundClip addSound(AudioClip clip)
        {
            return addSound(clip, DefaultLayer);
        }

        public SoundClip addSound(AudioClip clip, string layer)
        {
            return Add(clip, getLayerByName(layer));
        }

        public void addSounds(AudioClip[] clips, SoundLayer layer)
        {
            foreach (AudioClip clip in clips)
            {
                Add(clip, layer);
            }
        }

        public AudibleSound Play(SoundClip clip)
        {
            KeepPlayer();
            AudibleSound finished = sounds.Find(s => !s.source.isPlaying);
            AudioSource source;
            if (finished != null)
            {
                sounds.Remove(finished);
                source = finished.source;
                finished.source = null;
            }
            else
            {
                source = player.AddComponent<AudioSource>();
            }

            source.clip = clip.clip;
            source.volume = clip.RelativeVolume;
            source.Play();
            AudibleSound sound = new AudibleSound(clip, source);
            sounds.Add(sound);
            return sound;
        }

        public bool IsPlaying(SoundClip clip)
        {
            KeepPlayer();
            return sounds.Exists(s => s.clip == clip && s.source.isPlaying);
        }

        public void StopAll()
        {
            KeepPlayer();
            foreach (AudibleSound sound in sounds)
            {
                sound.source.Stop();
            }
        }

        private SoundClip Add(AudioClip clip, SoundLayer layer)
        {
            SoundClip sound = new SoundClip(clip);
            layer.sounds.Add(sound);
            return sound;
        }

        /// <summary>
        /// Makes the object holding the AudioSources, again if it was destroyed; the sounds that
        /// played on the old one are forgotten.
        /// </summary>
        private void KeepPlayer()
        {
            if (player == null)
            {
                player = new GameObject("SoundManager");
                Object.DontDestroyOnLoad(player);
                sounds.Clear();
            }
        }
    }
}
