/*
 * Builds the demo scene and lets the console runner drive it. charger clears static state shared
 * by the scripts and passes construire to Host.Load. construire creates each object with the
 * objet, prefab and boite helpers and fills script fields with data from monture, vitesses,
 * facteur, terrain and population. attendre turns seconds into a count of fixed frames, each one a
 * Host.Step of pas, and trouver looks objects up by name for the runner. Objects are linked by
 * direct references set here, such as the beam's vehicle and aim point.
 */
using System;
using System.Linq;
using UnityEngine;

//scene de demonstration, construite comme Unity la chargerait : le joueur local, le reseau, l'interface, la camera,
//les vitesses, un vaisseau avec son rayon tracteur et son siege, un ascenseur, un robot et le generateur de terrains
public static class Scene_demo {

	//duree d'une image
	public const float pas = 0.02f;

	public static void charger(){
		//nouveau lancement du jeu : personne n'est assis, le serveur n'a rien recu
		VehiculeSeatController.vehicule_linked_to_player = null;
		GameServer.LastTransforms.Clear();

		Host.Load(construire);
	}

	//faire tourner la scene pendant ce temps
	public static void attendre(float secondes){
		// With 0.02 s frames, "attendre 1" runs 50 of them; 0.01 s gives exactly 0.5, which
		// Math.Round takes to the even 0, so nothing runs, and a negative time runs none either.
		int nb_images = (int)Math.Round(secondes / pas);

		for (int i = 0 ; i < nb_images ; i++){
			Host.Step(pas);
		}
	}

	//un objet de la scene par son nom, actif ou non
	public static GameObject trouver(string nom){
		return Host.SceneObjects.FirstOrDefault(go => go.name == nom);
	}


	static void construire(){

		// joueur local
		GameObject joueur = objet("LocalPlayer", null, new Vector3(-20, 1, -20));
		joueur.tag = "Player";
		joueur.AddComponent<CharacterController>();
		joueur.AddComponent<MoveController>();
		joueur.AddComponent<NetworkTransformSender>();

		objet("Main Camera", null, new Vector3(-20, 5, -30)).AddComponent<WowCamera_003>();

		// reseau et montures
		GameObject ntwk = objet("ntwkCtrl", null, Vector3.zero);
		ntwk.tag = "ntwkCtrl";
		ntwk.AddComponent<NetworkController>();
		SpellController sorts = ntwk.AddComponent<SpellController>();
		// Each mount gets its F1 speeds as (speed, rotation speed, vertical magnitude), for
		// instance 12, 120 and 4 for the Licorne.
		sorts.liste_montures.liste_spells_montures = new Spell_monture[] { monture("Licorne", 12, 120, 4), monture("Dragon", 20, 90, 8) };
		sorts.liste_montures_nominatives.liste_spells_montures = new Spell_monture[] { monture("Tapis_volant", 8, 100, 3) };

		GameObject interface_go = objet("GlobalInterfaceController", null, Vector3.zero);
		interface_go.tag = "GlobalInterfaceController";
		interface_go.AddComponent<GlobalInterfaceController>().current_interface_controller = interface_go.AddComponent<InterfaceController>();

		// vitesses : f1 de chaque vehicule, facteurs de f2 a f5
		Vitesse vitesse = objet("Vitesse", null, Vector3.zero).AddComponent<Vitesse>();
		vitesse.liste_facteurs_parametres_vehicules = new Facteur_Parametre_vitesse_vehicule[] {
			facteur("f2", 2, 1.5f, 2), facteur("f3", 4, 2, 3), facteur("f4", 8, 2.5f, 4), facteur("f5", 16, 3, 5) };
		vitesse.parametres_vitesse_avatar = vitesses(5, 100, 2);
		vitesse.parametres_vitesse_greatshuttle = vitesses(30, 40, 10);

		construire_vaisseau();
		construire_ascenseur();

		// robot
		GameObject robot = objet("Robot", null, new Vector3(-40, 0, 0));
		robot.AddComponent<Animation>();
		robot.AddComponent<NetworkTransformSender>();
		robot.AddComponent<RobotAnimController>();

		objet("Spawn", null, Vector3.zero).AddComponent<TouchTheGround>();

		construire_generateur_terrains();
	}


