/*
 * Moves a player's object along a chain of waypoints when it enters this trigger, and keeps its
 * MoveController disabled until the path ends. Start finds the local player and the camera, then
 * builds the path once: init_way_points copies Liste_waypoints and can run
 * generer_waypoints_intermediaires to replace the corners with smoothed clones. activer_transport
 * stores the player, disables its MoveController and calls deplacer_joueur, which selects the next
 * waypoint. Update then calls move_on each frame, and move_on calls deplacer_joueur again on each
 * arrival. stopper_transport ends the run after trigger exit, OnDisable, the last waypoint or an
 * interruption, and restores the camera and controls only if a player was set.
 */
using UnityEngine;

public class TransportTrigger : MonoBehaviour {

	/// <summary>
	/// When true, entering and leaving this collider starts and stops the transport for the local
	/// player; when false, only direct calls to activer_transport and stopper_transport do.
	/// </summary>
	public bool declenchement_trigger = true;

	private GameObject player; // Player gameobject
	private GameObject local_player;
	private CharacterController controller;
	private MoveController script_move;
	private NetworkTransformSender ntwts;
	/// <summary>
	/// Vertical beam mode: on each activation the last waypoint is replaced by a clone set at the
	/// player's x and z but at the original waypoint's height.
	/// </summary>
	public bool type_faisceau_vertical = false ;
	/// <summary>
	/// Euler angles added to the facing direction before the player is turned, so a model whose
	/// forward axis differs still faces along the path.
	/// </summary>
	public Vector3 rotation_offset_player = Vector3.zero;
	public bool zoom_max_during_transport = false ;
	private GameObject camera ;
	private float zoom_distance;
	public bool activer_rotation = true ;
	public float vitesse_player = 50f;
	public float vitesse_rotation_player = 50f;
	/// <summary>
	/// When the remaining distance falls below this percentage of the current segment's length, the
	/// player starts turning toward the following waypoint.
	/// </summary>
	public float pourcentage_anticipation_rotation_avant_waypoint = 25f;
	public GameObject[] Liste_waypoints;
	public bool algorithme_generation_waypoints_intermediaires = true ;
	/// <summary>
	/// Number of smoothing passes; each pass works on the previous output, so n base waypoints give
	/// 2n-1 after one pass and 4n-3 after two.
	/// </summary>
	public int nb_passage_algorythme =1;
	/// <summary>
	/// Path actually followed; init_way_points overwrites it, so values set in the Inspector are
	/// replaced at Start.
	/// </summary>
	public GameObject[] Liste_waypoints_interpoles;
	/// <summary>
	/// Fractions along a segment where the clones go; with 0.33 and 0.66, a segment from 0 to 9
	/// gets points at 2.97 and 5.94.
	/// </summary>
	public float facteur_interpolation_debut_trajectoire = 0.33f;
	public float facteur_interpolation_fin_trajectoire = 0.66f;
	public bool desactiver_gameobject_apres_transport = false;
	private GameObject waypoint_dest;
	private Transform parent_waypoints;
	private bool moveOn;
	private bool interrompre_transport;
	/// <summary>
	/// Stays at -1 until a transport starts; stopper_transport pushes it past the end so
	/// deplacer_joueur cannot pick a waypoint.
	/// </summary>
	private int index_current_waypoint = -1;

	private float distance_waypoints;

	private bool autoriser_monture;

	/// <summary>
	/// Counts movement frames so the network transform is forced out only on every tenth one.
	/// </summary>
	private int count_envoi_transform;

	// Use this for initialization
	void Start () {
		// Found once by name; the trigger callbacks compare the colliding object against this
		// reference.
		local_player = GameObject.Find("LocalPlayer");
		this.transform.gameObject.layer = 10;
		camera = GameObject.Find("Main Camera");
		// The path is built once here; activer_transport rebuilds it only in vertical beam mode.
		init_way_points();
	}

	private void Update()
	{
		// moveOn is set by deplacer_joueur and cleared on arrival or stop, so move_on runs only
		// while a waypoint is selected.
		if (moveOn && !interrompre_transport)
			{
			move_on();
		}	

	}

