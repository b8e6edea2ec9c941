/*
 * Holds a list of schemes and a scheme name set in the inspector, but its Awake does nothing with
 * them.
 */
using UnityEngine;

public class ColorSchemeTesting : MonoBehaviour
{
    [SerializeField]
    private ColorScheme[] m_colorSchemesAvailable;
    
    [SerializeField]
    private string m_colorSchemeToLoad;
    
    private void Awake()
    {
    }
}
