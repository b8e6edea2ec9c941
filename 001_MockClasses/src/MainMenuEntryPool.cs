using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooling implementation for Main Menu promos, tailored for the Main Menu Cycler
/// </summary>
public class MainMenuEntryPool : MonoBehaviour
{
	/// <summary>
	/// There is one Entry per prefab name. The prefab's name is the key for every lookup.
	/// </summary>
	private class Entry
	{
		private MainMenuEntry m_prefab;
		private MainMenuEntry.Configuration m_configuration;

		//Main Menu Promos cache their own instances for performance
		private List<Instance> m_instances = new List<Instance>();

		public Entry(MainMenuEntry prefab, MainMenuEntry.Configuration config, int instanceCount)
		{
			m_prefab = prefab;
			m_configuration = config;

			// Instances are created at registration, so they exist before the first ShowInstance
			// call.
			for (int i = 0; i < instanceCount; i++)
			{
				CacheInstance();
			}
		}

		public MainMenuEntry GetInstance()
		{
			foreach (var mapping in m_instances)
			{
				if (!mapping.InUse)
				{
					mapping.InUse = true;
					return mapping.MenuEntry;
				}
			}
			// When every cached instance is in use, the pool grows by one and never shrinks.
			var instance = CacheInstance();
			instance.InUse = true;
			return instance.MenuEntry;
		}

		public void FreeInstance(MainMenuEntry instance)
		{
			foreach (var mapping in m_instances)
			{
				if (object.ReferenceEquals(mapping.MenuEntry, instance))
				{
					mapping.InUse = false;
				}
			}
		}

		/// <summary>
		/// Creates and caches an instance with the proper name, and adds it to the cache index mapping
		/// </summary>
		/// <returns>The instance.</returns>
		private Instance CacheInstance()
		{
			var instance = new Instance()
            {
                MenuEntry = m_prefab.Spawn(m_configuration),
                InUse = false
            };
            // Renaming the clone to the prefab's name lets FreeInstance find its Entry through the
            // dictionary key.
            instance.MenuEntry.name = m_prefab.name;
            instance.MenuEntry.StopAnimation();
            // Cached instances stay inactive and stopped until ShowInstance activates one.
            instance.MenuEntry.gameObject.SetActive(false);
            m_instances.Add(instance);
			return instance;
		}
	}

	private class Instance
	{
		public MainMenuEntry MenuEntry;
		public bool InUse;
	}

	private Dictionary<string, Entry> m_objectPool = new Dictionary<string, Entry>();

	/// <summary>
	/// Restarts a cached instance and returns it
	/// </summary>
	/// <param name="source">Source.</param>
	public MainMenuEntry ShowInstance(MainMenuEntry source)
	{
		// An unregistered name returns null rather than spawning an instance.
		if (m_objectPool.ContainsKey(source.name))
		{
			var entry = m_objectPool[source.name];
			var instance = entry.GetInstance();
			instance.gameObject.SetActive(true);
			instance.RestartAnimation();
			return instance;
		}
		return null;
	}

	/// <summary>
	/// Stops animation of a cached instance and frees it
	/// </summary>
	/// <param name="entry"></param>
	public void FreeInstance(MainMenuEntry entry)
	{
		if (entry == null)
		{
			return;
		}

		// Instances with names that are not registered are ignored, so they stay active.
		if (!m_objectPool.ContainsKey(entry.name))
		{
			return;
		}

		var pool = m_objectPool[entry.name];
		entry.StopAnimation();
		entry.gameObject.SetActive(false);
		pool.FreeInstance(entry);
	}

	/// <summary>
    /// Instantiates, caches, and configures the prefab. 
    /// Only called when a new prefab is registered with the pool.
    /// </summary>
    /// <param name="prefab"></param>
	public void RegisterInstance(MainMenuEntry prefab, MainMenuEntry.Configuration config)
	{
		// Prefabs are deduplicated by name. A second prefab with the same name shares the first
		// one's Entry and configuration.
		if(!m_objectPool.ContainsKey(prefab.name))
		{
			//start off with one instance
			m_objectPool[prefab.name] = new Entry(prefab, config, 1);
		}
	}
}
