using System;
using System.IO;
using System.Text;
using UnityEngine;

public class AssetBundleCacheManager
{
    private const string kAssetVersionNamePrefix = "CachedAssetVersion_";
    private const string kAssetFormatNamePrefix = "CachedAssetFormat_";
    private const string kAssetURLPrefix = "CachedAssetURL_";
    private const string kCachedFilePath = "CachedFile_";

    // Static!
    public const int kInvalidVersionNumber = -1;
    public const string kInvalidURL = "";

	public AssetBundleCacheManager(string assetName)
	{
		AssetName = assetName;
	}

	public string AssetName { get; private set; }

	// FORMAT: AKA "Data Format"
	// This is an advanced lookup that allows us to manage a pre-existing cache better than just version
	// This involves checking the "LocalAssetPackages" which stores a list of asset packages information and content format
	//
    // This is the int version number that we last know to be appropriate
    // based on a previous Cache() call
    public int GetLastStoredFormat()
    {
		// Returns -1 when nothing has been saved or the cache was cleared.
		return PlayerPrefs.GetInt(BuildAssetFormatKey(), kInvalidVersionNumber);
    }

    // Store the data format of this cached file
    //
    private void SetLastStoredFormat(int version)
    {
		PlayerPrefs.SetInt(BuildAssetFormatKey(), version);
    }
   
    // Compose a cache-format key specific to this asset
    //
	private string BuildAssetFormatKey()
    {
        return BuildKey(kAssetFormatNamePrefix);
    }


    // Implementation


    // This is the int version number that we last know to be appropriate
    // based on a previous Cache() call
    public int GetLastStoredVersion()
    {
		return PlayerPrefs.GetInt(BuildAssetVersionKey(), kInvalidVersionNumber);
    }
        
    // Save off the last version number we got from the server
    //
    private void SetLastStoredVersion(int version)
    {
		PlayerPrefs.SetInt(BuildAssetVersionKey(), version);
    }

    // Compose a cache-version key specific to this asset
    //
    private string BuildAssetVersionKey()
    {
        return BuildKey(kAssetVersionNamePrefix);
    }

    // URL
    //

    // Query last store URL
    //
    public string GetLastStoredURL()
    {
		return PlayerPrefs.GetString(BuildAssetURLKey(), kInvalidURL);
    }

    // Save URL string
    //
    private void SetLastStoredURL(string url)
    {
		PlayerPrefs.SetString(BuildAssetURLKey(), url);
    }

    // Compose a cache-url key specific to this asset
    //
    private string BuildAssetURLKey()
    {
        return BuildKey(kAssetURLPrefix);
    }

    // File Path
    //
    // We must track this on device, as the Assets BuildStreamingAssets will remove the previously 
    // cached files....

    public string GetLastCachedFilePath()
    {
		// An empty string means no file is cached, which is what Clear checks.
		return PlayerPrefs.GetString(BuildPathKey(), kInvalidURL);
    }

    private void SetLastCachedFilePath(string filePath)
    {
		PlayerPrefs.SetString(BuildPathKey(), filePath);
    }
    
    private string BuildPathKey()
    {
		return BuildKey(kCachedFilePath);
    }

    // Save(), Write out the payload , update the caches version and url strings
    //
    // Return: bool, never throws
    public bool Save(int version, int formatVersion, string webUrl, string name, byte[] data)
    {
        // Nuke previously cached guys
        Clear();

        // On this platform, files go to the persistent data path.
        var cachedFilePath = (Application.platform == RuntimePlatform.IPhonePlayer) ? Application.temporaryCachePath : Application.persistentDataPath;

		// KLUDGE: The trailing ".unity3d" is placed on the end because of a limitation deep in 
		// the asset bundle loading code that checks the extension to figure out how 
		// to treat that incoming asset (and to maintain checksum's sanity)
		// witin the current lame URI model
		var pathToWriteTo = Path.ChangeExtension(Path.Combine(cachedFilePath, name), "unity3d");

		DebugLogManager.LogInfo("DWN: Writing " + name + " into " + pathToWriteTo, 256u);

        try
        {
            // Metadata is stored only after the write succeeds, so the prefs never point at a file
            // that was never written.
            File.WriteAllBytes(pathToWriteTo, data);
            SetLastCachedFilePath(pathToWriteTo);
			SetLastStoredVersion(version);
			SetLastStoredFormat(formatVersion);
            SetLastStoredURL(webUrl);
            return true;
        }
        catch (System.Exception)
        {
            // Every exception is swallowed. The caller sees only false, and the entry stays
            // cleared.
            return false;
        }
    }

    // Generic helper that composes caATche key names
    // for specific assets
    // specific keys
    //
    // Use this when composing a specific type of key, pass in the appropirate key below
    //
    //      kAssetFormatNamePrefix
    //      kAssetVersionNamePrefix
    //      kAssetURLPrefix
    //      kCachedFilePath
    //      
    // Example: 
    //
    //      BuildKey(kAssetVersionNamePrefix);
    //
    private string BuildKey(string prefix)
    {
        var cacheKeyBuilder = new StringBuilder();
        // Keys are the prefix plus the asset name, so each asset keeps its own set of four prefs.
        cacheKeyBuilder.Append(prefix).Append(AssetName);
        return cacheKeyBuilder.ToString();
    }

    // Remove any caches on storage, for this current manager
    //
    public void Clear()
    {
        // Remove cached file
        if (GetLastCachedFilePath() != String.Empty)
        {
            try
            {
                // Failure is only logged, and the prefs are reset regardless.
                File.Delete(GetLastCachedFilePath()); 
            }
            catch (Exception ex)
            {
                DebugLogManager.LogInfo("Failed to delete directory because: " + ex);
            }
        }

        // Clear PlayerPrefs references
        SetLastStoredVersion(kInvalidVersionNumber);
        SetLastStoredFormat(kInvalidVersionNumber); 
        SetLastStoredURL(String.Empty);
        SetLastCachedFilePath(String.Empty);
    }
}
