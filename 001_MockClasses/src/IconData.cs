using System;
using UnityEngine;

/// <summary>
/// Holds an atlas and sprite name so a sprite's look can be stored and later put onto another
/// sprite.
/// </summary>
[Serializable]
public class IconData {

    //Serialized values set from UISprite in Editor
    [SerializeField]
    UIAtlas m_atlas;

    [SerializeField]
    string m_spriteName;

    //property to return IconData values
    public UIAtlas Atlas { get { return m_atlas; } }
    public string SpriteName { get { return m_spriteName; } }

    //Constructor to copy over data from an existing UISprite from the Editor
    public IconData(UISprite sprite) {
        m_spriteName = sprite.spriteName;
        m_atlas = sprite.atlas;
    }

    //Apply IconData to a target UISprite.  Resize sprite so that it is pixel perfect
    public void ApplyToSprite(ref UISprite sprite) {
        sprite.atlas = Atlas;
        sprite.spriteName = SpriteName;
        // Resizes the sprite to the new image's native pixel size, so any size set earlier is
        // replaced.
        sprite.MakePixelPerfect();
    }

}
