using UnityEngine;


/// <summary>
/// Sets a player pref based on if the user has seen a particular UI scene.  
/// </summary>	
public class GDPRCheck : MonoBehaviour
{
    const string GDPR_MESSAGE_SEEN = "gdpr_message_seen";

    [SerializeField]
    private string _permission;

    [SerializeField]
    private string _nextSceneName;

    [SerializeField]
    private GameObject _uiRoot;

    /// <summary>
    /// Monobehaviour implementation of Unity Start.
    /// If the player has not seen the GDPR message, show it.
    /// Otherwise, begin loading the next scene.
    /// </summary>	
    void Start()
    {
        int seenMessage = PlayerPrefs.GetInt(GDPR_MESSAGE_SEEN, 0);

        // Any value above the default 0 counts as seen, so the notice is shown only once per
        // install.
        if (seenMessage > 0)
        {
            Application.LoadLevel(_nextSceneName);
        }
        else
        {
            // The permission is requested only while the notice is unseen; once seen, it is never
            // asked for here.
            if (!PermissionsUtil.CheckPermissionGranted(_permission))
            {
                PermissionsUtil.RequestPermission(_permission);
            }

            _uiRoot.SetActive(true);
        }
    }

    /// <summary>
    /// Start the process of loading the next scene, and save a PlayerPref
    /// indicating this message has been seen.
    /// </summary>
    public void MessageSeen()
    {
        // The flag is written before loading, so the notice is skipped on the next launch.
        PlayerPrefs.SetInt(GDPR_MESSAGE_SEEN, 1);
        Application.LoadLevel(_nextSceneName);
    }
}
