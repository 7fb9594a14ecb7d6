using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


[Serializable]
public class Parametres_terrain
{
	public Vector3 size;

	/// <summary>
	/// terrain_go or one of its children must hold a Terrain. Only its size is kept.
	/// </summary>
	public Parametres_terrain(GameObject terrain_go) 
	{
		Terrain terrain = terrain_go.GetComponentInChildren<Terrain>(); 

		size = terrain.terrainData.size;
	}

}


[Serializable]
public class TerrainGeneratorTheme
{
	public string nom;

	public Population_Generator[] liste_TerrainGenerators;


	public void generer(Parametres_terrain parametres_terrain) 
	{
		foreach (Population_Generator generator in liste_TerrainGenerators) {
			generator.generer(parametres_terrain);
		}
	}

	public void clean() 
	{
		foreach (Population_Generator generator in liste_TerrainGenerators) {
			generator.clean();
		}
	}

	/// <summary>
	/// Every generator is polled without stopping early, because each poll has side effects: it
	/// records elements and then restarts or finishes generation.
	/// </summary>
	public bool is_finished_generating()
	{
		bool is_over = true;

		foreach (Population_Generator generator in liste_TerrainGenerators) {
			if (! generator.is_finished_generating()) is_over = false;
		}

		return is_over;
	}

	public bool is_generation_over()
	{
		bool is_over = true;

		foreach (Population_Generator generator in liste_TerrainGenerators) {
			if (! generator.generation_over) is_over = false;
		}

		return is_over;
	}

	/// <summary>
	/// Generators that are already over are skipped, so each finish step runs once.
	/// </summary>
	public void finir_process_generation()
	{
		foreach (Population_Generator generator in liste_TerrainGenerators) {
			if (! generator.generation_over) generator.finir_process_generation();
		}
	}

}



[Serializable]
public class Liste_TerrainGeneratorTheme 
{
	public TerrainGeneratorTheme[] liste_TerrainGeneratorsThemes;


	/// <summary>
	/// Integer Random.Range excludes the upper bound, so the index is 0 to Length-1. Returns null
	/// when the list is empty.
	/// </summary>
	TerrainGeneratorTheme getRandomTheme()
	{
		if (liste_TerrainGeneratorsThemes.Length > 0)
		{
			int current_no_theme = UnityEngine.Random.Range(0, liste_TerrainGeneratorsThemes.Length);

			return liste_TerrainGeneratorsThemes[current_no_theme];
		}

		return null;
	}


	public TerrainGeneratorTheme generer_theme(Parametres_terrain parametres_terrain) {
		TerrainGeneratorTheme current_theme = getRandomTheme();

		current_theme.generer(parametres_terrain);

		return current_theme;
	}
}




[Serializable]
public class Population_Generator
{
	public string nom;

	public GameObject[] liste_prefabs;
	public int total_a_generer;   
	public bool abaisser_elements_au_sol = false;

	public String[] generer_sur_collider_tags;


	GameObject populationGenerator; //en principe pas besoin => on recupere du a l'enregistrement !!!

	PopulationEngine.PopulationGenerator populationGeneratorScript;

	List<GameObject> liste_elements; //les gameobject generés (childs du populationgenerator)

	List<GameObject> liste_colliders_tags; //les colliders de generation



	public bool generation_over = false;
	public int nb_elements_generes;

	bool elements_enregistres = false;


	public GameObject get_populationGenerator()
	{
		return populationGenerator;
	}