	static void construire_vaisseau(){
		GameObject vaisseau = objet("Vaisseau", null, new Vector3(-60, 20, 60));
		vaisseau.AddComponent<CharacterController>().radius = 3;
		vaisseau.AddComponent<VesselControllerScript>();
		VesselDashboardController tableau_de_bord = vaisseau.AddComponent<VesselDashboardController>();

		// rayon tracteur retourne : sa boite grandit vers le bas
		GameObject rayon = objet("Rayon_tracteur", vaisseau, new Vector3(0, -1, 0));
		rayon.transform.rotation = Quaternion.Euler(180, 0, 0);
		boite(rayon, new Vector3(0, 0.5f, 0), new Vector3(4, 1, 4), true);
		RayonTracteur rayon_tracteur = rayon.AddComponent<RayonTracteur>();
		rayon_tracteur.vehicule = vaisseau;
		// The aim point is a child of the vessel, not of the beam, three units under it at (-60,
		// 17, 60).
		rayon_tracteur.point_de_mire_traction = objet("Point_de_mire", vaisseau, new Vector3(0, -3, 0));
		rayon_tracteur.longueur_rayon = 25;
		rayon_tracteur.vitesse_descente = 4;
		rayon_tracteur.activer_fly_traction = true;
		TransportTrigger transport_rayon = rayon.AddComponent<TransportTrigger>();
		transport_rayon.declenchement_trigger = false;
		rayon.SetActive(false);
		tableau_de_bord.rayon_trateur_GO = rayon;

		GameObject siege = objet("Siege", vaisseau, new Vector3(6, 0, 0));
		boite(siege, Vector3.zero, new Vector3(2, 2, 2), true);
		TriggerSeatDeclencheur declencheur = siege.AddComponent<TriggerSeatDeclencheur>();
		declencheur.vehicule = vaisseau;
		declencheur.transport_trigger_script = transport_rayon;

		// interrupteur du rayon, sur le tableau de bord
		GameObject interrupteur = objet("Interrupteur_rayon", null, Vector3.zero);
		interrupteur.AddComponent<RayonTracteurActivator>();
		interrupteur.SetActive(false);
	}


	static void construire_ascenseur(){
		GameObject ascenseur = objet("Ascenseur", null, new Vector3(-60, 0, -60));
		// The trigger column is centred 10 up and is 20 tall, so it spans y 0 to 20 and reaches 3
		// either side of (-60, 0, -60) in x and z.
		boite(ascenseur, new Vector3(0, 10, 0), new Vector3(6, 20, 6), true);
		TransportTrigger transport = ascenseur.AddComponent<TransportTrigger>();
		transport.zoom_max_during_transport = true;
		transport.vitesse_player = 10;
		// Waypoints are children of the elevator, so their positions are local: Waypoint_2 ends at
		// (-58, 8, -60) in the world, and the path climbs from y 3 to 18.
		transport.Liste_waypoints = new GameObject[] {
			objet("Waypoint_1", ascenseur, new Vector3(0, 3, 0)),
			objet("Waypoint_2", ascenseur, new Vector3(2, 8, 0)),
			objet("Waypoint_3", ascenseur, new Vector3(0, 13, 2)),
			objet("Waypoint_4", ascenseur, new Vector3(0, 18, 0)) };
	}


	static void construire_generateur_terrains(){
		TerrainGeneratorController generateur = objet("Generateur_terrains", null, Vector3.zero).AddComponent<TerrainGeneratorController>();
		generateur.temps_max_alloue_generation = 2;

		generateur.populationGenerator_prefab = prefab("PopulationGenerator");
		generateur.populationGenerator_prefab.AddComponent<PopulationEngine.PopulationGenerator>();

		// zones ou poussent les arbres, effacees en fin de generation
		generateur.liste_TerrainsPrefabs.liste_TerrainsPrefabs = new TerrainPrefab[] {
			terrain("desert", 100, new Vector3(25, 0.5f, 25), new Vector3(40, 1, 40), new Vector3(75, 0.5f, 70), new Vector3(30, 1, 40)),
			terrain("foret", 80, new Vector3(40, 0.5f, 20), new Vector3(60, 1, 30)) };

		GameObject rocher = prefab("Rocher");
		rocher.AddComponent<TouchTheGround>();
		GameObject arbre = prefab("Arbre");
		arbre.AddComponent<TouchTheGround>();
		GameObject buisson = prefab("Buisson");
		buisson.AddComponent<TouchTheGround>();

		TerrainGeneratorTheme theme = new TerrainGeneratorTheme();
		theme.nom = "Nature";
		// Rocks go on colliders tagged Terrain, 20 of them, and trees and bushes on those tagged
		// Zone, 30 of them.
		theme.liste_TerrainGenerators = new Population_Generator[] {
			population("Rochers", new GameObject[] { rocher }, 20, "Terrain"),
			population("Arbres", new GameObject[] { arbre, buisson }, 30, "Zone") };
		generateur.liste_Themes.liste_TerrainGeneratorsThemes = new TerrainGeneratorTheme[] { theme };
	}

