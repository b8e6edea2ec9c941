/*
 * Plays a MissionComic full-screen. It generates the comic's sprite sized to the UI root's virtual
 * screen, pans it between two computed positions over the comic's duration, and fires the comic's
 * sounds as their offsets pass. ShowForComic is the entry point: it reuses this object when active
 * and otherwise clones it, then SetComic replaces any current comic and restarts the named
 * ComicUpdate coroutine. Completion is reported once per comic through OnComplete, either when
 * playback ends or when the object is destroyed or given a new comic first. After playback the
 * object destroys itself unless asked not to.
 */
using System.Collections;
using UnityEngine;

public class MissionComicController : MonoBehaviour
{
    /// <summary>
    /// The coroutine is started and stopped by this name; Unity's string form of StopCoroutine only
    /// stops coroutines that were started by name.
    /// </summary>
    const string kCountdownCoroutineName = "ComicUpdate";

    [SerializeField]
    Camera m_camera;
    [SerializeField]
    UIRoot m_root;
    [SerializeField]
    GameObject m_comicAttachPoint;

    MissionComic m_comic;
    UISprite m_comicSprite;
    SoundPlayer m_soundPlayer;
    /// <summary>
    /// When true, ComicUpdate destroys this GameObject after the comic finishes.
    /// </summary>
    bool m_destroyAfterPlayback = true;

    public event OnCompleteDelegate OnComplete;

    public UISprite ComicSprite
    {
        get
        {
            return m_comicSprite;
        }
        // The previous sprite's GameObject is destroyed before it is replaced, so only one comic
        // sprite exists at a time.
        private set
        {
            if(m_comicSprite != null)
                Destroy(m_comicSprite.gameObject);

            m_comicSprite = value;
        }
    }

    void Start()
    {
        // Without an app instance m_soundPlayer stays null, and PlaySound then does nothing.
        var spheroApp = SpheroApp.Instance;

        if(spheroApp != null)
            m_soundPlayer = spheroApp.SoundPlayer;
    }


	void OnDestroy ()
    {
        // Reports a comic interrupted by destruction. ComicUpdate nulls m_comic before it destroys
        // the object, so a finished comic is not reported twice.
        if(m_comic != null)
            NotifyCompletion(m_comic);
	}

    void NotifyCompletion(MissionComic comic)
    {
        if(OnComplete != null)
            OnComplete(this, comic);
    }

    public MissionComicController ShowForComic(MissionComic comic, bool destroyAfterPlayback = true)
    {
        MissionComicController controller;

        // Coroutines cannot start on an inactive object, so an inactive controller, such as a
        // prefab, is cloned and the clone plays the comic. Callers must use the returned
        // controller.
        if(gameObject.activeInHierarchy)
            controller = this;
        else
            controller = Instantiate(this) as MissionComicController;

        if(controller != null)
        {
            controller.SetComic(comic, destroyAfterPlayback);
        }

        return controller;
    }

    void SetComic(MissionComic comic, bool destroyAfterPlayback)
    {
        // A comic that is replaced before it finishes is still reported as complete.
        if(m_comic != null)
        {
            NotifyCompletion(m_comic);
        }

        m_comic = comic;
        m_destroyAfterPlayback = destroyAfterPlayback;

        if(m_comic != null)
        {
            // Stops any running playback before the new sprite replaces the old one, so the old
            // loop cannot move the new sprite.
            StopCoroutine(kCountdownCoroutineName);
            ComicSprite = m_comic.GenerateSprite(m_comicAttachPoint, CalculateScreenDimensions());
            // Puts the sprite on the attach point's layer so that cameras culling by that layer
            // render it.
            ComicSprite.gameObject.layer = m_comicAttachPoint.layer;

            StartCoroutine(kCountdownCoroutineName);
        }
    }

    Vector2 CalculateScreenDimensions()
    {
        // Uses the UI root's virtual height and derives width from the camera aspect. A height of
        // 720 at 16:9 gives 1280x720.
        float height = m_root.activeHeight;
        float width = height * m_camera.aspect;
        return new Vector2(width, height);
    }

