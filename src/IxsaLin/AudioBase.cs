/*
 * Holds per-clip playback settings such as volume, name and loop flag, next to the AudioSource it
 * caches from its own GameObject in Awake.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace IxsaLin
{
    //音乐播放器
    public class AudioBase : MonoBehaviour
    {
        [HideInInspector] public AudioSource _audiosource;
        [HideInInspector] public float _volume;              //音乐音量，有些音乐想独立控制音量，如果提供就用它的音量
        [HideInInspector] public string _name;
        [HideInInspector] public bool Loop;
        private void Awake()
        {
            _audiosource = transform.GetComponent<AudioSource>();
        }
    }
}
