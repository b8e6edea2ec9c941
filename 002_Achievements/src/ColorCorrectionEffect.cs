/*
 * A camera image effect that hands the assigned ramp texture to the inherited material as _RampTex
 * and blits each rendered frame through it, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu( "Image Effects/Color Adjustments/Color Correction (Ramp)" )]
public class ColorCorrectionEffect : ImageEffectBase {
  public Texture textureRamp;

  // Called by camera to apply image effect
  void OnRenderImage( RenderTexture source, RenderTexture destination ) {
    material.SetTexture( "_RampTex", textureRamp );
    Graphics.Blit( source, destination, material );
  }
}
