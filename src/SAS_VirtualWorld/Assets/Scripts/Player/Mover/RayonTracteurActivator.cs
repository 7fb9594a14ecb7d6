/*
 * Mirrors its own enabled state onto the tractor-beam object of the vehicle the player was seated
 * in at Awake. Later seat changes are not picked up, and nothing happens if there is no dashboard
 * or beam object.
 */
using UnityEngine;

public class RayonTracteurActivator : MonoBehaviour {


	VesselDashboardController vess_dash_ctrlr;

	// Use this for initialization
	void Awake () {
		if (VehiculeSeatController.vehicule_linked_to_player != null){
			vess_dash_ctrlr = VehiculeSeatController.vehicule_linked_to_player.GetComponent<VesselDashboardController>();
		}
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnEnable() {
		if (vess_dash_ctrlr != null && vess_dash_ctrlr.rayon_trateur_GO != null)
		{
			vess_dash_ctrlr.rayon_trateur_GO.SetActive(true);
		}
	}
	
	
	void OnDisable() {
		if (vess_dash_ctrlr != null && vess_dash_ctrlr.rayon_trateur_GO != null)
		{
			vess_dash_ctrlr.rayon_trateur_GO.SetActive(false);
		}
	}
   

}
