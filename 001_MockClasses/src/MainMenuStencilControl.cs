using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Allows a game object to change the stencil ref for all materials in its hierarchy. 
/// The method is inefficient and should only be used for settings such as this, one time
/// as objects appear.
/// </summary>
public class MainMenuStencilControl : MonoBehaviour 
{
	private List<Material> m_stencilMaterialList;

	/// <summary>
	/// The default of 1 matches the current stencil ref used by the cycler.
	/// </summary>
	private int m_stencilRef = 1;
	public int StencilRef
	{
		get
		{
			return m_stencilRef;
		}
		set
		{
			// Setting the same value does nothing, which is what makes the apply in Start
			// necessary.
			if(m_stencilRef == value)
			{
				return;
			}
			m_stencilRef = value;
			// Before Start the list is null, so this only stores the value, and Start applies it
			// later.
			SetMaterialsToRef(m_stencilRef);
		}
	}

	public string m_stencilRefPropertyName = "_StencilRef";

	private void Start()
	{
		m_stencilMaterialList = FindStencilMaterials(this.transform);
		SetMaterialsToRef(StencilRef);
	}

	private List<Material> FindStencilMaterials(Transform trans)
	{
		List<Material> materialList = new List<Material>();
		Renderer rend = trans.GetComponent<Renderer>();
		if(rend != null)
		{
			// Renderer.materials gives this renderer its own material instances, so changing the
			// stencil does not affect other tiles that share the material.
			foreach(var mat in rend.materials)
			{
				if(mat.HasProperty(m_stencilRefPropertyName))
				{
					materialList.Add(mat);
				}
			}
		}
		foreach(Transform childTrans in trans)
		{
			materialList.AddRange(FindStencilMaterials(childTrans));
		}
		return materialList;
	}

	private void SetMaterialsToRef(int stencilRef)
    {
		if(m_stencilMaterialList == null)
		{
			return;
		}

		foreach(var mat in m_stencilMaterialList)
		{
			mat.SetInt(m_stencilRefPropertyName, stencilRef);
		}
	}
}