	void OnTriggerEnter(Collider other) {

		if (declenchement_trigger && other.transform.gameObject.Equals(local_player) ){
			// Only the exact local player object matches, but the root of its hierarchy is what
			// gets moved.
			activer_transport(other.transform.root.gameObject);
		}
	}

	void OnTriggerExit(Collider other){
		if (declenchement_trigger && other.transform.gameObject.Equals(local_player) ){
			// Leaving the collider ends the transport at once, even if waypoints remain.
			stopper_transport();
		}
	}

	////////////////////////////////////////////
	/// Activation du montant de transport (lumineux et guide)
	////////////////////////////////////////////
	public void activer_transport(GameObject objet_a_transporter, bool autoriser_monture = true){

		// Scripter une condition qui autorise ou non le transport si le joueur est un avatar ou si il est sur une monture

		if ( !autoriser_monture && objet_a_transporter != local_player )
			return ;

		// Creer un waypoint au dessus du dernier waypoint à la hauteur du joueur

		if (type_faisceau_vertical && Liste_waypoints.Length > 0){

			// The last original waypoint serves as the template; the clone is written back into
			// Liste_waypoints, so later activations start from that clone.
			GameObject waypoint_original = Liste_waypoints[Liste_waypoints.Length - 1] ;

			GameObject nouveau_waypoint = Instantiate(waypoint_original, local_player.transform.parent );

			// For example, a player at (4, 0, 7) and a waypoint at (0, 20, 0) give (4, 20, 7).
			Vector3 nouvelle_position_waypoint = new Vector3(local_player.transform.position.x , waypoint_original.transform.position.y, local_player.transform.position.z);

			nouveau_waypoint.transform.position = nouvelle_position_waypoint;

			Liste_waypoints[Liste_waypoints.Length - 1] = nouveau_waypoint;

			// Rebuilds the interpolated path so it ends at the new position.
			init_way_points();				

		}

		interrompre_transport = false;
		// Read by move_on, which stops the transport when mounts are refused and a vehicle is
		// linked to the player.
		this.autoriser_monture = autoriser_monture;

		player = objet_a_transporter;
		
		// controller is CharacterController component in player gameobject
		controller = player.GetComponent<CharacterController>();

		ntwts = player.GetComponent<NetworkTransformSender>();

		count_envoi_transform = 0;

		if (zoom_max_during_transport){
			// Saved so stopper_transport can return the camera to the same zoom.
			zoom_distance = camera.GetComponent<WowCamera_003>().get_zoom_value();
			camera.GetComponent<WowCamera_003>().zoomer_maximum();
		}

		script_move = player.GetComponent<MoveController>();

		if (script_move != null){		
			// The player is put into its flying idle state, then MoveController is disabled so its
			// input does not fight the scripted movement; stopper_transport re-enables it.
			script_move.StartFlyIdle();
			script_move.enabled = false;
		}

		// With an empty path nothing moves, and the controls stay disabled until stopper_transport
		// is called.
		if (Liste_waypoints_interpoles.Length > 0){
			index_current_waypoint = 0 ;
			deplacer_joueur();
		}

	}

	////////////////////////////////////////////
	/// initialiser la liste des waypoints, generation intermédiaires
	////////////////////////////////////////////
	public void init_way_points(){
		// Starts from the base array itself, not a copy; generer_waypoints_intermediaires then
		// replaces this reference with a new array.
		Liste_waypoints_interpoles = Liste_waypoints;

		if(Liste_waypoints.Length > 0 && Liste_waypoints[0] != null){
			// The clones made by the smoothing are parented under the first waypoint's parent.
			parent_waypoints = Liste_waypoints[0].transform.parent ;
		}

		if (algorithme_generation_waypoints_intermediaires){

			for(int i = 0 ; i < nb_passage_algorythme ; i++ ){
				generer_waypoints_intermediaires();
			}
		}
	}

