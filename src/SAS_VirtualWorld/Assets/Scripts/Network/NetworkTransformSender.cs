using UnityEngine;

public class NetworkTransformSender : MonoBehaviour {

	//envoyer tout de suite le nom, la position et la rotation de cet objet au serveur de jeu
	public void ForceSendTransform(){
		GameServer.ReceiveTransform(name, transform.position, transform.rotation);
	}

}
