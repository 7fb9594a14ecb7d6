/*
 * Points to the shown InterfaceController, which the demo scene wires at load.
 */
using UnityEngine;

public class GlobalInterfaceController : MonoBehaviour {

	//l'interface affichee
	public InterfaceController current_interface_controller;

}
