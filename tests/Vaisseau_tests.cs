using UnityEngine;
using Xunit;

public class Vaisseau_tests : Scene_test {

	GameObject joueur => objet("LocalPlayer");
	GameObject rayon => objet("Rayon_tracteur");

	//un autre vehicule, sous le rayon, ou le joueur est assis
	GameObject navette_sous_le_rayon(){
		GameObject navette = new GameObject("Navette");
		navette.transform.position = new Vector3(-60, 1, 60);
		navette.AddComponent<CharacterController>();
		joueur.transform.position = navette.transform.position;
		navette.AddComponent<VesselControllerScript>().demander_attribution_siege_auto(false);
		return navette;
	}

	[Fact]
	public void le_rayon_active_descend_jusqu_au_joueur_et_le_tire_au_point_de_mire(){
		joueur.transform.position = new Vector3(-60, 1, 60);
		BoxCollider boite = rayon.GetComponent<BoxCollider>();
		rayon.SetActive(true);

		Scene_demo.attendre(2.9f);
		Assert.Equal(1f, boite.size.y);

		Scene_demo.attendre(3);
		//il s'arrete a sa longueur max, a un pas pres
		Assert.InRange(boite.size.y, 25f, 25.2f);
		proche(objet("Point_de_mire").transform.position, joueur.transform.position, 0.3f);

		rayon.SetActive(false);
		Assert.Equal(1f, boite.size.y);
		Assert.Equal(0.5f, boite.center.y);
	}

	[Fact]
	public void assis_ailleurs_sans_tractage_de_vehicule_le_joueur_quitte_son_siege_et_est_tire_seul(){
		GameObject navette = navette_sous_le_rayon();
		rayon.SetActive(true);
		Scene_demo.attendre(6);

		Assert.Null(joueur.transform.parent);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);
		proche(objet("Point_de_mire").transform.position, joueur.transform.position, 0.3f);
		proche(new Vector3(-60, 1, 60), navette.transform.position);
	}

	[Fact]
	public void avec_tractage_de_vehicule_le_vehicule_est_tire_avec_le_joueur_assis(){
		GameObject navette = navette_sous_le_rayon();
		rayon.GetComponent<RayonTracteur>().autoriser_tractage_vehicule = true;
		rayon.SetActive(true);
		Scene_demo.attendre(6);

		Assert.Same(navette.transform, joueur.transform.parent);
		proche(objet("Point_de_mire").transform.position, navette.transform.position, 0.3f);
	}

	[Fact]
	public void le_vaisseau_du_rayon_n_est_jamais_tire(){
		rayon.GetComponent<RayonTracteur>().autoriser_tractage_vehicule = true;
		rayon.SetActive(true);
		Host.Step(Scene_demo.pas);
		composant<VesselControllerScript>("Vaisseau").demander_attribution_siege_auto(false);

		//le vaisseau entre a nouveau dans son rayon, le joueur y etant assis
		CharacterController corps = composant<CharacterController>("Vaisseau");
		corps.enabled = false;
		Host.Step(Scene_demo.pas);
		corps.enabled = true;
		Scene_demo.attendre(1);

		proche(new Vector3(-60, 20, 60), objet("Vaisseau").transform.position);
	}

	[Fact]
	public void le_vol_de_la_traction_cesse_et_la_gravite_revient_en_sortant_du_rayon(){
		joueur.transform.position = new Vector3(-60, 1, 60);
		rayon.SetActive(true);
		Scene_demo.attendre(6);
		MoveController mouvement = joueur.GetComponent<MoveController>();
		Assert.True(mouvement.activate_fly);
		Assert.False(mouvement.gravityField);

		joueur.transform.position = new Vector3(-40, 17, 60);
		Host.Step(Scene_demo.pas);

		Assert.False(mouvement.activate_fly);
		Assert.True(mouvement.gravityField);
		Assert.Equal(3f, mouvement.gravity);
	}

	[Fact]
	public void assis_dans_le_vaisseau_l_interrupteur_allume_et_eteint_son_rayon(){
		composant<VesselControllerScript>("Vaisseau").demander_attribution_siege_auto(false);
		GameObject interrupteur = objet("Interrupteur_rayon");

		interrupteur.SetActive(true);
		Assert.True(rayon.activeSelf);
		Assert.False(rayon.GetComponent<BoxCollider>().enabled);

		interrupteur.SetActive(false);
		Assert.False(rayon.activeSelf);
	}

	[Fact]
	public void le_joueur_qui_entre_dans_le_siege_est_assis_et_le_transport_du_vaisseau_s_arrete(){
		//seul le siege peut arreter ce transport : ni la sortie du rayon, ni le transport lui-meme (monture autorisee)
		rayon.GetComponent<RayonTracteur>().stopper_transport_exit_trigger = false;
		rayon.GetComponent<RayonTracteur>().autoriser_tractage_vehicule = true;
		rayon.GetComponent<TransportTrigger>().vitesse_player = 2;
		joueur.transform.position = new Vector3(-60, 1, 60);
		rayon.SetActive(true);
		Scene_demo.attendre(5.5f);
		Assert.True(joueur.transform.position.y > 1);

		Vector3 siege = objet("Siege").transform.position;
		joueur.transform.position = siege;
		Scene_demo.attendre(1);

		Assert.Same(objet("Vaisseau").transform, joueur.transform.parent);
		Assert.Same(objet("Vaisseau"), VehiculeSeatController.vehicule_linked_to_player);
		proche(siege, joueur.transform.position);
	}

	[Fact]
	public void le_joueur_assis_dans_un_autre_vehicule_le_quitte_pour_le_vaisseau(){
		navette_sous_le_rayon();
		joueur.transform.position = objet("Siege").transform.position;
		Host.Step(Scene_demo.pas);

		Assert.Same(objet("Vaisseau").transform, joueur.transform.parent);
		Assert.Same(objet("Vaisseau"), VehiculeSeatController.vehicule_linked_to_player);
	}

}
