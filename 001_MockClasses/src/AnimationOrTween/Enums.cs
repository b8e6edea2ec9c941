namespace AnimationOrTween
{
    /// <summary>
    /// When triggering a tween via code, you can specify whether to play forwards or in reverse.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// The values line up with the DisableCondition values, so -1 means reverse and 1 means
        /// forward.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }


    /// <summary>
    /// What will happen to the object when the animation gets disabled.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Matches the sign of Direction: disable only after playing in that direction.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    /// <summary>
    /// What will happen to the object when the animation gets enabled.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// EnableThenPlay activates the object before the tween starts.
        /// </summary>
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
