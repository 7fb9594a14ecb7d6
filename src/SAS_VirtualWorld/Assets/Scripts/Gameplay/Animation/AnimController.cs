using UnityEngine;

//classe de base des controleurs d'animation
public class AnimController : MonoBehaviour {

	public string current_anim;
	public string last_anim;
	public int no_current_anim_mvnt;

	//l'animation en cours a ete lancee de l'exterieur (emote, reseau)
	public bool anim_externe = false;


	public void setexternalanim(){
		anim_externe = true;
	}

	//jouer l'animation recue par son numero
	public virtual void playAnimation_remote(int no){}

}
