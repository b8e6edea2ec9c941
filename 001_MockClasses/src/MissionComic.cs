/*
 * Describes one comic panel as serialized data: which atlas sprite to show, how long it plays, how
 * to size and pan it, and which audio clips to play at which time offsets. GenerateSprite builds
 * and sizes the sprite under a given parent. EvaluateAnimation maps normalized playback time
 * through the easing curve. GetAudioData hands back the clips in time order. A playback controller
 * reads these members each frame; the comic itself holds no playback state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionComic : MonoBehaviour
{
    [SerializeField]
    string m_spriteName;
    [SerializeField]
    UIAtlas m_spriteAtlas;
    [SerializeField]
    float m_duration;
    [SerializeField]
    SizingMode m_sizingMode;
    [SerializeField]
    AnimationMode m_animationMode;
    [SerializeField]
    bool m_swapAnimationDirection;
    [SerializeField]
    AudioData[] m_audioDataList;
    /// <summary>
    /// The default curve runs from (0,0) to (1,1), so with no edits the pan moves at constant speed
    /// over the whole duration.
    /// </summary>
    [SerializeField]
    AnimationCurve m_animationCurve = AnimationCurve.Linear(0, 0, 1, 1);

    public string SpriteName
    {
        get { return m_spriteName; }
    }

    public UIAtlas SpriteAtlas
    {
        get { return m_spriteAtlas; }
    }

    public float Duration
    {
        get { return m_duration; }
    }

    public SizingMode Sizing
    {
        get { return m_sizingMode; }
    }

    public AnimationMode Animation
    {
        get { return m_animationMode; }
    }

    public bool SwapAnimationAnimationDirection
    {
        get { return m_swapAnimationDirection; }
    }

    public UISprite GenerateSprite(GameObject root, Vector2 dimensions)
    {
        UISprite sprite = NGUITools.AddSprite(root, m_spriteAtlas, m_spriteName);
        SizeSprite(dimensions, sprite);

        return sprite;
    }

    /// <summary>
    /// MakePixelPerfect runs first so that the ratios below come from the sprite's native size
    /// rather than from any earlier sizing.
    /// </summary>
    void SizeSprite(Vector2 dimensions, UISprite sprite)
    {
        sprite.MakePixelPerfect();

        switch(m_sizingMode)
        {
            case SizingMode.None:
                break;

            // Keeps the aspect ratio. For a 200x100 sprite and dimensions.x of 1000, hwRatio is
            // 0.5, giving 1000x500.
            case SizingMode.FitWidth:
                float hwRatio = (float)sprite.height/sprite.width;
                sprite.width = (int)dimensions.x;
                sprite.height = (int)(dimensions.x * hwRatio);
                break;

            case SizingMode.FitHeight:
                float whRatio = (float)sprite.width/sprite.height;
                sprite.height = (int)dimensions.y;
                sprite.width = (int)(dimensions.y * whRatio);
                break;

            // Stretches to the exact dimensions and ignores the sprite's own aspect ratio.
            case SizingMode.FitBoth:
                sprite.width = (int)dimensions.x;
                sprite.height = (int)dimensions.y;
                break;
        }
    }

    public float EvaluateAnimation(float t)
    {
        // The time of the last key sets the input range, so the curve can span any length while
        // callers still pass t in 0..1.
        float maxInput = m_animationCurve[m_animationCurve.length - 1].time;
        // Values of t outside 0..1 are clamped, so an overrun frame samples the curve's final key.
        float sampleTime = Mathf.Clamp01(t) * maxInput;

        return m_animationCurve.Evaluate(sampleTime);
    }

    public IEnumerator<AudioData> GetAudioData()
    {
        if(m_audioDataList == null)
            yield break;

        // The sort works on a shallow copy, so the serialized order stays as authored while the
        // AudioData objects are shared.
        var dataCopy = m_audioDataList.Clone() as AudioData[];

        if(dataCopy == null)
            yield break;

        // Sorting ascending lets the caller stop at the first clip whose offset has not yet been
        // reached.
        Array.Sort(dataCopy, (x, y) => x.TimeOffset.CompareTo(y.TimeOffset));

        foreach(var data in dataCopy)
        {
            yield return data;
        }
    }

    /// <summary>
    /// Calls to this method are compiled out of builds without UNITY_EDITOR, so runtime code must
    /// not rely on it.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void SetSpriteName(string spriteName)
    {
        m_spriteName = spriteName;
    }

    #region Nested Types

    public enum AnimationMode
    {
        None,
        Horizontal,
        Vertical,
    }

    public enum SizingMode
    {
        None,
        FitWidth,
        FitHeight,
        FitBoth,
    }

    [Serializable]
    public class AudioData
    {
        [SerializeField]
        float m_timeOffset = 0;
        [SerializeField]
        AudioClip m_audioClip;

        public float TimeOffset
        {
            get { return m_timeOffset; }
        }

        public AudioClip AudioClip
        {
            get { return m_audioClip; }
        }
    }

    #endregion
}