    IEnumerator ComicUpdate()
    {
        if(m_comic != null)
        {
            Vector3 startPosition, endPosition;
            // The targets are computed once, from the sprite's position right after it is
            // generated.
            CalculateComicAnimationTargets(out startPosition, out endPosition);

            float time = 0.0f;
            var audioEnumerator = m_comic.GetAudioData();
            var enumerating = audioEnumerator.MoveNext();

            // The do-while draws at least one frame even when Duration is zero or less.
            do
            {
                // The easing curve maps the linear time fraction to the interpolation factor. At 3
                // s of a 6 s comic, normalizedTime is 0.5.
                float normalizedTime = time / m_comic.Duration;
                float sampleTime = m_comic.EvaluateAnimation(normalizedTime);
                var position = Vector3.Lerp(startPosition, endPosition, sampleTime);

                m_comicSprite.transform.localPosition = position;

                // make sure to play as many sounds as are necessary, but never miss a sound
                // in the case that one frame happens to be longer than the time interval 
                // for multiple sounds
                while(enumerating && audioEnumerator.Current.TimeOffset < time)
                {
                    PlaySound(audioEnumerator.Current);
                    enumerating = audioEnumerator.MoveNext();
                }

                yield return null;
                // Time advances after the yield, so the first frame samples time 0. A sound at
                // offset 0 fails the strict test then and plays on the next frame.
                time += Time.deltaTime;
            } while(time < m_comic.Duration);

            NotifyCompletion(m_comic);
            // Clearing m_comic first keeps SetComic and OnDestroy from raising a second
            // completion. SetComic(null) leaves the sprite in place.
            m_comic = null;
            SetComic(null, m_destroyAfterPlayback); // clear the current comic.
        }

        if(m_destroyAfterPlayback)
            Destroy(gameObject);
    }

    void PlaySound(MissionComic.AudioData soundData)
    {
        if(m_soundPlayer != null)
        {
            m_soundPlayer.PlaySound(soundData.AudioClip, 1f, 1f);
        }
    }

    /// <summary>
    /// Both targets start at the sprite's current position, so AnimationMode.None produces a
    /// stationary comic.
    /// </summary>
    void CalculateComicAnimationTargets(out Vector3 startPosition, out Vector3 endPosition)
    {
        Vector3 originalPosition = m_comicSprite.transform.localPosition;

        startPosition = originalPosition;
        endPosition = originalPosition;

        float start, end;
        var screenDimensions = CalculateScreenDimensions();

        switch(m_comic.Animation)
        {
            case MissionComic.AnimationMode.Horizontal:                
                ComputePanInRange(screenDimensions.x, m_comicSprite.width, out start, out end);
                startPosition.x = start;
                endPosition.x = end;
                break;


            case MissionComic.AnimationMode.Vertical:
                ComputePanInRange(screenDimensions.y, m_comicSprite.height, out start, out end);
                startPosition.y = start;
                endPosition.y = end;
                break;
        }

        // Swapping the whole vectors also swaps the untouched axis, which is identical in both, so
        // only the pan direction reverses.
        if(m_comic.SwapAnimationAnimationDirection)
        {
            // Swap them here instead of via y = -y.
            var tmp = startPosition;
            startPosition = endPosition; 
            endPosition = tmp;
        }
    }

    /// <summary>
    /// Returns offsets half the overhang apart on each side of zero. A 2000-wide sprite on a
    /// 1280-wide screen gives 360 to -360; a sprite smaller than the screen gives a negative
    /// overhang and moves the other way.
    /// </summary>
    void ComputePanInRange(float screenSize, float spriteDimension, out float start, out float end)
    {
        float halfExtent = spriteDimension - screenSize;
        halfExtent *= 0.5f;

        start = halfExtent;
        end = -halfExtent;
    }


    #region Nested Types

    public delegate void OnCompleteDelegate(MissionComicController controller, MissionComic comic);

    #endregion
}
