using UnityEngine;

public class VesselControllerScript : MonoBehaviour {

	//asseoir le joueur local dans ce vaisseau (siege pilote ou non : un seul siege ici)
	public void demander_attribution_siege_auto(bool siege_pilote){
		GameObject local_player = GameObject.Find("LocalPlayer");

		local_player.transform.parent = transform;
		VehiculeSeatController.vehicule_linked_to_player = gameObject;
	}

}
