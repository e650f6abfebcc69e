using UnityEngine;

/// <summary>
/// Marks a background part whose lightmap is set by hand after it is loaded from a bundle.
/// </summary>
public class SetLightmapsManually : MonoBehaviour
{
	public bool m_setLightmapArray;
	public bool m_setLightmapValues;
}