	////////////////////////////////////////////
	/// Stoppper le transport, rendre le controle au joueur
	////////////////////////////////////////////
	public void stopper_transport(){
		//camera et controles ne sont rendus que si un transport est en cours
		bool transport_en_cours = player != null;
		// transport_en_cours is recorded before player is cleared, so a second call, such as the
		// OnDisable that follows SetActive(false), skips the camera and control restore.
		moveOn = false;
		interrompre_transport = true;
		player = null;
		controller = null;

		if (zoom_max_during_transport && transport_en_cours){
			camera.GetComponent<WowCamera_003>().zoomer_to_value ( zoom_distance );
		}

		if (script_move != null && transport_en_cours){		
			script_move.enabled = true;
		}

		// Any later deplacer_joueur call finds the index out of range.
		index_current_waypoint = Liste_waypoints_interpoles.Length + 1;

		if (desactiver_gameobject_apres_transport){

			// Deactivating fires OnDisable, which calls this method again with player already
			// null.
			this.gameObject.SetActive(false);

		}
		

	}

	void OnDisable(){
		// Disabling the trigger mid-transport gives control back to the player.
		stopper_transport();
	}

	/// <summary>
	/// Creation des waypoints intermediares. 
	/// </summary>
	void generer_waypoints_intermediaires(){

		// Paths of two waypoints or fewer are left unchanged.
		if (Liste_waypoints_interpoles.Length > 2){
			
			// With three waypoints there are five slots: the first segment fills three and the
			// last segment fills two.
			int nb_waypoints_total = Liste_waypoints_interpoles.Length * 2 - 1;

			GameObject[] Liste_waypoint_finales = new GameObject[nb_waypoints_total];

			int indice_current_waypoint = 0;
		
			// Only the last original waypoint is kept; every other entry is a clone between
			// waypoints, which rounds the corners.
			for (int i = 0 ; i < Liste_waypoints_interpoles.Length - 1 ; i ++){

				if (i == 0){	

					/////////////////////////////
					/// 
					/// 1 - Premier point, position joueur et du premier waypoint
					/// waypoint : premier waypoint
					/// waypointBis : second waypoint apres le premier waypoint
					/// 
					////////////////////////////

					GameObject waypoint = gameObject ;
					// The first segment runs from this trigger's own position to the first
					// waypoint; a trigger at (0,0,0) and a waypoint at (3,0,0) with factor 0.66
					// give a clone at (1.98,0,0).
					GameObject waypointBis = Liste_waypoints_interpoles[0];

					Vector3 direction = (waypointBis.transform.position -  waypoint.transform.position)* facteur_interpolation_fin_trajectoire;

					Vector3 nouvelle_position = waypoint.transform.position + direction ;

					GameObject nouveau_waypoint = Instantiate( waypointBis , nouvelle_position, waypointBis.transform.rotation);

					Liste_waypoint_finales[indice_current_waypoint] = nouveau_waypoint ;

					nouveau_waypoint.transform.parent = parent_waypoints;

					indice_current_waypoint ++;

					/////////////////////////////
					/// 
					/// 2 - Premier point et suivant
					/// waypoint : premier waypoint
					/// waypointBis : second waypoint apres le premier waypoint
					/// 
					////////////////////////////

					waypoint = Liste_waypoints_interpoles [ 0 ];
					waypointBis = Liste_waypoints_interpoles [ 1 ];

					direction = (waypointBis.transform.position -  waypoint.transform.position)* facteur_interpolation_debut_trajectoire;

					nouvelle_position = waypoint.transform.position + direction ;

					// Each clone takes the rotation of the segment's end waypoint.
					nouveau_waypoint = Instantiate( waypoint , nouvelle_position, waypointBis.transform.rotation);

					Liste_waypoint_finales[indice_current_waypoint] = nouveau_waypoint ;

					nouveau_waypoint.transform.parent = parent_waypoints;

					indice_current_waypoint ++;

					/////////////////////////////
					/// 
					/// 3 - Premier point et suivant
					/// waypoint : premier waypoint
					/// waypointBis : second waypoint apres le premier waypoint
					/// 
					////////////////////////////

					waypoint = Liste_waypoints_interpoles [ 0 ];
					waypointBis  = Liste_waypoints_interpoles [ 1 ];

					direction = (waypointBis.transform.position -  waypoint.transform.position)* facteur_interpolation_fin_trajectoire;

					nouvelle_position = waypoint.transform.position + direction ;

					nouveau_waypoint = Instantiate( waypoint , nouvelle_position, waypointBis.transform.rotation);

					Liste_waypoint_finales[indice_current_waypoint] = nouveau_waypoint ;

					nouveau_waypoint.transform.parent = parent_waypoints;

					indice_current_waypoint ++;

				}
				else if (i == Liste_waypoints_interpoles.Length - 2){

					/////////////////////////////
					/// 
					/// Dernier point
					/// waypoint : avant dernier waypoint
					/// waypointBis : dernier waypoint
					/// 
					////////////////////////////

					GameObject waypoint = Liste_waypoints_interpoles [i] ;
					// The last segment gets one clone near its start, then the final waypoint
					// itself.
					GameObject waypointBis  = Liste_waypoints_interpoles [i + 1] ;

					Vector3 direction = (waypointBis.transform.position -  waypoint.transform.position)* facteur_interpolation_debut_trajectoire;

					Vector3 nouvelle_position = waypoint.transform.position + direction ;

					GameObject nouveau_waypoint = Instantiate( waypoint , nouvelle_position, waypointBis.transform.rotation);

					Liste_waypoint_finales[indice_current_waypoint] = nouveau_waypoint ;

					nouveau_waypoint.transform.parent = parent_waypoints;

					indice_current_waypoint ++;

					// Fills the last slot, index 2n-2, so the path ends exactly on the real final
					// waypoint.
					Liste_waypoint_finales[indice_current_waypoint] = waypointBis ;

				}
				else {
					/////////////////////////////
					/// 
					/// Les autres points et points suivants
					/// waypoint : parcours de la 1ere liste de waypoint
					/// waypointBis : parcours sur la 2eme liste de waypoint
					/// 
					////////////////////////////

					GameObject waypoint = Liste_waypoints_interpoles [i] ;
					GameObject waypointBis = Liste_waypoints_interpoles [i + 1] ;

					Vector3 direction = (waypointBis.transform.position -  waypoint.transform.position)* facteur_interpolation_debut_trajectoire;

					Vector3 nouvelle_position = waypoint.transform.position + direction ;

					GameObject nouveau_waypoint = Instantiate( waypoint , nouvelle_position, waypointBis.transform.rotation);

					Liste_waypoint_finales[indice_current_waypoint] = nouveau_waypoint ;

					nouveau_waypoint.transform.parent = parent_waypoints;

					indice_current_waypoint ++;

					/////////////////////////////
					/// 
					/// Les autres points et points suivants
					/// waypoint : parcours de la 1ere liste de waypoint
					/// waypointBis : parcours sur la 2eme liste de waypoint
					/// 
					////////////////////////////

					waypoint = Liste_waypoints_interpoles [i] ;
					waypointBis = Liste_waypoints_interpoles [i + 1] ;

					direction = (waypointBis.transform.position -  waypoint.transform.position)* facteur_interpolation_fin_trajectoire;

					nouvelle_position = waypoint.transform.position + direction ;

					nouveau_waypoint = Instantiate( waypoint , nouvelle_position, waypointBis.transform.rotation);

					Liste_waypoint_finales[indice_current_waypoint] = nouveau_waypoint ;

					nouveau_waypoint.transform.parent = parent_waypoints;

					indice_current_waypoint ++;
					
				}
			}

			// Only the path reference changes; Liste_waypoints keeps its own array.
			Liste_waypoints_interpoles = Liste_waypoint_finales;
		}

	}


