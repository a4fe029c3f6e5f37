// Stand-in for Photon PUN: the script bases Photon.MonoBehaviour and Photon.PunBehaviour.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}

	public class PunBehaviour : MonoBehaviour
	{
	}
}
