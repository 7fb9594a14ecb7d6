/*
 * Drives the robot's legacy Animation clips by name and keeps a numeric movement code in step with
 * them, so the same movement can be replayed from a number. Names and codes convert both ways
 * through two mirrored switches: enregistrer_num_anim turns a name into a code, and
 * playAnimation_remote turns a code back into a name before cross-fading. Base-class hooks (idle,
 * walk, swim, Jouer_Animation and the rest) lead to the per-gesture methods, and all of them end
 * in Play_Animation. Only while driver_vehicule is true does a played name update the stored code,
 * and only then do gestures force a transform send over the network.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotAnimController : VehiculeAnimController
{

	private Animation thisAnim;

	//******************

	public RobotAnimController(){}

	private void Awake()
	{
		// Every Play_Animation call cross-fades through this component, so the GameObject is
		// expected to carry an Animation.
		thisAnim = GetComponent<Animation>();

		// Starts undriven: clips played here stay local and do not touch the stored movement code
		// until setdriver_robot(true).
		driver_vehicule = false;
	}

	//**************this robot is being driven by the master of GameObject og to send anims and sound dirived from movements
	public void setdriver_robot(bool on)
	{
		driver_vehicule = on;
	}

	/// <summary>
	/// Movement codes shared by the two name/code switches below. They differ from the gesture
	/// numbers that Jouer_Animation accepts: there 1 means cercle, while here cercle is 8.
	/// </summary>
	private const int anim_mvnt_FlyIdle 	= 1;
	private const int anim_mvnt_Fly 		= 2;
	private const int anim_mvnt_Idle 		= 3;
	private const int anim_mvnt_Walk 		= 4;
	private const int anim_mvnt_Run 		= 5;
	private const int anim_mvnt_SwimIdle 	= 6;
	private const int anim_mvnt_Swim 		= 7;
	private const int anim_mvnt_Cercle 		= 8;
	private const int anim_mvnt_Connect 	= 9;
	private const int anim_mvnt_Danse1 		= 10;
	private const int anim_mvnt_Danse2		= 11;
	private const int anim_mvnt_Danse3 		= 12;
	private const int anim_mvnt_Doubleflip 	= 13;
	private const int anim_mvnt_Lotus 		= 14;
	private const int anim_mvnt_Jump 		= 15;
	private const int anim_mvnt_Sleep 		= 16;
	private const int anim_mvnt_Transat		= 17;
	private const int anim_mvnt_Turn 		= 18;
	private const int anim_mvnt_Wave 		= 19;

	/// <summary>
	/// Maps a clip name to its movement code. Any name not listed, including one with different
	/// casing, stores 0. For example, "dance2" stores 11 and "Dance2" stores 0.
	/// </summary>
	private void enregistrer_num_anim(string current_anim){
		switch (current_anim){
			case "flyidle":
				no_current_anim_mvnt =  anim_mvnt_FlyIdle;
				break;
			case "fly":
				no_current_anim_mvnt =  anim_mvnt_Fly;
				break;
			case "idle":
				no_current_anim_mvnt =  anim_mvnt_Idle;
				break;
			case "walk":
				no_current_anim_mvnt =  anim_mvnt_Walk;
				break;
			case "run":
				no_current_anim_mvnt =  anim_mvnt_Run;
				break;
			case "swimidle":
				no_current_anim_mvnt =  anim_mvnt_SwimIdle;
				break;
			case "swim":
				no_current_anim_mvnt =  anim_mvnt_Swim;
				break;
			case "cercle":
				no_current_anim_mvnt =  anim_mvnt_Cercle;
				break;
			case "connect":
				no_current_anim_mvnt =  anim_mvnt_Connect;
				break;
			case "dance1":
				no_current_anim_mvnt =  anim_mvnt_Danse1;
				break;
			case "dance2":
				no_current_anim_mvnt =  anim_mvnt_Danse2;
				break;
			case "dance3":
				no_current_anim_mvnt =  anim_mvnt_Danse3;
				break;
			case "doubleflip":
				no_current_anim_mvnt =  anim_mvnt_Doubleflip;
				break;
			case "lotus":
				no_current_anim_mvnt =  anim_mvnt_Lotus;
				break;
			case "jump":
				no_current_anim_mvnt =  anim_mvnt_Jump;
				break;
			case "sleep":
				no_current_anim_mvnt =  anim_mvnt_Sleep;
				break;
			case "transat":
				no_current_anim_mvnt =  anim_mvnt_Transat;
				break;
			case "turn":
				no_current_anim_mvnt =  anim_mvnt_Turn;
				break;
			case "wave":
				no_current_anim_mvnt =  anim_mvnt_Wave;
				break;
			default :
				no_current_anim_mvnt =  0;
				break;
		}
	}

	public void Play_Animation(string anim)
	{
		if (driver_vehicule){
			current_anim = anim;

			// The code is recomputed only when the name changes, so replaying the same clip every
			// frame costs a string comparison instead of the switch.
			if (!current_anim.Equals(last_anim)){
				last_anim = current_anim;
				enregistrer_num_anim(current_anim);
			}
		}

		// The cross-fade runs whether or not this instance is driven; being driven only decides
		// whether the code is recorded.
		thisAnim.CrossFade(anim);
	}

	/// <summary>
	/// Code-based entry point: stores the code first, then plays the matching clip. When driven,
	/// the string overload may rewrite the code from the clip name. For example, 0 plays "idle"
	/// and, if the last name was different, stores 3.
	/// </summary>
	public void Play_Animation(int no_anim)
	{
		no_current_anim_mvnt = no_anim;

		playAnimation_remote(no_anim);
	}

	/// <summary>
	/// Turns a movement code back into a clip name. Unknown codes, including the 0 written for
	/// unknown names, fall back to "idle".
	/// </summary>
	public override void playAnimation_remote(int no)
	{	
		string nom = string.Empty;

		switch (no){
			case anim_mvnt_FlyIdle:
				nom =  "flyidle";
				break;
			case anim_mvnt_Fly:
				nom =  "fly";
				break;
			case anim_mvnt_Idle:
				nom =  "idle";
				break;
			case anim_mvnt_Walk:
				nom =  "walk";
				break;
			case anim_mvnt_Run:
				nom =  "run";
				break;
			case anim_mvnt_SwimIdle:
				nom =  "swimidle";
				break;
			case anim_mvnt_Swim:
				nom =  "swim";
				break;
			case anim_mvnt_Cercle:
				nom =  "cercle";
				break;
			case anim_mvnt_Connect:
				nom =  "connect";
				break;
			case anim_mvnt_Danse1:
				nom =  "dance1";
				break;
			case anim_mvnt_Danse2:
				nom =  "dance2";
				break;
			case anim_mvnt_Danse3:
				nom =  "dance3";
				break;
			case anim_mvnt_Doubleflip:
				nom =  "doubleflip";
				break;
			case anim_mvnt_Lotus:
				nom =  "lotus";
				break;
			case anim_mvnt_Jump:
				nom =  "jump";
				break;
			case anim_mvnt_Sleep:
				nom =  "sleep";
				break;
			case anim_mvnt_Transat:
				nom =  "transat";
				break;
			case anim_mvnt_Turn:
				nom =  "turn";
				break;
			case anim_mvnt_Wave:
				nom =  "wave";
				break;
			default :
				nom =  "idle";
				break;



		}

		Play_Animation(nom);
	}

	public void Play_Animation_AtArrival(string anim)
	{
		Play_Animation(anim);
	}



	private static Dictionary<string, int> gn;



	private float speed;
	private float anim_jog_speed = 0.4f;


	NetworkTransformSender ntwtr;

	//Public functions for the animation

	public override void Jouer_Animation(string anim, float no, bool animation_permanente=false, string nom=""){
		setexternalanim();

		switch ((int)no){
			case 1:
				//exec cercle
				Cercle_robot();
				break;
			case 2:
				//exec connect
				Connect_robot();
				break;
			case 3:
				//exec dance1
				Dance1_robot();
				break;
			case 4:
				//exec dance2
				Dance2_robot();
				break;
			case 5:
				//exec dance3
				Dance3_robot();
				break;
			case 6:
				//exec double flip
				DoubleFlip();
				break;
			case 7:
				//exec lotus
				Lotus_robot();
				break;
			case 8:
				//exec jump
				Jump_robot();
				break;
			case 9:
				//exec sleep
				Sleep_robot();
				break;
			case 10:
				//exec transat
				Transat_robot();
				break;
			case 11:
				//exec turn
				Turn_robot();
				break;
			case 12:
				//exec wave
				Wave_robot();
				break;
		}



		// Looks up the NetworkController by the "ntwkCtrl" tag on every call and forces a
		// transform send after any gesture number.
		NetworkController ntwk_controller= GameObject.FindWithTag("ntwkCtrl").GetComponent<NetworkController>();
		if (ntwk_controller != null) ntwk_controller.ForceSendTransform();
	}

	public override void idle(){
		Idle_robot();
	}

	/// <summary>
	/// A speed at or above 0.4 plays run and anything below plays walk: 0.4 gives run, 0.39 gives
	/// walk.
	/// </summary>
	public override void walk(float vitesse){
		if (vitesse >= anim_jog_speed) Run_robot();
		else Walk_robot();
	}

	/// <summary>
	/// Uses the same walk/run split as walk rather than a fly clip.
	/// </summary>
	public override void fly(float vitesse){
		if (vitesse >= anim_jog_speed) Run_robot();
		else Walk_robot();
	}

	public override void flyidle(){
		Idle_robot();
	}

	public override void sit_down(){
		Lotus_robot();
	}

	public override void swim(){
		Swim_robot();
	}

	public override void swimidle(){
		SwimIdle_robot();
	}




	//player anim functions

	//Public functions for the animation

	public void Cercle_robot(){
		Play_Animation("cercle");

		if (driver_vehicule) sendtransform();
	}

	public void Connect_robot(){
		Play_Animation("connect");

		if (driver_vehicule) sendtransform();
	}

	public void Dance1_robot(){
		Play_Animation("dance1");

		if (driver_vehicule) sendtransform();
	}

	public void Dance2_robot(){
		Play_Animation("dance2");

		if (driver_vehicule) sendtransform();
	}

	public void Dance3_robot(){
		Play_Animation("dance3");

		if (driver_vehicule) sendtransform();
	}

	public void DoubleFlip(){
		Play_Animation("doubleflip");

		if (driver_vehicule) sendtransform();
	}

	public void Fly_robot(){
		Play_Animation("swimidle");
	}

	public void FlyIdle_robot(){
		Play_Animation("flyidle");
	}

	public void Idle_robot(){
		Play_Animation("idle");
	}

	public void Jump_robot(){
		Play_Animation("jump");

		if (driver_vehicule) sendtransform();
	}

	public void Lotus_robot(){
		Play_Animation("lotus");

		if (driver_vehicule) sendtransform();
	}

	public void Run_robot(){
		Play_Animation("run");
	}

	public void Sleep_robot(){
		Play_Animation("sleep");

		if (driver_vehicule) sendtransform();
	}

	public void Swim_robot(){
		Play_Animation("swim");

		if (driver_vehicule) sendtransform();
	}

	public void SwimIdle_robot(){
		Play_Animation("swimidle");
	}

	public void Transat_robot(){
		Play_Animation("transat");

		if (driver_vehicule) sendtransform();
	}

	public void Turn_robot(){
		Play_Animation("turn");

		if (driver_vehicule) sendtransform();
	}

	public void Walk_robot(){
		Play_Animation("walk");
	}

	public void Wave_robot(){
		Play_Animation("wave");

		if (driver_vehicule) sendtransform();
	}


	/// <summary>
	/// Uses the NetworkTransformSender on this GameObject, looked up on each call, and does nothing
	/// if there is none.
	/// </summary>
	private void sendtransform(){
		NetworkTransformSender ntwtr = GetComponent<NetworkTransformSender>();
		if (ntwtr != null) ntwtr.ForceSendTransform();
	}

}
