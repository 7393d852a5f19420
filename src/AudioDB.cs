/*
 * Resolves audio clips by key across every AudioDB asset under Resources. The assets are loaded
 * once and sorted by asset name, so when a key appears in several databases, the entry from the
 * first database by name wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class AudioEntry
{
	public string m_key;
	public AudioClip m_clip;
}

[System.Serializable][CreateAssetMenu]
public class AudioDB : ScriptableObject
{
	public List<AudioEntry> m_entries = new List<AudioEntry>();

	static List<AudioDB> _audioDB;

	private static int SortByName(GameObject o1, GameObject o2)
	{
		return o1.name.CompareTo(o2.name);
	}

	public static AudioClip Get(string p_key)
	{
		if (_audioDB == null)
		{
			// The list is loaded on the first Get and cached statically, so later lookups reuse
			// it.
			_audioDB = Resources.LoadAll<AudioDB>(string.Empty).ToList();
			_audioDB.Sort((a1, a2) => a1.name.CompareTo(a2.name));
		}

		AudioEntry entry = null;
		for (int i = 0; i < _audioDB.Count && entry == null; i++)
		{
			var db = _audioDB[i];
			for (int j = 0; j < db.m_entries.Count; j++)
			{
				var e = db.m_entries[j];
				if (e.m_key == p_key)
				{
					entry = e;
					break;
				}
			}
		}

		if (entry != null)
		{
			return entry.m_clip;
		}

		// An unknown key returns null, and the PlaySFX callers pass that null on to PlayOneShot.
		return null;
    }
}
