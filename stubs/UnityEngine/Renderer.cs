// Stand-in for the Unity engine's renderers and materials: they keep their state and draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_sharedMaterial;
		Material[] m_moreMaterials = new Material[0];
		bool m_instanced;
		bool m_moreInstanced;

		public bool enabled { get; set; } = true;

		/// <summary>The box around what the renderer would draw, in its own space: a unit mesh unless whatever fills it sets it.</summary>
		public Bounds localBounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

		/// <summary>The local box placed by the transform, as a world-space box.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 a = transform.TransformPoint(localBounds.min);
				Vector3 b = transform.TransformPoint(localBounds.max);
				Vector3 lo = new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
				Vector3 hi = new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}

		/// <summary>Every material of the renderer, sharedMaterial first.</summary>
		public Material[] sharedMaterials
		{
			get
			{
				List<Material> all = new List<Material>();
				if (m_sharedMaterial != null)
					all.Add(m_sharedMaterial);
				all.AddRange(m_moreMaterials);
				return all.ToArray();
			}
			set
			{
				sharedMaterial = value.Length > 0 ? value[0] : null;
				m_moreMaterials = value.Skip(1).ToArray();
				m_moreInstanced = false;
			}
		}

		/// <summary>The renderer's own copies of all its materials, made on first use.</summary>
		public Material[] materials
		{
			get
			{
				Material first = material;
				if (!m_moreInstanced)
				{
					m_moreMaterials = m_moreMaterials.Select(m => new Material(m)).ToArray();
					m_moreInstanced = true;
				}
				return sharedMaterials;
			}
		}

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
		}

	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public Shader shader { get; set; }

		/// <summary>A blank material asset, as Resources gives for art that isn't there.</summary>
		Material() : this((Shader)null)
		{
		}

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

		/// <summary>Where the main texture starts, as a fraction of it (moves a strip of frames).</summary>
		public Vector2 mainTextureOffset
		{
			get
			{
				object value;
				return m_properties.TryGetValue("_MainTex_ST", out value) ? (Vector2)value : new Vector2(0f, 0f);
			}
			set { m_properties["_MainTex_ST"] = value; }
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

		/// <summary>Whether the material has a value under the name.</summary>
		public bool HasProperty(string propertyName)
		{
			return m_properties.ContainsKey(propertyName);
		}

		public Color GetColor(string propertyName)
		{
			object value;
			return m_properties.TryGetValue(propertyName, out value) && value is Color ? (Color)value : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color value)
		{
			m_properties[propertyName] = value;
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
		/// <summary>The shader of that name: a blank one, as there are no shader files here.</summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}
}
