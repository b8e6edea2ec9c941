/*
 * Shows a button's up or down sprite while a controller is connected. Awake picks the input source
 * and subscribes to ControllerControl's connection event, and Start reads the current connection
 * state. While connected, a coroutine polls ButtonDownInputProvider every frame and swaps the two
 * sprites; disconnecting stops the polling and hides both. Sprites are shown and hidden through
 * alpha, so they stay active in the hierarchy.
 */
using System.Collections;
using System.Diagnostics;

using UnityEngine;

public class EnableSpriteForControllerInput : MonoBehaviour
{
    public delegate bool ButtonInputProviderDelegate();

    /// <summary>
    /// Replaceable source of the pressed state. A provider assigned before Awake is kept; otherwise
    /// Awake installs one that reads the named Unity input button.
    /// </summary>
    public ButtonInputProviderDelegate ButtonDownInputProvider;

    [SerializeField]
    private UISprite _buttonUpSprite;

    [SerializeField]
    private UISprite _buttonDownSprite;

    [SerializeField]
    private string _inputButtonName;

    private ControllerControl m_controllerControl;

    private bool _connected;
    public bool Connected { get { return _connected; } }

    void Awake()
    {
        if (ButtonDownInputProvider == null)
        {
            RestoreDefaultButtonDownInputProvider();
        }

        // On Android the configured button name gets an "Android" prefix, so the input setup needs
        // the prefixed name there and the plain name elsewhere.
        SetProperButtonNameForDevice();

        if (SingletonBehaviour<SpheroApp>.Instance != null)
        {
            m_controllerControl = SingletonBehaviour<SpheroApp>.Instance.ControllerControl;
            m_controllerControl.OnControllerConnected += HandleOnControllerConnected;
        }
    }

    private void SetProperButtonNameForDevice()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _inputButtonName = "Android" + _inputButtonName;
        }
    }

    void Start()
    {
        if (m_controllerControl != null)
        {
            _connected = m_controllerControl.ControllerConnected;

            if (_connected)
            {
                StartCoroutine(HandleInput());
            }
        }

        SetSpriteEnabled(_buttonUpSprite, _connected);
        SetSpriteEnabled(_buttonDownSprite, false);
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        if (m_controllerControl != null)
        {
            m_controllerControl.OnControllerConnected -= HandleOnControllerConnected;
        }
    }

    private IEnumerator HandleInput()
    {
        while (true)
        {
            bool isButtonDown = ButtonDownInputProvider();
            if (isButtonDown)
            {
                SetSpriteEnabled(_buttonDownSprite, true);
                SetSpriteEnabled(_buttonUpSprite, false);
            }
            else
            {
                SetSpriteEnabled(_buttonUpSprite, true);
                SetSpriteEnabled(_buttonDownSprite, false);
            }
            // Yields one frame per poll; the loop ends only through StopAllCoroutines.
            yield return null;
        }
    }

    private void SetSpriteEnabled(UISprite sprite, bool shouldEnable)
    {
        sprite.alpha = shouldEnable ? 1.0f : 0.0f;
    }

    private void HandleOnControllerConnected(bool connected)
    {
        _connected = connected;
        SetSpriteEnabled(_buttonUpSprite, _connected);

        if (connected)
        {
            StartCoroutine(HandleInput());
        }
        else if (!connected)
        {
            SetSpriteEnabled(_buttonUpSprite, false);
            SetSpriteEnabled(_buttonDownSprite, false);
            // Stops every coroutine on this component, including polling loops started by earlier
            // connections.
            StopAllCoroutines();
        }
    }

    private void RestoreDefaultButtonDownInputProvider()
    {
        ButtonDownInputProvider = GetButtonDown;
    }

    private bool GetButtonDown()
    {
        return UnityEngine.Input.GetButton(_inputButtonName);
    }

    /// <summary>
    /// Calls to this method are compiled out unless UNITY_EDITOR is defined, so it simulates
    /// connection changes only in the editor.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public void EDITORConnectInputDevice(bool connected)
    {
        HandleOnControllerConnected(connected);
    }
}
