using UnityEngine;

public class TriggerSeatDeclencheur : MonoBehaviour {

	public GameObject vehicule;

	public TransportTrigger transport_trigger_script;

	GameObject local_player;


	// Use this for initialization
	void Awake () {
		local_player = GameObject.Find("LocalPlayer");
	}


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == local_player)
		{
			welcome_on_board();

			//on arrete le moteur a effet de la transportTrigger de ce vehicule !
			transport_trigger_script.stopper_transport();
			transport_trigger_script.enabled = false;
			transport_trigger_script.enabled = true;

		}
	}


	public void welcome_on_board()
	{
		// Does nothing when no vehicule is set or the player already sits in it. A seat in another
		// vehicle is left before the automatic seat request.
		if (vehicule != null && VehiculeSeatController.vehicule_linked_to_player != vehicule){

			//si on etait dans un autre vehicule seat on quite
			if (VehiculeSeatController.vehicule_linked_to_player != null){
				GameObject global_interface_ctlr = GameObject.FindWithTag("GlobalInterfaceController");
				GlobalInterfaceController global_ctlr = global_interface_ctlr.GetComponent<GlobalInterfaceController>();
				global_ctlr.current_interface_controller.Clic_bt_seatOff();
			}

			VesselControllerScript vessel_controller = vehicule.GetComponent<VesselControllerScript>();

			vessel_controller.demander_attribution_siege_auto(false);



	      }
	}



}
