using UnityEngine;

//deplacement du joueur : ses vitesses, le vol et la gravite
public class MoveController : MonoBehaviour {

	public float speed;
	public float rotateSpeed;
	public float verticMagnitude;

	public bool activate_fly = false;
	public bool gravityField = true;
	public float gravity = 3.0f;


	public void set_speed(float speed, float rotateSpeed, float verticMagnitude){
		this.speed = speed;
		this.rotateSpeed = rotateSpeed;
		this.verticMagnitude = verticMagnitude;
	}

	//couper la gravite
	public void GravityOff(){
		gravityField = false;
		gravity = 0f;
	}

	//le joueur plane sur place (pendant un transport)
	public void StartFlyIdle(){
		activate_fly = true;
		GravityOff();
	}

}