	/// <summary>
	/// Each call instantiates a new generator object and resets both flags.
	/// </summary>
	public void generer(Parametres_terrain parametres_terrain) {

		generation_over = false;
		elements_enregistres = false;

		populationGenerator = TerrainGeneratorController.instancier_population_generator();
		populationGenerator.name = nom + "_Generator";
		populationGeneratorScript = populationGenerator.GetComponent<PopulationEngine.PopulationGenerator>();

		populationGeneratorScript.objectsToSpawn = liste_prefabs;
		populationGeneratorScript.totalToSpawn = total_a_generer;
		populationGeneratorScript.spawnOnTags = generer_sur_collider_tags;


		float terrain_size_x = parametres_terrain.size.x;
		float terrain_size_z = parametres_terrain.size.z;

		// The generator is placed at the centre of the terrain footprint, measured from the world
		// origin.
		Vector3 new_pos = new Vector3( terrain_size_x / 2, 0, terrain_size_z / 2 );

		populationGenerator.transform.position = new_pos;


		// For a 1000 x 1000 terrain, sqrt((1e6 + 1e6) / 2) = 1000, and 1000 * 2/3 gives a spawn
		// radius of about 667.
		populationGeneratorScript.spawnRadius = Mathf.Sqrt((terrain_size_x * terrain_size_x + terrain_size_z * terrain_size_z) / 2) * 2/3; //on reduit de 1/3 car sinon debordera dans les montagnes !!!

		// Tagged spawn surfaces are collected before generating, so finir_process_generation can
		// delete them before lowering elements to the ground.
		init_colliders_zones();

		populationGeneratorScript.StartGeneratingInstant();
	}


	public void clean()
	{
		//supprimer pop gen object avec enfants, ce qui supprime tous les childs...
		TerrainGeneratorController.supprimer( get_populationGenerator() );
	}


	public void enregistrer_elements()
	{
		liste_elements = new List<GameObject>();

		// Enumerating a Transform visits its direct children only.
		foreach (Transform child in populationGenerator.transform)
		{
			if (child != populationGenerator.transform)
			{
				liste_elements.Add(child.gameObject);
			}
		}

		// Counts the children present at the moment of recording.
		nb_elements_generes = liste_elements.Count;
		elements_enregistres = true;
	}





	void init_colliders_zones(){
		liste_colliders_tags = new List<GameObject>();

		foreach (string tag in generer_sur_collider_tags){
			GameObject[] tabGo =  GameObject.FindGameObjectsWithTag (tag);
			foreach (GameObject GoCollider in tabGo){
				liste_colliders_tags.Add(GoCollider);
			}
		}
	}


	void supprimer_colliders_zones()
	{
		foreach (GameObject GoCollider in liste_colliders_tags){

			if (! GoCollider.tag.Equals("Terrain"))
				TerrainGeneratorController.supprimer( GoCollider );

		}
	}



	/// <summary>
	/// Returns false while fewer than total_a_generer elements exist, and restarts the generator on
	/// each such call. For example, with a total of 100 and 60 children, it restarts and rechecks
	/// on the next poll. Once the total is reached it finishes and returns true. It also returns
	/// false if generer never ran.
	/// </summary>
	public bool is_finished_generating()
	{
		if (populationGeneratorScript != null)
		{
			//test si c'est fini
			if (! generation_over) {

				//on enregistre le nombre d'elements
				enregistrer_elements();


				if (liste_elements.Count < total_a_generer) {
					//on relance la generation
					populationGeneratorScript.StartGeneratingInstant();
				} else {
					finir_process_generation();

					return true;

				}
			
			} else { //if (generation_over)
				return true;
			}
		}

		return false;
	}

	public void finir_process_generation()
	{
		// Set first, so later polls return true without generating again.
		generation_over = true;

		populationGeneratorScript.StopAllCoroutines(); //pas sur de l'utilité
		populationGeneratorScript.enabled = false;

		// The order matters: record elements, delete tagged surfaces except those tagged
		// "Terrain", lower elements to the ground, then remove leftovers.
		if (abaisser_elements_au_sol)
		{
			//on en profite car on est sur de ne plus jamais recommencer une generation du mm type avant d'avoir repasser un NEW THEME !!!
			if (! elements_enregistres) enregistrer_elements();

			supprimer_colliders_zones();

			baisser_elements_au_sol(); //les elements generés n ont pas les memes ref qu elemnts enregistrés

		  	nettoyer();
		}


		// nettoyer reads liste_elements, so it must run before this reset.
		liste_elements = null;
	}

