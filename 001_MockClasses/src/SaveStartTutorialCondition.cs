/*
 * Base for start conditions that keep their progress in PlayerPrefs. Start calls the subclass's
 * ReadFromDisk, OnDestroy calls its WriteToDisk, and the float helpers build a key per tutorial
 * and per object. Subclasses that override Start or OnDestroy must call the base to keep this
 * behaviour.
 */
using System.Text;
using UnityEngine;

public abstract class SaveStartTutorialCondition : MonoBehaviour
{
    public virtual void Start()
    {
        ReadFromDisk();
    }

    public virtual void OnDestroy()
    {
        WriteToDisk();
    }

    protected string GenerateKey(string tutorialId, string key)
    {
        StringBuilder keyBuilder = new StringBuilder();
        // Includes the GameObject name: tutorial id "T1", object "Cond" and key "Delay" give
        // "Tutorial::T1::Condition::Cond::Delay". Objects that share a name and a tutorial
        // therefore share storage.
        keyBuilder.Append("Tutorial::").Append(tutorialId).Append("::Condition::").Append(name).Append("::").Append(key);
        return keyBuilder.ToString();
    }

    protected void WriteFloat(string tutorialId, string key, float value)
    {
        PlayerPrefs.SetFloat(GenerateKey(tutorialId, key), value);
    }

    protected float ReadFloat(string tutorialId, string key, float defaultValue)
    {
        string fullKey = GenerateKey(tutorialId, key);

        // Subclasses pass their not-started sentinel as the default, so a missing key reads as
        // "nothing saved".
        return PlayerPrefs.HasKey(fullKey) ? PlayerPrefs.GetFloat(fullKey) : defaultValue;
    }

    protected abstract void WriteToDisk();
    protected abstract void ReadFromDisk();
}
