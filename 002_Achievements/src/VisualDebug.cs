/*
 * Queues debug line segments in world space and draws them with GL in the next OnRenderObject,
 * which then empties the queue, so lines must be resubmitted every frame they should be visible.
 * DrawLine queues one segment and DrawAABB queues the twelve edges of a box. The shared instance
 * comes from the lazy component singleton base. The material created in Start uses an additive
 * particle shader, and each line's color is also sent per vertex.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisualDebug : LazySingletonBehaviour<VisualDebug> {
  private class Line {
    private Vector3 m_p0, m_p1;
    private Color m_color;

    public Line( Vector3 p0, Vector3 p1, Color color ) {
      Color = color;
      P0 = p0;
      P1 = p1;
    }

    public Vector3 P0 {
      get { return m_p0; }
      set { m_p0 = value; }
    }

    public Vector3 P1 {
      get { return m_p1; }
      set { m_p1 = value; }
    }

    public Color Color {
      get { return m_color; }
      set { m_color = value; }
    }
  }

  public void DrawLine( Vector3 p0, Vector3 p1, Color color ) {
    m_lines.Add( new Line( p0, p1, color ) );
  }

  private const float kDefaultLineWidth = 0.0125f;

  private List<Line> m_lines = new List<Line>();
  private Material m_material;

  private void Start() {
    m_material = new Material( Shader.Find( "Particles/Additive" ) );
  }

  private void OnDestroy() {
    Cleanup();
  }

  public void DrawAABB( Vector3 center, Vector3 extents, Color color ) {
    // Entries 0 to 3 are the +y face and 4 to 7 the -y face in matching order, so point i+4 lies
    // directly below point i.
    Vector3[] points = {
            center + new Vector3(-extents.x, extents.y, -extents.z),
            center + new Vector3(extents.x, extents.y, -extents.z),
            center + new Vector3(extents.x, extents.y, extents.z),
            center + new Vector3(-extents.x, extents.y, extents.z),

            center + new Vector3(-extents.x, -extents.y, -extents.z),
            center + new Vector3(extents.x, -extents.y, -extents.z),
            center + new Vector3(extents.x, -extents.y, extents.z),
            center + new Vector3(-extents.x, -extents.y, extents.z),
        };

    // c trails i as the previous corner, starting at 3, giving the pairs (0,3), (1,0), (2,1),
    // (3,2) that close each square. Each pass adds one top edge, the matching bottom edge and the
    // vertical edge at corner i.
    for( int i = 0, c = 3; i < 4; c = i++ ) {
      DrawLine( points[i], points[c], color );
      DrawLine( points[i + 4], points[c + 4], color );
      DrawLine( points[i], points[i + 4], color );
    }
  }

  private void OnRenderObject() {
    var camera = Camera.main;

    GL.PushMatrix();

    GL.LoadIdentity();
    // The queued points are in world space, so multiplying by the main camera's world-to-camera
    // matrix places them in view space before drawing.
    GL.MultMatrix( camera.worldToCameraMatrix );

    m_material.SetPass( 0 );

    GL.Begin( GL.LINES );
    foreach( Line line in m_lines ) {
      m_material.color = line.Color;
      GL.Color( line.Color );
      GL.Vertex3( line.P0.x, line.P0.y, line.P0.z );
      GL.Vertex3( line.P1.x, line.P1.y, line.P1.z );
    }
    GL.End();

    Cleanup();

    GL.PopMatrix();
  }

  private void Cleanup() {
    m_lines.Clear();
  }
}
