// Stand-in for Photon's PhotonView. The game's server is not rebuilt: an RPC is kept, not sent.
using System.Collections.Generic;
using UnityEngine;

public enum PhotonTargets
{
	All,
	Others,
	MasterClient
}

public class PhotonView : MonoBehaviour
{
	public List<object[]> sent = new List<object[]>();

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		List<object> call = new List<object> { methodName, target };
		call.AddRange(parameters);
		sent.Add(call.ToArray());
	}
}
