using UnityEngine;

//monture : son nom et ses vitesses F1
[System.Serializable]
public class Spell_monture
{
	public string nom;
	public Parametre_vitesse_vehicule parametres_vitesse_vehicule;
}

[System.Serializable]
public class Liste_Spells_montures
{
	public Spell_monture[] liste_spells_montures;
}

//sorts du joueur (objet ntwkCtrl) : les montures
public class SpellController : MonoBehaviour {

	public Liste_Spells_montures liste_montures;
	public Liste_Spells_montures liste_montures_nominatives;

}
