using UnityEngine;

/// <summary>
/// Lists a mission's parameters as rows under this object: one copy of m_rowPrefab per parameter,
/// its ChallengeIconSprite showing the icon, its first label the value and its second label the
/// title. Without a prefab a row is a plain label holding the title and value.
/// </summary>
public class ChallengeParameterViewBehaviour : MonoBehaviour, IChallengeParameterView
{
    [SerializeField]
    private GameObject m_rowPrefab;

    public void DrawParameter(MissionIconId icon, string value, string title)
    {
        GameObject row = m_rowPrefab != null ? Instantiate(m_rowPrefab, transform) : NewLabelRow();

        var iconSprite = row.GetComponentInChildren<ChallengeIconSprite>(true);
        if (iconSprite != null)
        {
            iconSprite.DrawIcon(icon);
        }

        if (m_rowPrefab == null)
        {
            row.GetComponent<UILabel>().text = string.IsNullOrEmpty(title) ? value : title + " " + value;
            return;
        }
        var labels = row.GetComponentsInChildren<UILabel>(true);
        if (labels.Length > 0)
        {
            labels[0].text = value;
        }
        if (labels.Length > 1)
        {
            labels[1].text = title ?? string.Empty;
        }
    }

    public void DrawParameter(MissionIconId icon, string value)
    {
        DrawParameter(icon, value, null);
    }

    public void Clear()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void Reposition()
    {
        var table = GetComponent<UITable>();
        if (table != null)
        {
            table.repositionNow = true;
        }
    }

    private GameObject NewLabelRow()
    {
        var row = new GameObject("Parameter", typeof(UILabel));
        row.transform.parent = transform;
        return row;
    }
}
