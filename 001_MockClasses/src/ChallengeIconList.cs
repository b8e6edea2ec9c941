using System;
using UnityEngine;

/// <summary>
/// Mapping MissionIconId to UIAtlas and Sprite.
/// </summary>
[Serializable]
public class ChallengeIconList
	: MonoBehaviour
{
	[SerializeField]
	private ChallengeIconStructure[] m_challengeIcons;

	/// <summary>
	/// Gets an atlas for a given icon id.
	/// </summary>
	/// <param name="id">Icon id to get atlas for.</param>
	/// <returns>UIAtlas corresponding to the given id.</returns>
	public UIAtlas GetAtlasForId(MissionIconId id)
	{
		UIAtlas atlas = null;

		var challengeStructure = GetChallengeStructure(id);

		if (challengeStructure != null)
		{
			atlas = challengeStructure.Atlas;
		}
		
		return atlas;
	}

	/// <summary>
	/// Gets a sprite for a given icon id.
	/// </summary>
	/// <param name="id">Sprite for a given icon id.</param>
	/// <returns>Name of sprite corresponding to the given id.</returns>
	public string GetSpriteForId(MissionIconId id)
	{
		string sprite = null;

		var challengeStructure = GetChallengeStructure(id);

		if (challengeStructure != null)
		{
			sprite = challengeStructure.Sprite;
		}

		return sprite;
	}

	/// <summary>
	/// Linear search returning the first match, so a duplicated id only ever uses its earliest
	/// entry; an empty array returns null.
	/// </summary>
	private ChallengeIconStructure GetChallengeStructure(MissionIconId id)
	{
		foreach (ChallengeIconStructure structure in m_challengeIcons)
		{
			if (structure.Id == id)
			{
				return structure;
			}
		}

		return null;
	}
}

/// <summary>
/// Getter/Setter wrapper for individual structs.
/// </summary>
[Serializable]
public class ChallengeIconStructure
{
	[SerializeField]
	private UIAtlas m_atlas;
	[SerializeField]
	private string m_sprite;
	[SerializeField]
	private MissionIconId m_challengeIconId = MissionIconId.AutoDrive;

	public MissionIconId Id
	{
		get { return m_challengeIconId; }
		set { m_challengeIconId = value; }
	}

	public UIAtlas Atlas
	{
		get { return m_atlas; }
		set { m_atlas = value; }
	}

	public string Sprite
	{
		get { return m_sprite; }
		set { m_sprite = value; }
	}
}
