/*
 * Mirrors a joystick's direction with sprites while a controller is connected. A coroutine reads a
 * 2D vector from InputVectorProvider every frame. Inside the dead zone only the neutral sprite
 * shows; otherwise the angle becomes an index and only the directional sprite at that index shows.
 * Connection events from ControllerControl start the loop, or stop it and hide everything, and
 * visibility is set through alpha.
 */
using System.Collections;
using System.Diagnostics;

using UnityEngine;

public class EnableSpriteForJoystickInputDevice : MonoBehaviour
{
    public delegate Vector2 InputVectorDelegate();

    /// <summary>
    /// Defaults to reading the two named Unity input axes; it may be replaced, and
    /// RestoreDefaultInputVectorProvider puts the default back.
    /// </summary>
    public InputVectorDelegate InputVectorProvider;

    [SerializeField]
    private string m_horizontalAxisName = "Horizontal";

    [SerializeField]
    private string m_verticalAxisName = "Vertical";

    [SerializeField]
    private UISprite _joystickNeutralSprite;
    [SerializeField]
    private UISprite[] _directionalSprites;

    private ControllerControl m_controllerControl;

    private bool _connected;
    public bool Connected { get { return _connected; } }

    const float _scale = 1.27323954474f; 
    /// <summary>
    /// Compared against the squared length, so vectors shorter than about 0.1 count as centred; for
    /// example, (0.05, 0.05) has a squared length of 0.005.
    /// </summary>
    const float _deadZone = 0.010000001f;

    void Awake()
    {
        if (InputVectorProvider == null)
        {
            RestoreDefaultInputVectorProvider();
        }

        if (SingletonBehaviour<SpheroApp>.Instance != null)
        {
            m_controllerControl = SingletonBehaviour<SpheroApp>.Instance.ControllerControl;
            m_controllerControl.OnControllerConnected += HandleOnControllerConnected;
        }
    }

    void Start()
    {
        if(m_controllerControl != null)
        {
            _connected = m_controllerControl.ControllerConnected;
        }

        if (_joystickNeutralSprite != null) { SetSpriteEnabled(_joystickNeutralSprite, _connected); }

        if (_connected)
        {
            StartCoroutine(HandleJoystickInput());
        }
        else
        {
            DisableAllSprites();
        }
    }

    void OnDestroy()
    {
        StopCoroutine(HandleJoystickInput());

        if(m_controllerControl != null)
        {
            m_controllerControl.OnControllerConnected -= HandleOnControllerConnected;
        }
    }

    public void RestoreDefaultInputVectorProvider()
    {
        InputVectorProvider = GetDirectionFromInput;
    }

    private IEnumerator HandleJoystickInput()
    {
        while (true)
        {
            Vector2 directionalPadPosition = InputVectorProvider();
            if (PositionIsWithinDeadzone(directionalPadPosition))
            {
                HandleDeadzonePosition();
                yield return null;
            }
            else
            {
                float radians = GetRadiansFromVector(directionalPadPosition);
                int index = GetIndexFromRadians(radians);
                HandleSprites(index);
                yield return null;
            }
        }
    }

    private Vector2 GetDirectionFromInput()
    {
        return new Vector2(Input.GetAxis(m_horizontalAxisName), Input.GetAxis(m_verticalAxisName));
    }

    private float GetRadiansFromVector(Vector2 vector)
    {
        return Mathf.Atan2(vector.y, vector.x);
    }

    private bool PositionIsWithinDeadzone(Vector2 position)
    {
        return position.sqrMagnitude < _deadZone;
    }

    private void DisableAllSprites()
    {
        SetSpriteEnabled(_joystickNeutralSprite, false);

        for (int i = 0; i < _directionalSprites.Length; i++)
        {
            SetSpriteEnabled(_directionalSprites[i], false);
        }
    }

    private void HandleDeadzonePosition()
    {
        SetSpriteEnabled(_joystickNeutralSprite, true);

        for (int i = 0; i < _directionalSprites.Length; i++)
        {
            SetSpriteEnabled(_directionalSprites[i], false);
        }
    }

    private void HandleSprites(int index)
    {
        // An index past the end of _directionalSprites matches no entry, so all directional
        // sprites are hidden.
        for (int i = 0; i < _directionalSprites.Length; i++)
        {
            if (i == index)
            {
                SetSpriteEnabled(_directionalSprites[i], true);
            }
            else
            {
                SetSpriteEnabled(_directionalSprites[i], false);
            }
        }

        SetSpriteEnabled(_joystickNeutralSprite, false);
    }

    private void SetSpriteEnabled(UISprite sprite, bool setEnabled)
    {
        sprite.alpha = setEnabled ? 1.0f : 0.0f;
    }

    private int GetIndexFromRadians(float radians)
    {
        // Turns the Atan2 angle into a sector index from 0 to 7, counting counter-clockwise from
        // the right. An angle of 0 gives floor(0.5) + 8 = 8, so 0; pi/2 gives floor(2.0 + 0.5) + 8
        // = 10, so 2; -pi/2 gives floor(-1.5) + 8 = 6. Adding 8 keeps the value non-negative
        // before the modulo, since the floor reaches -4 at -pi.
        var valueBeforeMod = Mathf.Floor(_scale * radians + 0.5f) + 8.0f;
        var valueAfterMod = valueBeforeMod % 8.0f;
        return (int)valueAfterMod;
    }

    private void HandleOnControllerConnected(bool connected)
    {
        _connected = connected;

        // Each connect event starts a new loop; a disconnect stops every coroutine on this
        // component and hides all sprites.
        if (_connected)
        {
            StartCoroutine(HandleJoystickInput());
        }
        else
        {
            StopAllCoroutines();
            DisableAllSprites();
        }
    }

    /// <summary>
    /// Editor-only hook: calls are removed unless UNITY_EDITOR is defined.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public void EDITORSetControllerConnected(bool connected)
    {
        HandleOnControllerConnected(connected);
    }
}
