/*
 * 用来播放音效的类
 */
using UnityEngine;
using System;
using Zero.TelnoLio.Utils;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Game
{
    public class AudioItem : LoadGoItem
    {
        /// <summary>
        /// Shared root object. Init parents the music, sound-effect and cache objects under it, and
        /// each AudioItem adds its AudioSource to the music or sound-effect child.
        /// </summary>
        private static GameObject _pool;
        private static GameObject _music;
        private static GameObject _soundFx;
        private static GameObject _cache;

        private AudioClip _clip = null;
        private AudioSource _channel = null;
        private bool _playAfterLoad = true;

        public AudioClip clip
        {
            get { return _clip; }
        }

        private bool _forceDispose = false;

        public bool ForceDispose
        {
            get { return _forceDispose; }
            set { _forceDispose = value; }
        }

        public static void Init()
        {
            // Each object is created only if it is missing. Init must run before any AudioItem is
            // constructed, or the constructor finds no channel object.
            if (_pool == null) _pool = new GameObject();
            if (_music == null) _music = new GameObject();
            if (_soundFx == null) _soundFx = new GameObject();
            if (_cache == null) _cache = new GameObject();

            InitGoPos(_pool);
            InitGoPos(_music, _pool);
            InitGoPos(_soundFx, _pool);
            InitGoPos(_cache, _pool);

            // The listener sits on the pool root. DontDestroyOnLoad on the root keeps its children
            // and their AudioSources alive across scene loads.
            _pool.AddComponent<AudioListener>();

            GameObject.DontDestroyOnLoad(_pool);
        }
        /// <summary>
        /// A root object (no parent) is left untouched. Children are placed at the world origin
        /// with unit scale.
        /// </summary>
        private static void InitGoPos(GameObject go, GameObject parentGo=null)
        {
            if(parentGo != null)
            {
                go.transform.SetParent(parentGo.transform);
                go.transform.position = Vector3.zero;
                go.transform.localScale = Vector3.one;
            }
        }
        /// <summary>
        /// 设置音效，音乐时，请逐一调用set方法。
        /// </summary>
        /// <param name="channel_type"></param>
        public AudioItem(int channel_type) : base(null, null, null, null)
        {
            // The base item gets no path or callbacks; Play supplies the path later. Type 1 adds a
            // source to the music object and type 2 to the sound-effect object. Any other value,
            // or a missing object, only logs an error and leaves _channel null, which turns every
            // later channel operation into a no-op.
            if (channel_type == 1 && _music != null)
            {
                _channel = _music.AddComponent<AudioSource>();
            }
            else if (channel_type == 2 && _soundFx != null)
            {
                _channel = _soundFx.AddComponent<AudioSource>();
            }
            else
            {
                ZLogger.Error("没有对应的Channel类型：{0}", channel_type);
            }
            // The defaults start at volume 0, so nothing is audible until SetChannelVo or volume
            // sets a level.
            ResetChannelSetting();
        }

        /// <summary>
        /// 覆写OK方法
        /// </summary>
        protected override void _OK()
        {
            // Because _go stays null, the base Destroy step only releases the resource reference
            // and never destroys the shared clip.
            _go = null; //这里不调用base._OK()就不用实例化对象了。      
            // The loaded resource is used as a clip. If it is not an AudioClip, the cast yields
            // null and nothing is assigned or played.
            _clip = _item.res as AudioClip;
            if (_success != null)
            {
                _success(_clip);
            }

            if (_clip != null && _channel != null)
            {
                _channel.clip = _clip;

                // Whether the clip plays here depends on the flag set through SetChannelVo, which
                // is true by default.
                if (_playAfterLoad) _channel.Play();
            }
        }

        public override void Dispose()
        {
            _clip = null;
            if (_channel != null)
            {
                // The AudioSource component is removed immediately. After that, the base Dispose
                // cancels any pending load and releases the loaded resource.
                GameObject.DestroyImmediate(_channel);
                _channel = null;
            }

            base.Dispose();

            // With ForceDispose set, the resource is also deleted from ResManager by path once the
            // reference has been released.
            if (_forceDispose && !String.IsNullOrEmpty(_path))
            {
                ResManager.Instance.DelRes(_path);
            }
        }

        /// <summary>
        /// Releases the current load for a new Play without destroying the channel. The resource is
        /// deleted only when the new path differs, so playing the same clip again does not delete
        /// the resource it is about to load.
        /// </summary>
        private void _dispose(string clipPath)
        {
            base.Dispose();

            if (_forceDispose && !String.IsNullOrEmpty(_path) && clipPath != _path)
            {
                ResManager.Instance.DelRes(_path);
            }
        }


        /// <summary>
        /// 进行默认设置
        /// </summary>
        public void ResetChannelSetting()
        {
            if (_channel != null)
            {
                _channel.playOnAwake = false;
                _channel.loop = false;
                _channel.spatialBlend = 0;
                _channel.volume = 0;
                _channel.dopplerLevel = 0;
            }
        }

        /// <summary>
        /// 设置加载后是否播放、音量以及是否循环
        /// </summary>
        /// <param name="playAfterLoad"></param>
        /// <param name="volume"></param>
        /// <param name="isLoop"></param>
        public void SetChannelVo(bool playAfterLoad, float volume, bool isLoop)
        {
            _playAfterLoad = playAfterLoad;
            if (_channel != null)
            {
                _channel.volume = volume;
                _channel.loop = isLoop;
            }
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="clipPath"></param>
        public void Play(string clipPath)
        {
            // An empty or null path returns at once, leaving the channel and the current clip as
            // they were.
            if (String.IsNullOrEmpty(clipPath)) return;
            _clip = null;

            // For example, Play("a") then Play("b"): the second call cancels the load of "a" if it
            // is still pending, or else releases its reference. It then deletes "a" if
            // ForceDispose is set, and loads "b".
            _dispose(clipPath);
            // base.Dispose inside _dispose marks the item disposed and clears the callbacks.
            // StartLoad returns early while the item is disposed, so the flag must be reset before
            // the new path is loaded.
            _isDispose = false;
            _path = clipPath;
            StartLoad();
        }

        /// <summary>
        /// 重播
        /// </summary>
        public void Replay()
        {
            if (_channel != null)
            {
                // Calling Stop before Play restarts the clip from its beginning, even if it is
                // already playing.
                _channel.Stop();
                _channel.Play();
            }
        }

        /// <summary>
        /// 播放停止
        /// </summary>
        public void Stop()
        {
            if (_channel != null)
            {
                _channel.Stop();
            }
        }

        /// <summary>
        /// 是否正在播放
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (_channel == null)
                    return false;

                return _channel.isPlaying;
            }
        }

        /// <summary>
        /// 是否在加载中
        /// </summary>
        public bool isLoading
        {
            get
            {
                // Reports the base loading flag, which is true from StartLoad until the load
                // result arrives or Cancel runs.
                return _loading;
            }
        }

        /// <summary>
        /// 是否暂停
        /// </summary>
        public bool pause
        {
            set
            {
                if (_channel != null)
                {
                    // True pauses and false resumes. With no channel, the value is dropped.
                    if (value)
                        _channel.Pause();
                    else
                        _channel.UnPause();
                }
            }
        }

        /// <summary>
        /// 是否静音
        /// </summary>
        public bool mute
        {
            // Setter only. Like the other setters, it does nothing when there is no channel.
            set
            {
                if (_channel != null)
                {
                    _channel.mute = value;
                }
            }
        }

        /// <summary>
        /// 是否循环
        /// </summary>
        public bool loop
        {
            set
            {
                if (_channel != null)
                    _channel.loop = value;
            }
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        public float volume
        {
            set
            {
                if (_channel != null)
                {
                    _channel.volume = value;
                }
            }
        }
    }
}