	//supprimer tous les elements qui sont restés, or ceux instanciés !!!
	public void nettoyer()
	{
		//a rebours : supprimer un enfant decale les suivants
		for (int i = populationGenerator.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = populationGenerator.transform.GetChild(i);
			//different du populate object !!!
			if (child != populationGenerator.transform)
			{
				GameObject current_go = child.gameObject;

				// Every child must carry TouchTheGround. A child is removed when it was not moved,
				// or when it was moved but is no longer among the recorded elements.
				TouchTheGround tth = child.gameObject.GetComponent<TouchTheGround>();
			
				if (!tth.deplace){
					TerrainGeneratorController.supprimer( current_go );
				}
				else{
					//supprimer si il n'est plus dans la liste des elements
					if ( ! liste_elements.Contains(current_go) )
						TerrainGeneratorController.supprimer(current_go);

				} //if (!tth.deplace)
			}
		}
	}


	/// <summary>
	/// Lowers each recorded element. Elements that descendre_au_sol did not move are destroyed
	/// immediately.
	/// </summary>
	void baisser_elements_au_sol()
	{
		foreach(GameObject go in liste_elements)
		{
			if (go != null){
				TouchTheGround tth = go.GetComponent<TouchTheGround>();
				if (tth != null)
				{
					//on decale => doit remettre TouchTheGround, ce qui est une sorte de rebouclage du communs
					tth.descendre_au_sol();

					//on supprime si pas deplacé !!!
					if (!tth.deplace){
						TerrainGeneratorController.supprimer(go);
					}
				}
			}
		}
	}


}


[Serializable]
public class TerrainPrefab
{
	public string nom_scene;
	public GameObject terrain;
}



//cette classe est utilisée pour gerer les terrains dispo, on peut y associer n'importe quel type de terrain, individuellement comme pack
[Serializable]
public class Liste_TerrainPrefabs 
{
	public TerrainPrefab[] liste_TerrainsPrefabs;


	public GameObject getRandom()
	{
		if (liste_TerrainsPrefabs.Length > 0)
		{
			int current_no_terrain = UnityEngine.Random.Range(0, liste_TerrainsPrefabs.Length);
			if (current_no_terrain == liste_TerrainsPrefabs.Length) current_no_terrain = liste_TerrainsPrefabs.Length - 1;

			return liste_TerrainsPrefabs[current_no_terrain].terrain;
		}
		return null;
	}


	/// <summary>
	/// A null name picks a random terrain, and so does a name that matches no entry.
	/// </summary>
	public GameObject select_terrain(string nom_scene)
	{
		if (nom_scene == null) return getRandom();

		foreach (TerrainPrefab terrain_prefab in liste_TerrainsPrefabs)
		{

			if (terrain_prefab.nom_scene.Equals(nom_scene))
			{
				return terrain_prefab.terrain;
			}
		}

		return getRandom();
	}


}





public class TerrainGeneratorController : MonoBehaviour {

	//prefabs
	public GameObject populationGenerator_prefab;
	/// <summary>
	/// Filled in Start. instancier_population_generator depends on Start having run first.
	/// </summary>
	public static GameObject populationGenerator_prefab_static;

	public int temps_max_alloue_generation; //on stop la generation au bout d'un certain temps

	//terrains dispo
	public Liste_TerrainPrefabs liste_TerrainsPrefabs;

	//themes dispo
	public Liste_TerrainGeneratorTheme liste_Themes;



	//etat courant
	GameObject current_terrain_set;
	TerrainGeneratorTheme current_theme;



	/// <summary>
	/// While true, Update polls the theme every frame until it reports generation finished.
	/// </summary>
	bool start_listen_ending_generation_process = false;