	/// <summary>
	///  Demarrer l'iteration des waypoints pour le deplacement du joueur
	/// </summary>
	void deplacer_joueur(){

		// Running past the end is how the last waypoint finishes the transport.
		if (index_current_waypoint < Liste_waypoints_interpoles.Length){
			waypoint_dest = Liste_waypoints_interpoles[index_current_waypoint];

			// distance_waypoints is the segment length used for move_on's percentage; the first
			// segment is measured from the player's position.
			if (index_current_waypoint == 0)
				distance_waypoints = Vector3.Distance(waypoint_dest.transform.position , player.transform.position );
			else {
				GameObject waypoint_precedent = Liste_waypoints_interpoles[index_current_waypoint - 1];
				distance_waypoints = Vector3.Distance(waypoint_dest.transform.position , waypoint_precedent.transform.position );
			}

			moveOn = true;
		}
		else {
			stopper_transport();
		}

	}

	/// <summary>
	/// Course aux waypoints
	/// </summary>
	void move_on(){

		// Checked every frame, so mounting a vehicle during a transport that refuses mounts stops
		// it.
		if (interrompre_transport || ( !autoriser_monture && VehiculeSeatController.vehicule_linked_to_player != null ) ) {
			moveOn = false;
			stopper_transport();
		}
		else {
			
			if (controller != null){

				Vector3 controller_target_dir = waypoint_dest.transform.position - player.transform.position;

				float Distance = Vector3.Distance(waypoint_dest.transform.position , player.transform.position );

				// Remaining share of the segment; 2 units left of 10 gives 20, below the default
				// 25, so the turn toward the next waypoint begins.
				int Pourcentage_distance_courrante = (int)(Distance*100/distance_waypoints);

				// On change de point en deca de 30cm de la position actuelle

				if (Distance < 0.3){

					// Within 0.3 units the waypoint counts as reached, and the next one is
					// selected in the same frame.
					moveOn = false;

					index_current_waypoint ++;

					deplacer_joueur();

				}
				else {

					// Step for this frame; speed 50 with a 0.02 s frame moves 1 unit.
					Vector3 newDirection = controller_target_dir.normalized * vitesse_player * Time.deltaTime;

					count_envoi_transform ++;

					if ( count_envoi_transform % 10 == 0 &&  ntwts != null )
						ntwts.ForceSendTransform();


					// If the step is shorter than what remains, move by the step; otherwise move
					// by the whole remaining vector so the player lands on the waypoint instead of
					// passing it.
					if (newDirection.sqrMagnitude < controller_target_dir.sqrMagnitude)
					{

						// Anticipation needs a following waypoint, hence the Length - 1 bound.
						if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && Pourcentage_distance_courrante < pourcentage_anticipation_rotation_avant_waypoint){

							// Calculer le point suivant pour anticiper la rotation

							GameObject waypoint_dest_apres = Liste_waypoints_interpoles[index_current_waypoint + 1];

							Vector3 controller_target_dir_suivant = waypoint_dest_apres.transform.position - player.transform.position;

							Vector3 newDirection_suivant = controller_target_dir_suivant.normalized * vitesse_player * Time.deltaTime;

							// Only the facing uses the next waypoint; Move below still heads for
							// the current one.
							Quaternion newDirectionRotation = Quaternion.Euler(Quaternion.LookRotation(newDirection_suivant).eulerAngles + rotation_offset_player);

							// Faire la rotation en anticipant le point suivant

							if ( activer_rotation ){
								// RotateTowards turns at most vitesse_rotation_player degrees per
								// second.
								player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, newDirectionRotation, vitesse_rotation_player * Time.deltaTime);
							}

							controller.Move(newDirection);

						}
						else {

							Quaternion newDirectionRotation = Quaternion.Euler(Quaternion.LookRotation(newDirection).eulerAngles + rotation_offset_player);

							if (activer_rotation){
								player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, newDirectionRotation, vitesse_rotation_player * Time.deltaTime);
							}

							controller.Move(newDirection);
						}

					}
					else {

						if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && Pourcentage_distance_courrante < pourcentage_anticipation_rotation_avant_waypoint){

							// Calculer le point suivant pour anticiper la rotation

							GameObject waypoint_dest_apres = Liste_waypoints_interpoles[index_current_waypoint + 1];

							Vector3 controller_target_dir_suivant = waypoint_dest_apres.transform.position - player.transform.position;

							Quaternion newDirectionRotation = Quaternion.Euler(Quaternion.LookRotation(controller_target_dir_suivant).eulerAngles + rotation_offset_player);

							// Faire la rotation en anticipant le point suivant

							if ( activer_rotation ){
								player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, newDirectionRotation, vitesse_rotation_player * Time.deltaTime);
							}

							controller.Move(controller_target_dir);
						}
						else {

							Quaternion newDirectionRotation = Quaternion.Euler(Quaternion.LookRotation(controller_target_dir).eulerAngles + rotation_offset_player);

							if ( activer_rotation ){
								player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, newDirectionRotation, vitesse_rotation_player * Time.deltaTime);
							}

							controller.Move(controller_target_dir);
						}

					}
				}

			}
		}
	}
}
