/*
 * Holds the camera's zoom distance; zoomer_maximum copies the maximum of 40 into it, and
 * zoomer_to_value sets any given value.
 */
using UnityEngine;

//camera du joueur : distance de zoom
public class WowCamera_003 : MonoBehaviour {

	public float distance_zoom = 10f;
	public float distance_zoom_max = 40f;


	public float get_zoom_value(){
		return distance_zoom;
	}

	public void zoomer_maximum(){
		distance_zoom = distance_zoom_max;
	}

	public void zoomer_to_value(float valeur){
		distance_zoom = valeur;
	}

}
