using UnityEngine;


/// <summary>
/// Used to load an inline webview over a portion of the screen.
/// </summary>
/// <remarks>  
/// Callers should call Show() with the page to load and the fraction of the screen height 
/// the web view covers. The web view is anchored to the bottom of the screen.
/// The web view is closed when this object is destroyed.
/// </remarks>
public class ShowWebPage : MonoBehaviour 
{
    // Static
    private const float kWebPageDefaultHeight = 0.9f;
	private const string kResourceName = "ShowWebPage";

	[SerializeField]
    string m_webPage;
    [SerializeField]
    float m_height;

    public float Height
    {
        get { return m_height; }
    }

    public static ShowWebPage Show(string webPage, float height = kWebPageDefaultHeight)
    {
        // Loads a prefab named ShowWebPage from Resources; each call creates a separate instance.
        var asset = Resources.Load<ShowWebPage>(kResourceName);
        var instance = Instantiate(asset) as ShowWebPage;
        instance.m_webPage = webPage;
        // The fraction of screen height is set before Start runs, which is when the view is shown.
        instance.m_height = height;

        return instance;
    }
   
    void Start()
    {
        ShowWebView();
    }

    void OnDestroy()
    {
        CloseWebView();
    }

    /// <summary>
    /// Open the page in a browser.
    /// </summary>
    public void OpenInExternalBrowser()
    {
        Application.OpenURL(m_webPage);
    }

    // PRIVATE
    private void ShowWebView()
    {
        // android takes data in 160 dpi scale; so, we must also compute size differently depending on hardware
        var dpiScale = GetDPIScale();
        // The top offset, width and height are all scaled by 160/dpi.
        // Example: at 320 dpi, offset 100 px becomes 50.
        EtceteraAndroid.inlineWebViewShow(m_webPage, 0, (int)(GetOffsetPixels() * dpiScale), (int)(Screen.width * dpiScale), (int)(GetHeightPixels() * dpiScale));
    }

    static private void CloseWebView()
    {
        EtceteraAndroid.inlineWebViewClose();
    }

    private int GetScreenHeight()
    {
        float screenHeight = Screen.height;
        return (int)(screenHeight);
    }

    public int GetOffsetPixels()
    {
        // The view fills the bottom part of the screen. Example: 1920 px with height 0.9 gives a
        // view of 1728 and an offset of 192.
        return GetScreenHeight() - GetHeightPixels();
    }

    public int GetHeightPixels()
    {
        return (int)(GetScreenHeight() * m_height);
    }

    private float GetDPIScale()
    {
        // Screen.dpi is 0 when unknown, and this return avoids dividing by zero.
        if (Screen.dpi == 0.0f)
            return 1.0f; // quick escape 
        return (160.0f / Screen.dpi);
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
