/*
 * Loads a comic prefab by name from Resources under "Comics/", instantiates it, and attaches a new
 * MissionComicShower to the copy to drive it. The shower passes the comic to a controller,
 * subscribes to that controller's OnComplete, and on completion unsubscribes, forwards the event
 * through ComicCompleted, then removes the comic component and itself. Callers subscribe to
 * ComicCompleted on the returned shower.
 */
using UnityEngine;

public class MissionComicShower : MonoBehaviour
{
    const string kPath = "Comics/";

    void Start()
    {
    }

    MissionComic Comic
    {
        get;
        set;
    }

    MissionComicController ComicController
    {
        get;
        set;
    }

    public static MissionComicShower Show(string name, MissionComicController controller)
    {
        DebugLogManager.LogInfo("MissionComicLoader+Show", DebugLogManager.Category.Missions);

        var asset = Resources.Load<MissionComic>(kPath + name);

        // A missing resource is reported with the requested name rather than by returning null.
        if(asset == null)
            throw new FailedToFindComicException("Comic name: " + name);

        var comic = Instantiate(asset) as MissionComic;
        var comicGameObject = comic.gameObject;
        var loader = comicGameObject.AddComponent<MissionComicShower>();
        loader.Comic = comic;
        loader.ComicController = controller;
        loader.Show();

        return loader;
    }

    void Show()
    {
        if(ComicController != null && Comic != null)
        {
            DebugLogManager.LogInfo("MissionComicLoader+Show: registering handler. Showing comic.", DebugLogManager.Category.Missions);
            // ShowForComic may return a clone rather than the passed controller, so the reference
            // is replaced to subscribe to the controller that actually plays the comic.
            ComicController = ComicController.ShowForComic(Comic, true);

            ComicController.OnComplete += HandleOnComplete;
        }
    }

    void HandleOnComplete(MissionComicController controller, MissionComic comic)
    {
        DebugLogManager.LogInfo("MissionComicLoader+HandleOnComplete", DebugLogManager.Category.Missions);

        if(ComicController != null)
            ComicController.OnComplete -= HandleOnComplete;

        if(ComicCompleted != null)
            ComicCompleted(controller, comic);

        // Destroying components removes the MissionComic and this shower but leaves the
        // instantiated GameObject.
        Destroy(Comic);
        Destroy(this);
    }

    #region Nested Types

    public event MissionComicController.OnCompleteDelegate ComicCompleted;

    class FailedToFindComicException : System.Exception
    {
        public FailedToFindComicException(string message) : base(message)
        {
        }
    }

    #endregion
}
