using UnityEngine;
using Xunit;

public class Transport_tests : Scene_test {

	[Fact]
	public void le_joueur_entre_dans_l_ascenseur_et_arrive_au_dernier_waypoint(){
		GameObject joueur = objet("LocalPlayer");
		joueur.transform.position = new Vector3(-60, 1, -60);

		Scene_demo.attendre(0.5f);
		Assert.False(joueur.GetComponent<MoveController>().enabled);
		Assert.Equal(40f, composant<WowCamera_003>("Main Camera").get_zoom_value());
		//un autre corps qui entre dans la boite puis en sort n'arrete pas le transport
		objet("Vaisseau").transform.position = new Vector3(-60, 5, -60);
		Scene_demo.attendre(0.1f);
		objet("Vaisseau").transform.position = new Vector3(-60, 20, 60);

		Scene_demo.attendre(4);
		//arrive a moins de 30 cm, comme le veut move_on
		proche(objet("Waypoint_4").transform.position, joueur.transform.position, 0.3f);
		Assert.True(joueur.GetComponent<MoveController>().enabled);
		Assert.Equal(10f, composant<WowCamera_003>("Main Camera").get_zoom_value());
		Assert.True(GameServer.LastTransforms.ContainsKey("LocalPlayer"));

		//transport fini, sortir de la boite ne touche plus au zoom
		composant<WowCamera_003>("Main Camera").zoomer_to_value(20);
		joueur.transform.position = new Vector3(-40, 1, -60);
		Host.Step(Scene_demo.pas);
		Assert.Equal(20f, composant<WowCamera_003>("Main Camera").get_zoom_value());
	}

	[Fact]
	public void sortir_de_la_boite_arrete_le_transport_la_ou_il_est(){
		GameObject joueur = objet("LocalPlayer");
		joueur.transform.position = new Vector3(-60, 1, -60);
		Scene_demo.attendre(0.5f);

		Vector3 dehors = joueur.transform.position + new Vector3(10, 0, 0);
		joueur.transform.position = dehors;
		Scene_demo.attendre(2);

		proche(dehors, joueur.transform.position);
		Assert.True(joueur.GetComponent<MoveController>().enabled);
	}

	[Fact]
	public void les_waypoints_interpoles_sont_2n_moins_1_aux_facteurs_033_et_066_et_2_restent_tels_quels(){
		TransportTrigger transport = composant<TransportTrigger>("Ascenseur");
		Vector3 depart = objet("Ascenseur").transform.position;
		Vector3 wp1 = objet("Waypoint_1").transform.position, wp2 = objet("Waypoint_2").transform.position;
		GameObject[] liste = transport.Liste_waypoints_interpoles;

		Assert.Equal(7, liste.Length);
		proche(depart + (wp1 - depart) * 0.66f, liste[0].transform.position);
		proche(wp1 + (wp2 - wp1) * 0.33f, liste[1].transform.position);
		proche(wp1 + (wp2 - wp1) * 0.66f, liste[2].transform.position);
		Assert.Same(objet("Waypoint_4"), liste[6]);

		GameObject[] deux = new GameObject[] { objet("Waypoint_1"), objet("Waypoint_2") };
		transport.Liste_waypoints = deux;
		transport.init_way_points();
		Assert.Same(deux, transport.Liste_waypoints_interpoles);
	}

	[Fact]
	public void le_faisceau_vertical_met_son_dernier_waypoint_a_la_verticale_du_joueur(){
		TransportTrigger transport = composant<TransportTrigger>("Ascenseur");
		transport.type_faisceau_vertical = true;
		GameObject joueur = objet("LocalPlayer");
		joueur.transform.position = new Vector3(-58, 1, -61);

		transport.activer_transport(joueur);

		GameObject dernier = transport.Liste_waypoints[transport.Liste_waypoints.Length - 1];
		Assert.NotSame(objet("Waypoint_4"), dernier);
		proche(new Vector3(-58, 18, -61), dernier.transform.position);
		Assert.Same(dernier, transport.Liste_waypoints_interpoles[transport.Liste_waypoints_interpoles.Length - 1]);
	}

}
