using System;
using UnityEngine;

/// <summary>
/// A modal dialog prefab: Show puts a copy of it on screen with the texts of a configuration; its
/// buttons dismiss it with a result, which goes to the configuration's handler.
/// </summary>
public class Dialog : MonoBehaviour
{
    public enum Result
    {
        OK,
        Cancel,
    }

    public delegate void DialogDismissedDelegate(Result result);

    public class Configuration
    {
        public string DescriptionKey;
        public string OKKey = "BTN_OK";
        public string CancelKey = "BTN_CANCEL";
        public DialogDismissedDelegate DialogDismissedDelegateHandler;
    }

    public event Action<Configuration> OnDialogShown;
    public event Action<Result> OnDialogDismissed;

    public Configuration CurrentConfiguration { get; private set; }

    /// <summary>
    /// Called on the prefab (or a hidden template): an active copy shows the configuration. Its
    /// labels start later and read CurrentConfiguration then.
    /// </summary>
    public void Show(Configuration configuration)
    {
        Dialog dialog = Instantiate(this);
        dialog.CurrentConfiguration = configuration;
        dialog.gameObject.SetActive(true);
        if (dialog.OnDialogShown != null)
        {
            dialog.OnDialogShown(configuration);
        }
    }

    public void DismissWithResult(Result result)
    {
        Configuration configuration = CurrentConfiguration;
        if (OnDialogDismissed != null)
        {
            OnDialogDismissed(result);
        }
        if (configuration != null && configuration.DialogDismissedDelegateHandler != null)
        {
            configuration.DialogDismissedDelegateHandler(result);
        }
    }
}
