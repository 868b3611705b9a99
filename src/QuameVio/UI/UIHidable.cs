using UnityEngine;

namespace QuameVio.UI
{
	/// <summary>
	/// Something on screen that can be hidden and shown again.
	/// </summary>
	public interface UIHidable
	{
		Transform transform { get; }
		bool isHidden { get; }
		void Hide(bool tf);
	}
}
