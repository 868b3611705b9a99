using UnityEngine;

/// <summary>
/// Base of the components that hold a screen's parts for its presenter.
/// </summary>
public class MBView : MonoBehaviour
{
}
