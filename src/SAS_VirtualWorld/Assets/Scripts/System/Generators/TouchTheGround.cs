using UnityEngine;

//poser l'objet sur le premier collider en dessous de lui
public class TouchTheGround : MonoBehaviour {

	//vrai si un sol a ete trouve et l'objet y a ete pose
	public bool deplace = false;


	public void descendre_au_sol(){
		RaycastHit hit;

		deplace = Physics.Raycast(transform.position, Vector3.down, out hit);

		if (deplace){
			transform.position = hit.point;
		}
	}

}
