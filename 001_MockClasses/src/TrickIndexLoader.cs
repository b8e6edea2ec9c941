/*
 * Persistent singleton that downloads the trick asset bundle. When the bundle holds both the trick
 * index prefab and the localization prefab, it adds the index's tricks through TrickControl and
 * creates a copy of the localization prefab. StartTrickIndexCoroutine begins the download, and
 * OnDownloadEnded goes on only if the download succeeded.
 */
using UnityEngine;

/// <summary>
/// Handles loading assets
/// </summary>

public class TrickIndexLoader : SingletonBehaviour<TrickIndexLoader>
{
	public const string kUpdateTrickIndexResource = "UpdateTrickIndex";
	public const string kLocalizationPrefabName = "UpdateTrickStrings";
	private const string kTrickVersionsURL = "https://content.example/bundles/tricks";
	private const int kTrickBundleFormatVersion = 2;

	private AssetBundle m_trickBundle;
    private RemoteAssetBundleLoader m_bundleLoader;
		
	public override void Awake()
	{
		base.Awake();
		
		DontDestroyOnLoad(gameObject);
	}
	
	public void StartTrickIndexCoroutine()
	{
        // The loader is given this component as its host and the bundle format version.
        m_bundleLoader = new RemoteAssetBundleLoader(kTrickVersionsURL, this, kTrickBundleFormatVersion);
        m_bundleLoader.DownloadEnded += OnDownloadEnded;
        m_bundleLoader.LoadAssetBundle();
    }

    private void OnDownloadEnded(object sender, RemoteAssetBundleLoader.DownloadEndedEventArgs eventArgs)
    {
        // After a failed download nothing is loaded.
        if (!eventArgs.Success)
        {
            return;
        }
        m_trickBundle = eventArgs.Bundle;
        LoadAssets();
        // The loader is detached and dropped only after a successful download.
        m_bundleLoader.DownloadEnded -= OnDownloadEnded;
        m_bundleLoader = null;
    }

    private void LoadAssets()
	{
		// Both assets must be in the bundle; if either one is missing, neither is loaded.
		if(!m_trickBundle.Contains(kUpdateTrickIndexResource) ||
		   !m_trickBundle.Contains(kLocalizationPrefabName))
		{
			return;
		}
		
		LoadTrickIndex();
		LoadLocalizationStrings();
	}

	private void LoadTrickIndex()
	{
		var trickIndexPrefab = m_trickBundle.LoadAsset(kUpdateTrickIndexResource, typeof(GameObject)) as GameObject;
		
		// AddTrickIndex ignores a null index, so a prefab without a TrickIndex component adds no
		// tricks.
		var index = trickIndexPrefab.GetComponent<TrickIndex>();
		LazySingletonBehaviour<TrickControl>.Instance.AddTrickIndex(index);
	}
	
	private void LoadLocalizationStrings()
	{
		var localizationPrefab = m_trickBundle.LoadAsset(kLocalizationPrefabName, typeof(GameObject)) as GameObject;
		// A copy of the prefab is created and kept across scene loads; the bundle asset itself is
		// not put into the scene.
		DontDestroyOnLoad(GameObject.Instantiate(localizationPrefab) as GameObject);
	}
}
