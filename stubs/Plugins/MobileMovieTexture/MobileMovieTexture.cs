// Stand-in for Mobile Movie Texture's MobileMovieTexture player (MMT is not rebuilt here; no video is decoded).
using UnityEngine;

namespace MMT
{
    /// <summary>
    /// Starts playing by itself (Start) and raises onFinished once the movie's length has run
    /// in real time. The movie file is missing art, so the length is a placeholder of 1 s.
    /// </summary>
    public class MobileMovieTexture : MonoBehaviour
    {
        public delegate void OnFinished(MobileMovieTexture sender);

        public event OnFinished onFinished;

        private const float MovieLength = 1f;
        private bool playing;
        private float playTime;

        void Start()
        {
            playing = true;
            playTime = 0f;
        }

        void Update()
        {
            if (!playing)
            {
                return;
            }
            playTime += Time.unscaledDeltaTime;
            if (playTime >= MovieLength)
            {
                playing = false;
                if (onFinished != null)
                {
                    onFinished(this);
                }
            }
        }
    }
}
