/*
 * Plays background music and sound effects through one scene component that other code reaches by
 * its static Instance. Music uses one AudioSource created in Awake. Effects use AudioSources
 * pooled per sound URL in m_dicSoundAudio, which are either the manager's own second source or
 * sources added to a target GameObject. Clips are cached by URL in m_dicAudioClip; an uncached
 * clip is fetched with ResourceManager.DownLoadBundle and played from the download callback. Each
 * cached URL also has a last-use time and a per-scene record, and ClearTimeOutModel uses these to
 * unload clips that have gone unused.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Engine
{
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Returns the component stored by Awake, so it is null until a SoundManager has awoken,
        /// and each later Awake replaces it.
        /// </summary>
        public static SoundManager Instance
        {
            get { return instance; }
        }

        public static SoundManager GetInstance()
        {
            return Instance;
        }

        private GameObject musicGO;
        private AudioSource _musicAudioSource; //背景声音的播放

        private float loopDuration = 3;
        private bool fadeInOut = true;//背景声音是否淡入淡显

        /// <summary>
        /// Second source on the manager itself. PlaySound uses it for every effect that has no
        /// target GameObject.
        /// </summary>
        private AudioSource _mainCamerSoundSource;
        private float _soundPitch = 1.0f;
        private float _soundVolume = 1.0f;  //音效音量
        /// <summary>
        /// Overwritten by each PlaySound call, so SoundVolume reflects the most recent effect's
        /// configured volume. For example, 1.0 * 0.5 gives 0.5.
        /// </summary>
        private float _soundRateVolume = 1.0f; //配置文件中的音量修改频率

        private float _musicVolume = 0.4f; //背景声音音量
        /// <summary>
        /// Set from the volume argument of each PlayMusicByGameObject call and multiplied into
        /// MusicVolume.
        /// </summary>
        private float _musicRateVolume = 1.0f; //配置文件中的音量修改频率

        private bool _isPlaySound = true;  

        /// <summary>
        /// Maps a sound URL to the sources that play it. PlaySound adds one source for each new
        /// target GameObject, and OnSoundDownLoaded searches this list.
        /// </summary>
        Dictionary<string, List<AudioSource>> m_dicSoundAudio = null;

        private AudioListener m_kAudioListener = null;

        private Dictionary<string, AudioClip> m_dicAudioClip = null;
        /// <summary>
        /// Last-use time per clip URL. ClearTimeOutModel unloads a clip once this time plus
        /// GameConfig.WAIT_TIME minutes has passed. Setting the time one day ahead keeps the clip
        /// loaded.
        /// </summary>
        private Dictionary<string, DateTime> m_dicAudioClipUseTime = null;

        /// <summary>
        /// 场景中使用的声音
        /// </summary>
        private Dictionary<int, List<string>> m_dicSceneSoundList = null;

        /// <summary>
        /// CurObj, isLoop and soundSource are shared between PlaySound and OnSoundDownLoaded; the
        /// download callback rewrites the first two before playing.
        /// </summary>
        GameObject CurObj = null;
        bool isLoop = false;
        /// <summary>
        /// Source of the effect last started. StopSoundAudio and DownLittleVolume act only on this
        /// source.
        /// </summary>
        AudioSource soundSource = null;

        private static SoundManager instance;
        private AudioSource m_playAudioSource;

        /// <summary>
        /// Gate checked by PlaySound and set from system settings in UpdateSystemSetSound.
        /// </summary>
        private bool m_isPlaySound = true;
        private bool isPlaySound {
            get { return m_isPlaySound; }
            set { m_isPlaySound = value; }
        }

        /// <summary>
        /// Every other method relies on the dictionaries and the two sources created here. The
        /// settings event listener lets later setting changes switch music and effects on or off.
        /// </summary>
        void Awake()
        {
            instance = this;
            m_dicSoundAudio = new Dictionary<string, List<AudioSource>>();
            m_dicAudioClip = new Dictionary<string, AudioClip>();
            m_dicAudioClipUseTime = new Dictionary<string, DateTime>();
            m_dicSceneSoundList = new Dictionary<int, List<string>>();
            _musicAudioSource = this.gameObject.AddComponent<AudioSource>();
            _musicAudioSource.maxDistance = 15;
            // Effect sources get the same maxDistance and custom rolloff, so music and effects
            // share one distance setup.
            _musicAudioSource.rolloffMode = AudioRolloffMode.Custom;
            _mainCamerSoundSource = this.gameObject.AddComponent<AudioSource>();
            GameDispatcher.AddEventListener(CSharpGameEvent.L2C_UPDATE_SYSTEM_MUSIC, UpdateSystemSetSound);
        }

        /// <summary>
        /// Maps to mute rather than stopping playback, so music keeps its position while muted and
        /// is heard again when unmuted.
        /// </summary>
        public bool isPlayMusic
        {
            get
            {
                return !_musicAudioSource.mute;
            }
            set
            {
                _musicAudioSource.mute = !value;
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// Reuses an existing AudioSource on kGO unless isAdd is true or none exists, in which case
        /// it adds a new one.
        /// </summary>
        private AudioSource AddAudioSource(GameObject kGO, bool isAdd = false)
        {

            if (kGO.GetComponent<AudioSource>() == null)
            {
                return kGO.AddComponent<AudioSource>();
            }
            else
            {
                if (isAdd)
                {
                    return kGO.AddComponent<AudioSource>();
                }
                else
                {
                    return kGO.GetComponent<AudioSource>();
                }
            }
        }


        /// <summary>
        /// The rate volume is stored first, so MusicVolume for this track is _musicVolume * volume
        /// (0.4 * 0.5 = 0.2). A cached clip plays at once; otherwise the clip is downloaded and
        /// played from the callback.
        /// </summary>
        public void PlayMusicByGameObject(string musicName, GameObject kGO, bool loop = true, float volume = 1f, float picth = 1f, bool fadeInOut = true)
        {
            _musicRateVolume = volume;

            if (m_kAudioListener == null)
            {
                m_kAudioListener.Destroy();
                m_kAudioListener = kGO.AddComponent<AudioListener>();
            }

            if (_musicAudioSource == null)
            {
                _musicAudioSource = this.gameObject.AddComponent<AudioSource>();
                _musicAudioSource.maxDistance = 15;
                _musicAudioSource.pitch = picth;
                _musicAudioSource.loop = loop;
                _musicAudioSource.volume = MusicVolume;
                _musicAudioSource.rolloffMode = AudioRolloffMode.Custom;
            }
            else
            {
                // Drops the previous track's clip before the new one is looked up.
                _musicAudioSource.clip = null;
            }


            string musicURL = URLConst.GetMusic(musicName);
            // GetAudioClip also records the URL for the current scene and pushes its last-use time
            // a day ahead.
            AudioClip clip = GetAudioClip(musicURL);
            if (clip != null)
            {
                _musicAudioSource.clip = clip;
                _musicAudioSource.Play();
                _musicAudioSource.pitch = picth;
                _musicAudioSource.loop = loop;
                _musicAudioSource.volume = MusicVolume;
            }
            else
            {
                // fadeInOut is stored in the field only when the clip must be downloaded.
                this.fadeInOut = fadeInOut;


                // The callback caches the clip, then plays it only if the resource reports IsDone
                // and the music source's GameObject is active, the source is enabled and the clip
                // is not null.
                ResourceManager.Instance.DownLoadBundle(musicURL, (obj) =>
                {
                    Resource m_rs = ResourceManager.Instance.GetResource(musicURL.ToString(), false);

                    clip = m_rs.AudioClip;

                    AddAudioClip(musicURL, clip);

                    if (m_rs.IsDone)
                    {
                        // Stops whatever the source started in the meantime before the downloaded
                        // clip is swapped in.
                        _musicAudioSource.Stop();
                        _musicAudioSource.clip = clip;
                        if (_musicAudioSource.gameObject.activeSelf && _musicAudioSource.enabled && _musicAudioSource.clip != null)
                        {
                            _musicAudioSource.Play();
                        }
                        _musicAudioSource.pitch = picth;
                        _musicAudioSource.loop = loop;
                        _musicAudioSource.volume = MusicVolume;
                    }

                    // The bundle is unloaded once the clip has been read out of it; m_dicAudioClip
                    // keeps the clip reference for later calls.
                    m_rs.UnloadAssetBundle();

                }, null, (ushort)90);
            }
        }



        /// <summary>
        /// Takes volume and pitch from the sound config entry.
        /// </summary>
        public void PlayMusic(SoundVo soundVo, bool loop = true, bool fadeInOut = true)
        {
            PlayMusicByGameObject(soundVo.soundName, this.gameObject, loop, soundVo.volume, soundVo.pitch, fadeInOut);
        }
        public void PlayMusic(string musicName, bool loop = true, float pitch = 0.0f, bool fadeInOut = true)
        {
        }

        public void PlayUIBGMusic()
        {
            PlayMusic(DataEntry.soundModel.GetSoundVo("sound_5"));
        }


        /// <summary>
        /// An unknown id logs an error and plays nothing.
        /// </summary>
        public void PlaySoundId(string soundId, uint soundCnt = 1, GameObject kGO = null, bool firstPlay = true, bool loop = false)
        {
            SoundVo soundVO = DataEntry.soundModel.GetSoundVo(soundId);
            if(soundVO == null)
            {
                Logger.LogError("声音 SoundId: " + soundId + "不存在！");
                return;
            }
            PlaySound(soundVO.soundName, soundCnt, kGO,firstPlay, loop,soundVO.volume,soundVO.pitch);
        }

        public void PlaySound(SoundVo soundVo,  uint soundCnt = 1,  GameObject kGO = null, bool firstPlay = true, bool loop = false)
        {
            PlaySound(soundVo.soundName, soundCnt, kGO, firstPlay, loop, soundVo.volume, soundVo.pitch);
        }

        /// <summary>
        /// Rate volume and pitch are stored before the isPlaySound check, so even a call that plays
        /// nothing changes SoundVolume. Names that are empty or "0" are ignored. The method makes
        /// sure kGO has a source in the URL's pool, then loads the clip and plays it.
        /// </summary>
        public void PlaySound(string soundName,  uint soundCnt = 1, GameObject kGO = null, bool firstPlay = true, bool loop = false, float volume = 1f, float picth = 1.0f)
        {
            _soundRateVolume = volume;
            _soundPitch = picth;
            if (!isPlaySound)  //不开启声音
            {
                return;
            }
            string soundURL = URLConst.GetSound(soundName);

            if (soundName == "0" || string.IsNullOrEmpty(soundName))//声音是0不播放
            {
                return;
            }

            // With no target, the effect plays on the manager's own _mainCamerSoundSource.
            if (kGO == null) kGO = this.gameObject;  //没有设定发音结点

            CurObj = kGO;

            isLoop = loop;

            AudioSource m_itemAudioSource;
            {
                // The first use of a URL builds a list of soundCnt entries. On the manager, every
                // entry is the same _mainCamerSoundSource, so soundCnt 3 stores that source three
                // times. On another GameObject, each pass adds a new AudioSource. soundCnt 0
                // stores an empty list, and OnSoundDownLoaded then returns without playing.
                if (!m_dicSoundAudio.ContainsKey(soundURL))
                {
                    List<AudioSource> kList = new List<AudioSource>();
                    for (int i = 0; i < soundCnt; i++)
                    {
                        if (CurObj.Equals(this.gameObject))   //这个声音播放要挂靠，若没有设uSoundPlayer，则播挂在此声音管理器里面的
                        {
                            if(this.gameObject.Equals(kGO))
                            {
                                m_playAudioSource = _mainCamerSoundSource;
                            }

                            if(m_playAudioSource == null)
                            {
                                m_playAudioSource = kGO.GetComponent<AudioSource>();
                            }

                            m_itemAudioSource = m_playAudioSource;
                        }
                        else
                        {
                            m_itemAudioSource = kGO.AddComponent<AudioSource>();
                        }

                        m_itemAudioSource.maxDistance = 15;
                        m_itemAudioSource.rolloffMode = AudioRolloffMode.Custom;
                        m_itemAudioSource.pitch = picth;
                        m_itemAudioSource.volume = SoundVolume;
                        kList.Add(m_itemAudioSource);
                    }

                    m_dicSoundAudio[soundURL] = kList;
                }
                else
                {
                    // On later uses, a destroyed entry is replaced by a new source on kGO, which
                    // then matches kGO. The scan stops at the first source already on kGO; if none
                    // is found, one new source is added for kGO.
                    List<AudioSource> kList = m_dicSoundAudio.GetValue(soundURL);

                    bool isExist = false;
                    for (int i = 0; i < kList.Count; i++)
                    {
                        if (kList[i] == null)
                        {
                            kList[i] = kGO.AddComponent<AudioSource>();
                        }

                        GameObject m_kGO = kList[i].gameObject;
                        if (m_kGO != null)
                        {
                            if (m_kGO.Equals(kGO))
                            {
                                isExist = true;
                                break;
                            }
                        }
                    }

                    if (!isExist)
                    {
                        m_itemAudioSource = kGO.AddComponent<AudioSource>();
                        m_itemAudioSource.maxDistance = 15;
                        m_itemAudioSource.rolloffMode = AudioRolloffMode.Custom;
                        m_itemAudioSource.pitch = picth;
                        m_itemAudioSource.volume = SoundVolume;
                        kList.Add(m_itemAudioSource);
                    }
                }
            }



            // firstPlay is passed as the data object. The callback restores this call's target,
            // loop, pitch and volume, because other PlaySound calls may have changed those shared
            // fields while the bundle downloaded.
            GetSoundRes(soundURL, (data) =>
            {
                CurObj = kGO;
                isLoop = loop;
                _soundPitch = picth;
                _soundRateVolume = volume;
                OnSoundDownLoaded(data);
            }, firstPlay);
        }

        /// <summary>
        /// A cached URL runs the callback at once, before PlaySound returns, and skips the data
        /// flag. Otherwise the clip is downloaded and cached before the callback runs.
        /// </summary>
        private void GetSoundRes(string soundURL, ResourceManager.DownLoadCallBack kCallBack, object data)
        {
            SoundLoadData soundData = new SoundLoadData(soundURL);
            if (m_dicAudioClip.ContainsKey(soundURL))
            {
                kCallBack(soundData);
            }
            else
            {
                // data must be a boxed bool, or the cast throws InvalidCastException. false marks
                // the load as download-only.
                if (!(bool)data)
                {
                    soundData.needPlay = false;
                }

                ResourceManager.Instance.DownLoadBundle(soundURL, (_soundData) =>
                {
                    SoundLoadData _data = _soundData as SoundLoadData;
                    Resource resource = ResourceManager.Instance.GetResource(_data.soundURL, false);
                    AudioClip clip = resource.AudioClip;

                    // Caches the clip before the bundle is unloaded, so the callback's
                    // GetAudioClip finds it.
                    AddAudioClip(_data.soundURL, clip);

                    resource.UnloadAssetBundle();

                    kCallBack(_data);
                }, soundData, (ushort)(100));
            }

            soundData = null;
        }

        /// <summary>
        /// Picks the last pooled source whose GameObject is CurObj. For example, with [A on the
        /// manager, B on an enemy] and CurObj set to the enemy, B is chosen. It plays only when
        /// such a source exists and needPlay is set.
        /// </summary>
        private void OnSoundDownLoaded(object soundLoadData)
        {
            SoundLoadData m_soundLoadData = soundLoadData as SoundLoadData;

            List<AudioSource> kList = m_dicSoundAudio[m_soundLoadData.soundURL];

            if (kList == null || kList.Count ==0)
            {
                return;
            }

            // Cleared first, so a failed lookup leaves nothing for StopSoundAudio to stop.
            soundSource = null;
            for (int i = 0; i < kList.Count; i++)
            {
                AudioSource m_audioSource = kList[i];
                if (m_audioSource != null && m_audioSource.gameObject != null)
                {
                    if (this.CurObj != null && kList[i].gameObject.Equals(CurObj))
                    {
                        soundSource = kList[i];
                    }
                }
            }

            if ((soundSource != null) && m_soundLoadData.needPlay)
            {
                AudioClip clip = GetAudioClip(m_soundLoadData.soundURL);
                soundSource.Stop();
                soundSource.volume = SoundVolume;
                soundSource.pitch = _soundPitch;
                soundSource.clip = clip;
                soundSource.loop = isLoop;
                soundSource.Play();
                // A use time one day ahead keeps this clip through ClearTimeOutModel until
                // AddAudioClip or a scene change sets it back to now.
                MarkLastUseTime(m_soundLoadData.soundURL, DateTime.Now.AddDays(1));
            }
        }



        /// <summary>
        /// 停止播放当前音乐
        /// </summary>
        public void StopMusic(bool fadeOut=false)
        {
            // Stops only while the music source reports isPlaying.
            if (_musicAudioSource.isPlaying)
            {
                StopMusicAudio();
            }
        }

        void StopMusicAudio()
        {
            _musicAudioSource.Stop();
        }

        public void StopSoundAudio()
        {
            if (soundSource != null)
            { 
                soundSource.Stop();

                soundSource = null;
            }
        }


        /// <summary>
        /// 音效音量
        /// </summary>
        public float SoundVolume
        {
            // Example: _soundVolume 0.8 and rate 0.5 give 0.4. The setter leaves playing sources
            // untouched, so a new value applies from the next PlaySound.
            get { return _soundVolume*_soundRateVolume; }
            set
            {
                if (_soundVolume != value)
                {
                    _soundVolume = value;
                }
            }
        }

        /// <summary>
        /// 背景音乐
        /// </summary>
        public float MusicVolume
        {

            // Defaults to 0.4 * 1.0. Unlike SoundVolume, the setter pushes the new value to the
            // music source at once.
            get { return _musicVolume*_musicRateVolume; }
            set
            {
                if (_musicVolume != value)
                {
                    _musicVolume = value;
                    _musicAudioSource.volume = _musicVolume*_musicRateVolume;
                }
            }
        }
	

        public void RestoreVolume()
        {
            DownLittleVolume(false);
        }

        /// <summary>
        /// Zeroes only the source volumes and leaves the stored volumes alone, so RestoreVolume can
        /// recompute music and the last effect from them.
        /// </summary>
        public void DownLittleVolume(bool isZero = true)
        {
            if (_musicAudioSource != null)
                _musicAudioSource.volume = isZero ? 0 : _musicVolume * _musicRateVolume ;

            if (soundSource != null)
                soundSource.volume = isZero ? 0 : _soundVolume * _soundRateVolume;
        }

        private void UpdateSystemSetSound()
        {
            string[] setLst = AccountConfig.Instance.GetGameSetting();
            // Index 0 switches music and index 1 switches effects. "0" means off and any other
            // integer means on; non-numeric text makes int.Parse throw.
            isPlayMusic = (int.Parse(setLst[0]) == 0) ? false : true;
            isPlaySound = (int.Parse(setLst[1]) == 0) ? false : true;
        }

        /// <summary>
        /// Empties the pools and their lists only. Added AudioSource components stay on their
        /// GameObjects, and the clip cache is kept.
        /// </summary>
        public void Destruct()
        {
            Dictionary<string, List<AudioSource>>.Enumerator it = m_dicSoundAudio.GetEnumerator();

            while (it.MoveNext())
            {
                KeyValuePair<string, List<AudioSource>> kvp = it.Current;

                List<AudioSource> kLst = m_dicSoundAudio.GetValue(kvp.Key);

                kLst.Clear();
            }

            m_dicSoundAudio.Clear();
        }

        public void MarkLastUseTime(string strUrl, DateTime t)
        {
            // Null or empty URLs are not recorded.
            if (!String.IsNullOrEmpty(strUrl))
            {
                m_dicAudioClipUseTime[strUrl]= t;
            }
        }
      
        public AudioClip GetAudioClip(string url)
        {
            // The URL is added to the current scene's list even when the clip is not cached.
            AddSceneSound(url);
            if (m_dicAudioClip.ContainsKey(url))
            {
                MarkLastUseTime(url, DateTime.Now.AddDays(1));
                return m_dicAudioClip[url];
            }

            return null;
        }

        public void AddAudioClip(string path, AudioClip clip)
        {
            AddSceneSound(path);
            m_dicAudioClip[path] = clip;
            // Stamps the time as now, so a new clip can expire after WAIT_TIME minutes unless it
            // is read again.
            MarkLastUseTime(path, DateTime.Now);
        }

        public bool IsExistAudioClip(string url)
        {
            if (m_dicAudioClip.ContainsKey(url))
            {
                MarkLastUseTime(url, DateTime.Now.AddDays(1));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sounds of the old scene get now as their use time and so can expire; sounds of the new
        /// scene are pushed a day ahead. A URL in both lists ends up a day ahead because the
        /// current scene is handled second.
        /// </summary>
        public void UpdateSceneSound(int oldSceneId, int curSceneId)
        {
            int count = 0;
            List<string> kList;
            string strUrl = null;
            if (m_dicSceneSoundList.ContainsKey(oldSceneId))
            {
                kList = m_dicSceneSoundList[oldSceneId];
                count = kList.Count;
                for (int i = 0; i < count; i++)
                {
                    strUrl = kList[i];
                    MarkLastUseTime(strUrl, DateTime.Now);
                }
            }
            if (m_dicSceneSoundList.ContainsKey(curSceneId))
            {
                kList = m_dicSceneSoundList[curSceneId];
                count = kList.Count;
                for (int i = 0; i < count; i++)
                {
                    strUrl = kList[i];
                    MarkLastUseTime(strUrl, DateTime.Now.AddDays(1));
                }
            }
        }

        private void AddSceneSound(string url)
        {
            // Uses the scene current at call time, and each URL is stored once per scene.
            int sceneId = SceneLoaderMgr.Instance.curSceneId;

            if (!m_dicSceneSoundList.ContainsKey(sceneId))
            {
                m_dicSceneSoundList[sceneId] = new List<string>();
            }

            List<string> kList = m_dicSceneSoundList[sceneId];

            if (!kList.Contains(url))
            {
                kList.Add(url);
            }
        }

        /// <summary>
        /// A clip expires when now &gt;= last use + WAIT_TIME minutes. For example, last use at t
        /// with WAIT_TIME 5 expires it from t+5 minutes. When GameSettings.is512Memory is set,
        /// every tracked URL expires. Expired keys are collected first because the time dictionary
        /// cannot be changed inside its own foreach.
        /// </summary>
        public void ClearTimeOutModel()
        {
            List<string> kUrlList = new List<string>();
            DateTime curTime = DateTime.Now;
            DateTime loadTime;
            foreach (KeyValuePair<string, DateTime> val in m_dicAudioClipUseTime)
            {
                string strUrl = val.Key;
                loadTime = val.Value.AddMinutes(GameConfig.WAIT_TIME);

                if (curTime >= loadTime || GameSettings.is512Memory)
                {
                    AudioClip clip;
                    if (m_dicAudioClip.TryGetValue(strUrl, out clip))
                    {
                        // Unloads the clip and drops it from the cache; the URL stays in
                        // m_dicSceneSoundList.
                        Resources.UnloadAsset(clip);
                        m_dicAudioClip[strUrl] = null;
                        m_dicAudioClip.Remove(strUrl);
                    }
                    kUrlList.Add(val.Key);
                }
            }

            for (int i = 0; i < kUrlList.Count; i++)
            {
                string url = kUrlList[i];
                if (m_dicAudioClipUseTime.ContainsKey(url))
                {
                    m_dicAudioClipUseTime.Remove(url);
                }
            }
        }
    }

}
