using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
	/// <summary>
	/// Names of the goal triggers this ball passed, in order.
	/// </summary>
	public List<string> collisionName = new List<string>();
}
