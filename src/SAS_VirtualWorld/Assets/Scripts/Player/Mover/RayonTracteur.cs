/*
 * Grows a trigger box along its local Y axis and hands whatever it captures to a TransportTrigger
 * on the same GameObject, to be pulled toward a target point. It captures the local player, or the
 * vehicle the player sits in. Enabling runs init, which records the box's original size and the
 * player's fly state. Update then launches the growth coroutine and the towing on flagged frames.
 * Leaving the trigger restores the player's movement settings; disabling restores both those
 * settings and the box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RayonTracteur : MonoBehaviour {

	[Header("Vehicule detenteur")]
	public GameObject vehicule;

	[Header("Autoriser tractage vehicule")]
	public bool autoriser_tractage_vehicule = false; //po mettre sur true sinon les vehiucles peuvent etre tractés par les vehicules par les vehicules par le player par les vehicules par le player par ...

	GameObject local_player;

	[Header("Point de mire traction")]
	public GameObject point_de_mire_traction;

	[Header("Abaisser rayon tracteur")]
	public bool abaisser_rayon_tracteur = true;

	[Header("Longeur max du rayon tracteur")]
	public float longueur_rayon = 50;

	[Header("Vitesse de descente (1,2,3,4,etc)")]
	public float vitesse_descente = 1;

	[Header("Activer fly pendant traction")]
	public bool activer_fly_traction = false;

	[Header("Stopper_transport_exit_trigger")]
	public bool stopper_transport_exit_trigger = true;

	bool start_agrandir_rayon_tracteur = false;

	BoxCollider collider_rayon;
	GameObject player_a_tracter;


	float collider_centerY_origin;
	float collider_height_origin;

	bool activer_fly_origine;

	bool start_tracter_player=false;


	// Use this for initialization
	void Awake () {
		collider_rayon = gameObject.GetComponent<BoxCollider>();

		// Found by name once; every later step assumes an object named LocalPlayer exists.
		local_player = GameObject.Find("LocalPlayer");
	}


	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The flag is cleared before starting, so only one growth coroutine is launched per
		// enable.
		if (start_agrandir_rayon_tracteur){
			start_agrandir_rayon_tracteur = false;
			StartCoroutine(agrandir_rayon_tracteur());
		}

		// Stays set until tracter_player finds a TransportTrigger, so without one the towing is
		// retried every frame.
		if (start_tracter_player){
			tracter_player();
		}
	}


	void OnEnable() {
		init();
	}


	void OnDisable() {
		// Restores the height and center saved by init, undoing the growth.
		collider_rayon.center = new Vector3(collider_rayon.center.x, collider_centerY_origin, collider_rayon.center.z);
		collider_rayon.size = new Vector3(collider_rayon.size.x, collider_height_origin, collider_rayon.size.z);

		//si ya activate_fly mettre active_fly a false et eteindre la gravité !!!
		if (activer_fly_traction && ! activer_fly_origine){
			MoveController mvt_ctlr = local_player.GetComponent<MoveController>();
			mvt_ctlr.activate_fly = false;
			mvt_ctlr.GravityOff();
			mvt_ctlr.gravityField = true;
			mvt_ctlr.gravity = 3.0f;
		}
	}


	void init()
	{
		collider_centerY_origin = collider_rayon.center.y;
		collider_height_origin = collider_rayon.size.y;

	
		// A player already aboard this vehicle gets a disabled trigger, so the beam does not
		// capture its own passenger.
		if(!local_player.transform.IsChildOf(vehicule.transform)) 
		{
			//enable collider and abaisser
			collider_rayon.enabled = true;
			if (abaisser_rayon_tracteur){
				start_agrandir_rayon_tracteur = true;
			}
		}
		else 
		{
			//disable collider
			collider_rayon.enabled = false;
		}


		//on sauvegarde l'etat d'origine pour le fly...
		MoveController mvt_ctlr = local_player.GetComponent<MoveController>();
		// Saved here, before any capture, so exit and disable can tell whether fly was switched on
		// by the beam.
		activer_fly_origine = mvt_ctlr.activate_fly;
	}


	IEnumerator agrandir_rayon_tracteur()
	{
		// Growth starts three seconds after enabling.
		yield return new WaitForSeconds (3);

		//une seule coroutine : le rayon s'agrandit a chaque image jusqu'a sa longueur max
		bool agrandir = true;
		while (agrandir){
			// Each frame adds 0.05 × vitesse_descente to the height and centers the box at half
			// that height, so it spans local Y from 0 to the new height. With speed 1, a box of
			// height 1 needs 981 frames to pass 50, and the last step leaves it just above
			// longueur_rayon.
			float new_height = (float) (collider_rayon.size.y + 0.05 * vitesse_descente);
			float new_center_Y = new_height / 2;

			collider_rayon.size = new Vector3(collider_rayon.size.x, new_height, collider_rayon.size.z);
			collider_rayon.center = new Vector3(collider_rayon.center.x, new_center_Y, collider_rayon.center.z);

			if (new_height > longueur_rayon)
				agrandir = false;
			else
				yield return null;
		}
	}



	void OnTriggerEnter(Collider other){
		// Reacts only to the local player or the vehicle the player is seated in, and never to the
		// beam's own vehicle.
		if( other.gameObject == local_player || other.gameObject == VehiculeSeatController.vehicule_linked_to_player )
		{
			if (other.gameObject != vehicule){

				//si le assis est dans un vehicule on se le bloc => on se fait tracter nous !!!
				if (VehiculeSeatController.vehicule_linked_to_player != null && ! autoriser_tractage_vehicule){
					GameObject global_interface_ctlr = GameObject.FindWithTag("GlobalInterfaceController");
					GlobalInterfaceController global_ctlr = global_interface_ctlr.GetComponent<GlobalInterfaceController>();
					global_ctlr.current_interface_controller.Clic_bt_seatOff();

					player_a_tracter = local_player;
				}
				else if (VehiculeSeatController.vehicule_linked_to_player != null && autoriser_tractage_vehicule){
					player_a_tracter = VehiculeSeatController.vehicule_linked_to_player;
				}
				else{
					player_a_tracter = local_player;
				}


				// The towing itself happens in the next Update, through tracter_player.
				start_tracter_player = true;

				if (activer_fly_traction){
					MoveController mvt_ctlr = local_player.GetComponent<MoveController>();
					mvt_ctlr.activate_fly = true;
				}
			}
		}
	}


	void OnTriggerExit(Collider other){
		if( other.gameObject == local_player || other.gameObject == VehiculeSeatController.vehicule_linked_to_player ){

			// Leaving the beam stops the transport on this GameObject's TransportTrigger when
			// stopper_transport_exit_trigger is set.
			if (stopper_transport_exit_trigger){
				TransportTrigger transp_trig = GetComponent<TransportTrigger>();
				transp_trig.stopper_transport();
			}


			if (activer_fly_traction && ! activer_fly_origine){
				MoveController mvt_ctlr = local_player.GetComponent<MoveController>();
				mvt_ctlr.activate_fly = false;
				mvt_ctlr.GravityOff();
				mvt_ctlr.gravityField = true;
				mvt_ctlr.gravity = 3.0f;
			}
		}
	}


	void tracter_player()
	{
		TransportTrigger transp_trig = GetComponent<TransportTrigger>();
		
		if (transp_trig != null){

			// Without point_de_mire_traction, the trigger's existing waypoints are reused;
			// otherwise they are replaced by that single point.
			GameObject[] liste_wp = new GameObject[1];
			if (point_de_mire_traction == null)
				liste_wp = transp_trig.Liste_waypoints;
			else
				liste_wp[0] = point_de_mire_traction;

			transp_trig.Liste_waypoints = liste_wp;
			transp_trig.init_way_points();
			transp_trig.activer_transport(player_a_tracter, autoriser_tractage_vehicule);

			start_tracter_player = false;

		}
	}





}
