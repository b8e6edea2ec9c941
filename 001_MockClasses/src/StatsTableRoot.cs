/*
 * Lays out a table once in Start. Every UILabel on this object or its children gets a height, the
 * width of the nearest parent UIPanel found in Awake, a single bold shrink-to-fit line and the
 * font size. Every UISprite becomes a horizontal filled separator.
 */
using UnityEngine;

[RequireComponent(typeof(UITable))]
public class StatsTableRoot : MonoBehaviour 
{
    [SerializeField] int TitleHeigh;
    [SerializeField] int DataHeight;
    [SerializeField] int FontSize;
    [SerializeField][Range(0, 1)] float LineFill;

    private UIPanel m_panelUI;

    void Awake()
    {
        m_panelUI = NGUITools.FindInParents<UIPanel>(transform); 
    }
    void Start () 
    {
        FormatLabels();
        FormatSeparators();
    }

    private void FormatLabels()
    {
        UILabel[] UILabels = gameObject.GetComponentsInChildren<UILabel>();

        foreach (UILabel label in UILabels)
        {
            StringReplaceLabel repLable = label.GetComponent<StringReplaceLabel>();

            if(repLable != null)
            {
                // Labels that carry a StringReplaceLabel are treated as data rows; all other
                // labels are treated as titles.
                label.height = DataHeight;
            } 
            else 
            {
                label.height = TitleHeigh;
            }

            label.width = (int)m_panelUI.width;

            Vector3 labelPosition = label.transform.localPosition;
            // Shifts each label 5 units to the left; because this runs only from Start, it happens
            // once per instance.
            labelPosition.x -= 5;
            label.transform.localPosition = labelPosition;

            label.overflowMethod = UILabel.Overflow.ShrinkContent;
            label.maxLineCount = 1;

            label.fontSize = FontSize;
            label.fontStyle = FontStyle.Bold;
        }
    }

    private void FormatSeparators()
    {
        UISprite[] UILines = gameObject.GetComponentsInChildren<UISprite>();

        foreach(UISprite line in UILines)
        {
           line.type = UISprite.Type.Filled;
           line.fillDirection = UISprite.FillDirection.Horizontal;
           line.invert = true;
           // LineFill is the visible fraction of the line, e.g. 0.8 shows 80 percent of it.
           line.fillAmount = LineFill;
           line.width = (int)m_panelUI.width;
        }
    }
    
}
