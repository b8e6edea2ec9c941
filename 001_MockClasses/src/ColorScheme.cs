/*
 * Holds a named set of element palettes, one slot per palette type, indexed by the integer value
 * of PaletteManager.ElementPaletteTypes.
 */
using System.Diagnostics;
using UnityEngine;

public class ColorScheme : MonoBehaviour
{
    [SerializeField]
    private string m_name;

    [SerializeField]
    private PaletteManager.ElementPalette[] m_aElementPalettes = new PaletteManager.ElementPalette[ (int)PaletteManager.ElementPaletteTypes.Count ];

    public string Name
    {
        get
        {
            return m_name;
        }
        private set
        {
            m_name = value;
        }
    }

    public PaletteManager.ElementPalette[] ElementPalettes
    {
        get
        {
            return m_aElementPalettes;
        }
    }

    /// <summary>
    /// Calls to this method are removed at compile time unless UNITY_EDITOR is defined.
    /// </summary>
    [Conditional( "UNITY_EDITOR" )]
    public void UpdateSize()
    {
        // Make sure there are enough entries in the array.
        if( m_aElementPalettes.Length < (int)PaletteManager.ElementPaletteTypes.Count )
        {
            // Grows the array only and keeps existing entries, so the new slots start empty. An
            // array that is already longer stays as it is.
            System.Array.Resize( ref m_aElementPalettes, (int)PaletteManager.ElementPaletteTypes.Count );
        }
    }

    public PaletteManager.ElementPalette GetElementPalette( PaletteManager.ElementPaletteTypes palette )
    {
        // Throws if the array is shorter than the enum value, for example in a scheme that was
        // saved before a palette type was added.
        return m_aElementPalettes[ (int)palette ];
    }

    public void SetElementPalette( PaletteManager.ElementPaletteTypes palette, PaletteManager.ElementPalette elementPalette )
    {
        m_aElementPalettes[ (int)palette ] = elementPalette;
    }
}
