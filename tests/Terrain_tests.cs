using System.Linq;
using UnityEngine;
using Xunit;

public class Terrain_tests : Scene_test {

	TerrainGeneratorController generateur => composant<TerrainGeneratorController>("Generateur_terrains");

	static GameObject[] elements(string nom_generateur){
		return objet(nom_generateur).transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
	}

	[Fact]
	public void generer_un_theme_pose_spawn_et_les_elements_au_sol_puis_un_autre_le_remplace_et_clean_vide(){
		generateur.generer_theme("desert");
		Assert.NotNull(objet("Terrain_desert(Clone)"));
		proche(new Vector3(50, 0, 50), objet("Spawn").transform.position);
		Assert.NotEmpty(elements("Arbres_Generator"));

		//la generation est relancee jusqu'au total, et finie avant le temps alloue
		Scene_demo.attendre(1.1f);
		Assert.True(generateur.is_generation_finished());
		Assert.Equal(30, elements("Arbres_Generator").Length);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Zone"));
		Assert.NotNull(GameObject.FindWithTag("Terrain"));
		foreach (GameObject element in elements("Arbres_Generator").Concat(elements("Rochers_Generator"))){
			Vector3 p = element.transform.position;
			Assert.True(p.y == 0 && p.x >= 0 && p.x <= 100 && p.z >= 0 && p.z <= 100, element.name + " en " + p);
		}

		generateur.generer_theme("foret");
		Assert.Null(objet("Terrain_desert(Clone)"));
		Assert.NotNull(objet("Terrain_foret(Clone)"));
		proche(new Vector3(40, 0, 40), objet("Spawn").transform.position);
		Scene_demo.attendre(2.5f);
		Assert.True(generateur.is_generation_finished());
		Assert.True(elements("Arbres_Generator").All(e => e.transform.position.y == 0));

		generateur.clean();
		Assert.Null(objet("Terrain_foret(Clone)"));
		Assert.Null(objet("Arbres_Generator"));
		Assert.Null(objet("Rochers_Generator"));
	}

	[Fact]
	public void le_terrain_est_choisi_par_son_nom_sinon_au_hasard(){
		Liste_TerrainPrefabs terrains = generateur.liste_TerrainsPrefabs;
		GameObject desert = terrains.liste_TerrainsPrefabs[0].terrain, foret = terrains.liste_TerrainsPrefabs[1].terrain;

		Assert.Same(foret, terrains.select_terrain("foret"));
		Assert.Same(desert, terrains.select_terrain("desert"));
		Assert.Contains(terrains.select_terrain("lune"), new[] { desert, foret });
		Assert.Contains(terrains.select_terrain(null), new[] { desert, foret });
	}

	[Fact]
	public void un_element_sans_sol_est_supprime_a_la_fin_de_la_generation(){
		generateur.generer_theme("desert");
		GameObject hors_terrain = new GameObject("Rocher_perdu");
		hors_terrain.AddComponent<TouchTheGround>();
		hors_terrain.transform.position = new Vector3(500, 0, 500);
		hors_terrain.transform.parent = objet("Rochers_Generator").transform;

		Scene_demo.attendre(2.5f);

		Assert.Null(objet("Rocher_perdu"));
		Assert.NotEmpty(elements("Rochers_Generator"));
	}

	[Fact]
	public void les_elements_ajoutes_apres_l_enregistrement_sont_tous_supprimes(){
		generateur.generer_theme("desert");
		Population_Generator rochers = generateur.liste_Themes.liste_TerrainGeneratorsThemes[0].liste_TerrainGenerators[0];
		rochers.enregistrer_elements();
		for (int i = 1; i <= 3; i++){
			GameObject ajoute = new GameObject("Rocher_ajoute_" + i);
			ajoute.AddComponent<TouchTheGround>();
			ajoute.transform.parent = objet("Rochers_Generator").transform;
		}

		rochers.finir_process_generation();

		Assert.DoesNotContain(elements("Rochers_Generator"), e => e.name.StartsWith("Rocher_ajoute"));
		Assert.NotEmpty(elements("Rochers_Generator"));
	}

}
