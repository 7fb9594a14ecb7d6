using UnityEngine;

//tableau de bord du vaisseau
public class VesselDashboardController : MonoBehaviour {

	public GameObject rayon_trateur_GO;

}
