// Stand-in for the Unity engine's renderers and materials: they keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_sharedMaterial;
		bool m_instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; m_instanced = false; }
		}

		/// <summary>The renderer's own copy of its shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!m_instanced)
				{
					m_sharedMaterial = m_sharedMaterial == null ? new Material((Shader)null) { name = name } : new Material(m_sharedMaterial);
					m_instanced = true;
				}
				return m_sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>The world-space box of a unit mesh centred on the object and scaled with it.</summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public Shader shader { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_properties = new Dictionary<string, object>(source.m_properties);
		}

		public Color color
		{
			get { return (Color)m_properties["_Color"]; }
			set { m_properties["_Color"] = value; }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_properties[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			object value;
			return m_properties.TryGetValue(propertyName, out value) ? value as Texture : null;
		}

		public void SetFloat(string propertyName, float value)
		{
			m_properties[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			object value;
			return m_properties.TryGetValue(propertyName, out value) && value is float ? (float)value : 0f;
		}
	}

	public class Shader : Object
	{
	}
}