	//terrain carre de cette taille, son sol (tag Terrain) en haut a y = 0, et ses zones (centre, taille) tag Zone
	static TerrainPrefab terrain(string nom_scene, float taille, params Vector3[] zones){
		GameObject terrain_go = prefab("Terrain_" + nom_scene);
		terrain_go.tag = "Terrain";
		terrain_go.AddComponent<Terrain>().terrainData = new TerrainData { size = new Vector3(taille, 20, taille) };
		// The ground box is centred at (taille/2, -0.5, taille/2), so its top face lies at y = 0
		// and covers 0 to taille in x and z; a zone box, 1 high and centred at y 0.5, tops out at
		// y = 1.
		boite(terrain_go, new Vector3(taille / 2, -0.5f, taille / 2), new Vector3(taille, 1, taille), false);

		// Zones are read two vectors at a time and numbered from 1, so the desert's four vectors
		// give Zone_1 and Zone_2.
		for (int i = 0 ; i < zones.Length ; i += 2){
			GameObject zone = objet("Zone_" + (i / 2 + 1), terrain_go, zones[i]);
			zone.tag = "Zone";
			boite(zone, Vector3.zero, zones[i + 1], false);
		}

		TerrainPrefab terrain_prefab = new TerrainPrefab();
		terrain_prefab.nom_scene = nom_scene;
		terrain_prefab.terrain = terrain_go;
		return terrain_prefab;
	}

	static Population_Generator population(string nom, GameObject[] prefabs, int total, string tag){
		Population_Generator generateur = new Population_Generator();
		generateur.nom = nom;
		generateur.liste_prefabs = prefabs;
		generateur.total_a_generer = total;
		generateur.abaisser_elements_au_sol = true;
		generateur.generer_sur_collider_tags = new string[] { tag };
		return generateur;
	}


	/// <summary>
	/// The parent is set before localPosition because the parent setter keeps the world position;
	/// in the other order the local one would shift. Siege, at (6, 0, 0) under the vessel, lands at
	/// (-54, 20, 60).
	/// </summary>
	static GameObject objet(string nom, GameObject parent, Vector3 position_locale){
		GameObject go = new GameObject(nom);
		if (parent != null){
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = position_locale;
		return go;
	}

	static GameObject prefab(string nom){
		GameObject go = new GameObject(nom);
		Host.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// The centre is in the object's own space and turns with its rotation, as the beam's box
	/// shows.
	/// </summary>
	static void boite(GameObject go, Vector3 centre, Vector3 taille, bool declencheur){
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = centre;
		box.size = taille;
		box.isTrigger = declencheur;
	}

	static Spell_monture monture(string nom, float speed, float rotate, float vertic){
		Spell_monture spell = new Spell_monture();
		spell.nom = nom;
		spell.parametres_vitesse_vehicule = vitesses(speed, rotate, vertic);
		return spell;
	}

	static Parametre_vitesse_vehicule vitesses(float speed, float rotate, float vertic){
		Parametre_vitesse_vehicule parametres = new Parametre_vitesse_vehicule();
		parametres.speed_f1 = speed;
		parametres.rotateSpeed_f1 = rotate;
		parametres.verticMagnitude_f1 = vertic;
		return parametres;
	}

	static Facteur_Parametre_vitesse_vehicule facteur(string nom, float vitesse, float rotate, float vertic){
		Facteur_Parametre_vitesse_vehicule f = new Facteur_Parametre_vitesse_vehicule();
		f.nom_facteur_vitesse = nom;
		f.facteur_vitesse = vitesse;
		f.facteur_rotate = rotate;
		f.facteur_verticMagnitude = vertic;
		return f;
	}

}
