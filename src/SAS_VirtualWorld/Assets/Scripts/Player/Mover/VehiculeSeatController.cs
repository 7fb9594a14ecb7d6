using UnityEngine;

//siege du joueur local
public class VehiculeSeatController {

	//le vehicule dans lequel le joueur local est assis, null si aucun
	public static GameObject vehicule_linked_to_player = null;

}
