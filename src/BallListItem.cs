using UnityEngine;

public class BallListItem : MonoBehaviour
{
	public bool bLock = true;

	/// <summary>
	/// Unlocks the item and hides its "Lock" child.
	/// </summary>
	public void UnLock()
	{
		bLock = false;

		Transform lockObj = transform.FindChild("Lock");
		if (null != lockObj)
		{
			lockObj.gameObject.SetActive(false);
		}
	}
}
