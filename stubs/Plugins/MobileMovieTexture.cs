// Stand-in for the movie plugin's MobileMovieTexture (namespace OBDAVIA; its MobileMovieManager is in the project). It plays
// nothing: it holds the movie's path, sound, loop count and material. Play, or Start when Play was not called, begins a
// playback that ends at the next frame; then onFinished is called once, unless LoopCount is negative (loop for ever).
using UnityEngine;

namespace OBDAVIA
{
    public class MobileMovieTexture : MonoBehaviour
    {
        public delegate void OnFinished(MobileMovieTexture sender);
        public event OnFinished onFinished;

        public string Path { get; set; }
        public string soundName { get; set; }
        public uint soundDelay { get; set; }
        public int LoopCount { get; set; } = 1;
        public Material[] MovieMaterial { get; } = new Material[1];

        bool played, playing;

        // The decoded frames would be drawn through this material; there are none.
        public void SetTextures(Material material) { }

        public void Play()
        {
            played = playing = true;
        }

        void Start()
        {
            if (!played) Play();
        }

        void Update()
        {
            if (!playing || LoopCount < 0) return;
            playing = false;
            onFinished?.Invoke(this);
        }
    }
}
