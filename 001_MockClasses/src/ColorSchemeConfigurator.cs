/*
 * A persistent singleton that indexes the inspector-set color schemes by name and pushes the
 * chosen scheme's element palettes into the PaletteManager. Awake builds the name map and then
 * applies the default scheme taken from the app's settings. A scheme can be switched by name or by
 * object, and either way ends in Configure, which copies one palette per type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;

public class ColorSchemeConfigurator : SingletonBehaviour<ColorSchemeConfigurator>
{
    [SerializeField]
    private ColorScheme[] m_colorSchemes;
    
    [SerializeField]
    private String m_defaultSchemeName;

    private Dictionary<string, ColorScheme> m_colorSchemeMap;

    public override void Awake()
    {
        base.Awake();

        // Keeps the configurator and its map alive across scene loads.
        GameObject.DontDestroyOnLoad( gameObject );

        m_colorSchemeMap = new Dictionary<string, ColorScheme>();

        if( m_colorSchemes != null && m_colorSchemes.Length > 0 )
        {
            for( int i = 0; i < m_colorSchemes.Length; ++i )
            {
                // Dictionary.Add throws if two schemes share a name.
                m_colorSchemeMap.Add( m_colorSchemes[ i ].Name, m_colorSchemes[ i ] );
            }
            
            // The default is loaded only when at least one scheme is configured.
            LoadDefaultColorScheme();
        }
    }

    /// <summary>
    /// Compiled away outside the editor, so only editor code can add schemes at run time.
    /// </summary>
    [Conditional( "UNITY_EDITOR" )]
    public void AddColorScheme( ColorScheme scheme )
    {
        m_colorSchemeMap.Add( scheme.Name, scheme );
    }

    public void SwitchColorScheme( String schemeName )
    {
        // An unknown name throws a KeyNotFoundException from the dictionary lookup.
        SwitchColorScheme( m_colorSchemeMap[ schemeName ] );
    }

    public void LoadDefaultColorScheme()
    {
        SettingsControl settingsControl = null;

        SpheroApp app = SpheroApp.Instance;
        // Without the app or its settings, no scheme is applied.
        if( app != null )
        {
            settingsControl = SpheroApp.Instance.SettingsControl;
        }

        if( settingsControl != null )
        {
            // Load default scheme
            SwitchColorScheme( settingsControl.DriveUIColorScheme );
        }
    }

    public void SwitchColorScheme( ColorScheme scheme )
    {
        PaletteManager manager = PaletteManager.Instance;
        GameUtils.EditorAssert( manager != null, "Cannot find PaletteManager" );
        
        // Outside the editor the assertion does not stop execution, so a missing manager just
        // skips the switch.
        if( manager != null )
        {
            Configure( manager, scheme );
        }
    }
    
    /// <summary>
    /// Copies palettes only up to the shorter of the enum count and the scheme's array. With 5
    /// types and 4 palettes, types 0 to 3 are set and the fifth keeps its current palette.
    /// </summary>
    private void Configure( PaletteManager manager, ColorScheme scheme  )
    {
        // make sure the scheme has a palette for every palette type
        GameUtils.EditorAssert(
            scheme.ElementPalettes.Length == (int)PaletteManager.ElementPaletteTypes.Count,
            "m_colorAssociation ("
            + scheme.ElementPalettes.Length
            + ") doesn't match ColorGroup.Count (" + PaletteManager.ElementPaletteTypes.Count + ")!" );

        // the number of types for which palettes exist
        float count = Mathf.Min( (int)PaletteManager.ElementPaletteTypes.Count, scheme.ElementPalettes.Length );

        // loop the palettes
        for( int i = 0; i < count; i++ )
        {
            // convert back to ElementPaletteTypes and set the palette.
            manager.SetElementPalette( (PaletteManager.ElementPaletteTypes)i, scheme.ElementPalettes[ i ] );
        }
    }
}
