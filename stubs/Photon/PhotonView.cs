// Stand-in for Photon PUN classic (Exit Games): Photon.MonoBehaviour, PhotonView, PhotonStream,
// PhotonMessageInfo. See PhotonNetwork.cs for what the stand-in does.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		// The PhotonView the scene gives this object; added on first use when the scene has none.
		public PhotonView photonView
		{
			get {
				PhotonView view = GetComponent<PhotonView>();
				return view != null ? view : gameObject.AddComponent<PhotonView>();
			}
		}
	}
}

public class PhotonView : MonoBehaviour
{
	public int group;
	public Component observed;   // the master sends its OnPhotonSerializeView data to the others in the room

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}
}

// The values an observed component writes into the list, or reads back from it in the same order.
public class PhotonStream
{
	readonly List<object> data;
	int read;
	public readonly bool isWriting;
	public PhotonStream(bool isWriting, List<object> data) { this.isWriting = isWriting; this.data = data; }
	public void Serialize(ref int value)
	{
		if (isWriting) data.Add(value);
		else value = (int)data[read++];
	}
}

public struct PhotonMessageInfo { }
