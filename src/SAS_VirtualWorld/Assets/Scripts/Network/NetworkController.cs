using UnityEngine;

//controleur reseau (objet ntwkCtrl)
public class NetworkController : MonoBehaviour {

	//envoyer tout de suite la position du joueur local
	public void ForceSendTransform(){
		GameObject.Find("LocalPlayer").GetComponent<NetworkTransformSender>().ForceSendTransform();
	}

}
