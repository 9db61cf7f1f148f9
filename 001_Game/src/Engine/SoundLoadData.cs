/*
 * Holds one sound's path and a play flag, which the constructor always sets.
 */
namespace Engine
{
    /// <summary>
    /// 音效数据
    /// </summary>
    public class SoundLoadData
    {
        /// <summary>
        /// 资源路径地址
        /// </summary>
        public string soundURL;
        /// <summary>
        /// 是否需要立即播放
        /// </summary>
        public bool needPlay;

        public SoundLoadData(string _soundURL)
        {
            soundURL = _soundURL;
            // Every new instance starts with needPlay true until assigned otherwise.
            needPlay = true;
        }
    }
}
