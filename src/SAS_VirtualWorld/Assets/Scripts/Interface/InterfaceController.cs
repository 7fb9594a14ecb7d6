using UnityEngine;

//boutons de l'interface du joueur
public class InterfaceController : MonoBehaviour {

	//bouton quitter le siege : le joueur local descend de son vehicule
	public void Clic_bt_seatOff(){
		GameObject.Find("LocalPlayer").transform.parent = null;
		VehiculeSeatController.vehicule_linked_to_player = null;
	}

}
