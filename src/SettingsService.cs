/*
 * Scene component giving global access to a PugSettings reference; Instance returns the one
 * registered in Awake, or searches the scene if none is set yet.
 */
using UnityEngine;

public sealed class SettingsService : MonoBehaviour
{
	static SettingsService m_instance = null;
	
	public PugSettings pugSettings;

	private void Awake()
	{
		m_instance = this;
	}

	public static SettingsService Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(SettingsService)) as SettingsService;
			}

			return m_instance;
		}
	}
}
