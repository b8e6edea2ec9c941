using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads an AssetBundle from a web address on a host behaviour's coroutine and reports the
/// outcome once through DownloadEnded.
/// </summary>
public class RemoteAssetBundleLoader
{
    public class DownloadEndedEventArgs : EventArgs
    {
        public bool Success { get; set; }
        public AssetBundle Bundle { get; set; }
    }

    public event EventHandler<DownloadEndedEventArgs> DownloadEnded;

    readonly string m_url;
    readonly MonoBehaviour m_host;
    readonly int m_formatVersion;

    /// <summary>
    /// formatVersion is the bundle layout this build reads; it goes with the request, so the server
    /// answers with a bundle of that layout.
    /// </summary>
    public RemoteAssetBundleLoader(string url, MonoBehaviour host, int formatVersion)
    {
        m_url = url;
        m_host = host;
        m_formatVersion = formatVersion;
    }

    public void LoadAssetBundle()
    {
        m_host.StartCoroutine(Download());
    }

    IEnumerator Download()
    {
        WWW www = new WWW(m_url + "?format=" + m_formatVersion);
        yield return www;

        // A failed download, or a reply that is no bundle, ends without a bundle.
        AssetBundle bundle = null;
        if (string.IsNullOrEmpty(www.error))
        {
            try { bundle = www.assetBundle; } catch (Exception) { }
        }

        if (DownloadEnded != null)
        {
            DownloadEnded(this, new DownloadEndedEventArgs { Success = bundle != null, Bundle = bundle });
        }
    }
}
