using System.Collections.Generic;
using UnityEngine;

public static class NGUIUtils
{
    /// <summary>
    /// The local position, in the transform's parent, of a point just off the screen on the given
    /// side: a screen-sized element centred there is out of view. Center gives the screen's centre.
    /// </summary>
    public static Vector3 ComputeOffscreenLocalPosition(Transform transform, Camera camera, UIAnchor.Side side, float depthOffset)
    {
        Vector2 direction = SideDirection(side);
        Vector3 local;
        if (camera != null)
        {
            Vector3 screenPoint = new Vector3((0.5f + direction.x) * Screen.width, (0.5f + direction.y) * Screen.height, 0f);
            Vector3 world = camera.ScreenToWorldPoint(screenPoint);
            local = transform.parent != null ? transform.parent.InverseTransformPoint(world) : world;
        }
        else
        {
            local = new Vector3(direction.x * Screen.width, direction.y * Screen.height, 0f);
        }
        local.z += depthOffset;
        return local;
    }

    /// <summary>
    /// Plays each tween forward: one at rest starts from the beginning if forwardIfNotPlaying; one
    /// playing in reverse turns round, from the beginning if resetIfPlayingBackward; one already
    /// playing forward goes on.
    /// </summary>
    public static void PlayList(List<UITweener> tweens, bool forwardIfNotPlaying, bool resetIfPlayingBackward)
    {
        foreach (UITweener tween in tweens)
        {
            bool playing = tween.enabled;
            bool backward = playing && tween.amountPerDelta < 0f;
            if (playing && !backward || !playing && !forwardIfNotPlaying)
            {
                continue;
            }
            tween.PlayForward();
            if (!playing || resetIfPlayingBackward)
            {
                tween.ResetToBeginning();
            }
        }
    }

    /// <summary>
    /// True when no tween of the list is still running (a tween switches itself off at its end).
    /// </summary>
    public static bool ListFinishedAnimating(List<UITweener> tweens)
    {
        foreach (UITweener tween in tweens)
        {
            if (tween.enabled)
            {
                return false;
            }
        }
        return true;
    }

    private static Vector2 SideDirection(UIAnchor.Side side)
    {
        switch (side)
        {
            case UIAnchor.Side.TopLeft: return new Vector2(-1f, 1f);
            case UIAnchor.Side.Top: return new Vector2(0f, 1f);
            case UIAnchor.Side.TopRight: return new Vector2(1f, 1f);
            case UIAnchor.Side.Left: return new Vector2(-1f, 0f);
            case UIAnchor.Side.Right: return new Vector2(1f, 0f);
            case UIAnchor.Side.BottomLeft: return new Vector2(-1f, -1f);
            case UIAnchor.Side.Bottom: return new Vector2(0f, -1f);
            case UIAnchor.Side.BottomRight: return new Vector2(1f, -1f);
            default: return Vector2.zero;
        }
    }
}
