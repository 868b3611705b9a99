// Stand-in for the Unity engine's Rect.
namespace UnityEngine
{
	/// <summary>
	/// Only edges are exposed; Unity's Rect also has x, y, width and height.
	/// </summary>
	public struct Rect
	{
		[SerializeField]
		float m_XMin;
		[SerializeField]
		float m_YMin;
		[SerializeField]
		float m_Width;
		[SerializeField]
		float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public float xMin
		{
			get { return m_XMin; }
			set
			{
				float oldXMax = xMax;
				m_XMin = value;
				m_Width = oldXMax - m_XMin;
			}
		}

		public float xMax
		{
			get { return m_Width + m_XMin; }
			set { m_Width = value - m_XMin; }
		}

		public float yMin
		{
			get { return m_YMin; }
			set
			{
				float oldYMax = yMax;
				m_YMin = value;
				m_Height = oldYMax - m_YMin;
			}
		}

		public float yMax
		{
			get { return m_Height + m_YMin; }
			set { m_Height = value - m_YMin; }
		}
	}
}
