/*
 * Draws a draggable immediate-mode debug window showing a text report of loaded and active
 * resources. OnGUI redraws the window on every GUI event and passes WndProc as its content
 * callback. The toggles write straight back into their fields. The report text is rebuilt only
 * when the Refresh button is pressed, so a changed toggle shows no effect until the next refresh.
 * RefreshResoruces assembles the report from ResourceDebugging and, if Log is on, also writes it
 * to the console.
 */
using System.Text;
using UnityEngine;

public class ResourceDebuggingUI : MonoBehaviour {
  /// <summary>
  /// This is the id passed to GUI.Window, so windows drawn at the same time need different values.
  /// </summary>
  [SerializeField]
  private int m_windowId;

  bool m_log = false;

  [SerializeField]
  private Rect m_windowRect = new Rect( 20, 20, 400, 500 );
  private Vector2 m_scrollPosition = Vector2.zero;
  private string m_resourceText = string.Empty;
  private bool m_showMemoryUsage = true;
  private bool m_showLoadedAssets = true;
  private bool m_showActiveAssets = true;

  private void OnGUI() {
    // GUI.Window returns the rect after any drag, and storing it keeps the window where the user
    // left it.
    m_windowRect = GUI.Window( m_windowId, m_windowRect, WndProc, "ResourceManagement" );
  }

  private void WndProc( int windowId ) {
    GUILayout.BeginVertical();

    DrawRefreshAndToggles();

    DrawCategoryToggles();

    m_scrollPosition = GUILayout.BeginScrollView( m_scrollPosition );

    GUILayout.Label( m_resourceText );

    GUILayout.EndScrollView();

    GUILayout.EndVertical();

    // With no rect argument the whole window is a drag handle, and it is called after the controls
    // so they still receive their clicks.
    GUI.DragWindow();
  }

  private void DrawRefreshAndToggles() {
    GUILayout.BeginHorizontal();

    if( GUILayout.Button( "Refresh Resources" ) ) {
      RefreshResoruces();
    }

    m_showMemoryUsage = GUILayout.Toggle( m_showMemoryUsage, "Show Memory" );
    m_log = GUILayout.Toggle( m_log, "Log" );

    GUILayout.EndHorizontal();
  }

  private void DrawCategoryToggles() {
    GUILayout.BeginHorizontal();

    m_showLoadedAssets = GUILayout.Toggle( m_showLoadedAssets, "Loaded Assets" );
    m_showActiveAssets = GUILayout.Toggle( m_showActiveAssets, "Active Assets" );

    GUILayout.EndHorizontal();
  }

  private void RefreshResoruces() {
    StringBuilder text = new StringBuilder();

    if( m_showLoadedAssets ) {
      text.Append( ResourceDebugging.GetLoadedResources( ResourceDebugging.ResourceTypeFlag.All, m_showMemoryUsage ) );
      // The newline separates the loaded list from the active list when both are shown.
      text.Append( "\n" );
    }

    if( m_showActiveAssets ) {
      text.Append( ResourceDebugging.GetActiveResources( ResourceDebugging.ResourceTypeFlag.All ) );
    }

    m_resourceText = text.ToString();

    if( m_log ) {
      Debug.Log( m_resourceText );
    }
  }
}
