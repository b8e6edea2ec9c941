using System;

/// <summary>
/// A parameter drawer made from a lambda.
/// </summary>
public class AnonymousChallengeParameterDrawer : IMissionParameterDrawer
{
    private readonly Action<IChallengeParameterView> m_draw;

    public AnonymousChallengeParameterDrawer(Action<IChallengeParameterView> draw)
    {
        m_draw = draw;
    }

    public void DrawToParameterView(IChallengeParameterView view)
    {
        m_draw(view);
    }
}
