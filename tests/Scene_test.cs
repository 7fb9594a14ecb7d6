using UnityEngine;
using Xunit;

//une seule scene a la fois : pas de tests en parallele
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//chaque test part de la scene de l'exemple, apres sa premiere image
public abstract class Scene_test {

	protected Scene_test(){
		Scene_demo.charger();
		Host.Step(Scene_demo.pas);
	}

	protected static GameObject objet(string nom){
		return Scene_demo.trouver(nom);
	}

	protected static T composant<T>(string nom){
		return objet(nom).GetComponent<T>();
	}

	protected static void proche(Vector3 attendu, Vector3 obtenu, float tolerance = 0.01f){
		Assert.True(Vector3.Distance(attendu, obtenu) <= tolerance, "attendu " + attendu + ", obtenu " + obtenu);
	}

}
