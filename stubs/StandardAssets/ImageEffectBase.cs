// Stand-in for Unity Standard Assets' ImageEffectBase (Image Effects): the base of a camera image effect. It holds the
// shader set in the inspector and the material made from it on first use.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material m_material;

    protected Material material
    {
        get
        {
            if (m_material == null) m_material = new Material(shader);
            return m_material;
        }
    }
}
