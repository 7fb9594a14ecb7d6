/*
 * Holds the driven flag and a list of named, numbered running animations for vehicle animation
 * controllers. It also declares empty virtual movement and animation hooks that subclasses such as
 * RobotAnimController override.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationEnCours
{
	public string nom;
	public float no;


	public AnimationEnCours(string nom, float no)
	{
		this.nom = nom;
		this.no = no;
	}

}

//this class is used by vehicule prefabs, it propagates actions to anim clips...
public class VehiculeAnimController : AnimController
{
	/// <summary>
	/// Set through setdriver_vehicule. RobotAnimController reads it to decide whether played clips
	/// are recorded and sent.
	/// </summary>
	protected bool driver_vehicule;

	public List<AnimationEnCours> liste_anims_en_cours = new List<AnimationEnCours>();


	public VehiculeAnimController(){}

	void Update()
	{}




	//****************
	public void setdriver_vehicule(bool on)
	{
		driver_vehicule = on;
	}

	public virtual void idle(){}

	public virtual void walk(float vitesse){}

	public virtual void fly(float vitesse){}

	public virtual void flyidle(){}

	public virtual void sit_down(){}

	public virtual void swim(){}

	public virtual void swimidle(){}


	public virtual void Lancer_Animation(bool anim_on, string anim, float no, bool animation_permanente=false, string nom=""){}

	public virtual void Jouer_Animation(string anim, float no, bool animation_permanente=false, string nom=""){}

	public virtual void Stopper_Animation(string nom){}

	//****************
	public bool est_animation_en_cours(string nom)
	{
		// Linear scan by exact name; returns false on an empty list.
		foreach (AnimationEnCours animation in liste_anims_en_cours) {
			if (animation.nom.Equals(nom)) return true;
		}

		return false;
	}

	protected bool animation_en_cours()
	{
		if (liste_anims_en_cours.Count > 0) return true;

		return false;
	}


	protected void remove_animation_en_cours(string nom)
	{
		foreach (AnimationEnCours animation in liste_anims_en_cours) {
			if (animation.nom.Equals(nom)){
				liste_anims_en_cours.Remove(animation);
				
				// Returns right after Remove because continuing a foreach over a modified List
				// would throw. As a result, only the first matching entry is removed.
				return;
			}
		}
	}


	/// <summary>
	/// Walks the whole list to return its last entry, or null when the list is empty.
	/// </summary>
	protected AnimationEnCours get_derniere_animation_en_cours()
	{
		AnimationEnCours dernier_animation = null;

		foreach (AnimationEnCours animation in liste_anims_en_cours) {
			dernier_animation = animation;
		}

		return dernier_animation;
	}

}