	bool generation_finished = false;
	public bool is_generation_finished(){
		return generation_finished;
	}

	// Use this for initialization
	void Start () {
		populationGenerator_prefab_static = populationGenerator_prefab;
	}
	
	// Update is called once per frame
	void Update () {
		if (start_listen_ending_generation_process)
		{
			if (current_theme.is_finished_generating())
			{ 
				start_listen_ending_generation_process = false;
			}
		}
	}


	public void generer_theme_terrain()
	{
		generer_theme ();
	}


	public void generer_theme(string nom_scene = null)
	{
		// Stays false until generation_countdown ends, which is what allows the terrain to be
		// changed.
		generation_finished = false;

		clean();

		// With no themes, nothing is built and generation_finished stays false.
		if (liste_Themes.liste_TerrainGeneratorsThemes.Length > 0)
		{
			current_terrain_set = instancier_RandomTerrain(nom_scene);

			if (current_terrain_set != null)
			{
				Parametres_terrain parametres_terrain = new Parametres_terrain(current_terrain_set);
				// The spawn point is placed before the population is generated.
				placer_spawn(parametres_terrain);

				current_theme = liste_Themes.generer_theme( parametres_terrain );
				//generer celui instancié : il a un certain type de position
				start_listen_ending_generation_process = true;

				StartCoroutine(generation_countdown());
			}
		}
	}


	//il faut placer le point de Spawn => mieux centré si possible !!! et ya des raisons du style les elements doivent naitre au dessus de 0 !!!
	void placer_spawn(Parametres_terrain parametres_terrain)
	{
		// The spawn starts 50 units above the terrain centre and is then lowered to the ground
		// when it has a TouchTheGround.
		Vector3 vec_pos = new Vector3( parametres_terrain.size.x / 2, 50, parametres_terrain.size.z / 2 );

		GameObject spawn_go = GameObject.Find("Spawn");
		if (spawn_go != null){
			spawn_go.transform.position = vec_pos;

			TouchTheGround tth = spawn_go.GetComponent<TouchTheGround>();
			if (tth != null){
				tth.descendre_au_sol();
			}
		}
	}


	//detruire l'instance du terrain, les generators et reinitialiers les variables !!!
	public void clean()
	{
		// Polling is stopped before current_theme is nulled, so Update never reads a null theme.
		start_listen_ending_generation_process = false;

		//instance terrain et Generators
		if (current_terrain_set != null) {
			supprimer( current_terrain_set );
			current_terrain_set = null;
		}

		//theme
		if (current_theme != null) {
			current_theme.clean();
			current_theme = null;
		}
	}


	GameObject instancier_RandomTerrain(string nom_scene)
	{
		GameObject choosenPrefab = liste_TerrainsPrefabs.select_terrain( nom_scene );

		if (choosenPrefab != null)
		{
			//Instantiate the terrain
			return Instantiate(choosenPrefab);
		}

		return null;
	}


	public static GameObject instancier_population_generator()
	{
		//Instantiate the populationGenerator
		return Instantiate(populationGenerator_prefab_static);

	}


	public static void supprimer(GameObject go)
	{
		// DestroyImmediate removes the object at once, so childCount changes within the same
		// frame. The reverse loop in nettoyer relies on this.
		DestroyImmediate(go);
	}



	/// <summary>
	/// Checks once per second for at most temps_max_alloue_generation seconds, then forces any
	/// unfinished generators to finish. For example, 30 allows up to 30 s, and 0 or less finishes
	/// at once.
	/// </summary>
	IEnumerator generation_countdown()
	{
		int countdown = temps_max_alloue_generation;
		bool over = current_theme.is_generation_over();
		while( !over && countdown>0){

			yield return new WaitForSeconds (1);

			countdown--;
			over = current_theme.is_generation_over();
		}

		//on stoppe la generation !!!
		current_theme.finir_process_generation();

		//on autorise le chgt de terrain
		generation_finished = true;
	}


}
