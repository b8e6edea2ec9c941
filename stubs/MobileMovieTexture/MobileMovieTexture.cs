// Stand-in for the Mobile Movie Texture plug-in's MobileMovieTexture: a component that plays a movie onto a texture.
// No movie file is decoded and nothing is drawn: Play starts the clock, the movie runs over game time for m_length
// seconds (its length, set as the scene would), then stops and onFinished fires.
using UnityEngine;

namespace MMT
{
    public class MobileMovieTexture : MonoBehaviour
    {
        public delegate void OnFinished(MobileMovieTexture sender);

        public event OnFinished onFinished;

        [SerializeField]
        private float m_length;

        public bool IsPlaying { get; private set; }

        public double ElapsedTime { get; private set; }

        public double PercentDone => m_length > 0 ? System.Math.Min(1.0, ElapsedTime / m_length) : 1.0;

        public void Play()
        {
            ElapsedTime = 0;
            IsPlaying = true;
        }

        void Update()
        {
            if (!IsPlaying) return;
            ElapsedTime += Time.deltaTime;
            if (ElapsedTime < m_length) return;
            ElapsedTime = m_length;
            IsPlaying = false;
            onFinished?.Invoke(this);
        }
    }
}
