/*
 * Plays sounds by name. The first request for a name creates a child GameObject with an
 * AudioSource and an AudioBase, loads the clip from Resources, and reuses that object afterwards.
 * Volume and loop are applied again on every play, and stopping is done by name or for all sounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxsaLin
{
    /// <summary>
    /// 音乐管理：每个声音一个 AudioBase，片段从 Resources/文件夹/名字 读取
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        public static AudioManager Instance
        {
            get { return instance; }
        }

        private readonly List<AudioBase> m_audios = new List<AudioBase>();

        public void PlayMusic(string _name, string folder, float volume, bool loop)
        {
            // The lookup uses only the name, so a later call with a different folder still plays
            // the clip loaded the first time.
            AudioBase audio = m_audios.Find(a => a._name == _name);
            if (audio == null)
            {
                GameObject go = new GameObject(_name);
                go.transform.parent = transform;
                go.AddComponent<AudioSource>();
                audio = go.AddComponent<AudioBase>();
                audio._name = _name;
                // Resources.Load gives null for a missing clip, and the sound then plays nothing.
                audio._audiosource.clip = Resources.Load<AudioClip>(folder + "/" + _name);
                m_audios.Add(audio);
            }
            audio._volume = volume;
            audio.Loop = loop;
            audio._audiosource.volume = volume;
            audio._audiosource.loop = loop;
            audio._audiosource.Play();
        }

        public void PlayMusic(string _name, string folder, bool loop)
        {
            // Plays at full volume.
            PlayMusic(_name, folder, 1f, loop);
        }

        public void StopAudio(string _name)
        {
            // Stopping a name that was never played does nothing.
            AudioBase audio = m_audios.Find(a => a._name == _name);
            if (audio != null)
            {
                audio._audiosource.Stop();
            }
        }

        public void StopAllAudio()
        {
            foreach (AudioBase audio in m_audios)
            {
                audio._audiosource.Stop();
            }
        }
    }
}
