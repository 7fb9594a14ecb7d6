/*
 * Tests, through a scene host, that the player's movement speeds follow the Vitesse component as
 * keys are pressed, mounts are activated, multipliers are applied and vehicle rows are added,
 * replaced or removed. Each check reads speed, rotateSpeed and verticMagnitude from the controller
 * on "LocalPlayer" and compares them with exact values.
 */
using UnityEngine;
using Xunit;

public class Vitesse_tests : Scene_test {

	MoveController mouvement => composant<MoveController>("LocalPlayer");
	Vitesse vitesse => composant<Vitesse>("Vitesse");

	void vitesses_du_joueur(float speed, float rotate, float vertic){
		Assert.Equal(speed, mouvement.speed);
		Assert.Equal(rotate, mouvement.rotateSpeed);
		Assert.Equal(vertic, mouvement.verticMagnitude);
	}

	/// <summary>
	/// The row gets f1 values of speed, 10 and 1, so the test can tell an added or replaced row
	/// from the existing ones.
	/// </summary>
	static Parametre_vitesse_vehicule parametre(string nom, float speed){
		Parametre_vitesse_vehicule p = new Parametre_vitesse_vehicule();
		p.set_nom_vehicule(nom);
		p.speed_f1 = speed;
		p.rotateSpeed_f1 = 10;
		p.verticMagnitude_f1 = 1;
		return p;
	}

	[Fact]
	public void l_avatar_part_en_f1_et_les_touches_et_montures_changent_la_vitesse_du_joueur(){
		vitesses_du_joueur(5, 100, 2);

		Host.PressKey("f3");
		Host.Step(Scene_demo.pas);
		vitesses_du_joueur(20, 200, 6);

		vitesse.activate_vitesse_vehicule("Dragon");
		vitesses_du_joueur(20, 90, 8);
	}

	[Fact]
	public void la_table_multiplie_chaque_colonne_remplace_ajoute_et_supprime_les_vehicules(){
		vitesse.activate_vitesse_vehicule("Tapis_volant");
		vitesse.vitesse_f5();
		// Each expected value is a product for one column, e.g. speed 8 * 16 = 128.
		vitesses_du_joueur(8 * 16, 100 * 3, 3 * 5);

		//meme nom : remplace
		vitesse.ajouter_parametre_particulier_vehicule(parametre("Tapis_volant", 7));
		vitesse.activate_vitesse_vehicule("Tapis_volant");
		// The replacement row's own f1 values 7, 10 and 1 now apply to this name.
		vitesses_du_joueur(7, 10, 1);

		//nouveau nom : ajoute a la fin
		vitesse.ajouter_parametre_particulier_vehicule(parametre("Taxi", 3));
		vitesse.activate_vitesse_vehicule("Taxi");
		vitesse.vitesse_f2();
		vitesses_du_joueur(6, 15, 2);
		vitesse.activate_vitesse_vehicule("Licorne");
		vitesses_du_joueur(12, 120, 4);

		//supprime : un nom inconnu tombe sur la derniere ligne, le grand vaisseau
		vitesse.supprimer_parametre_particulier_vehicule(parametre("Taxi", 0));
		// Only the name of the removed row is used here; its speed of 0 is never checked.
		vitesse.activate_vitesse_vehicule("Taxi");
		vitesses_du_joueur(30, 40, 10);
	}

}
