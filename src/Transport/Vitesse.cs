/*
 * Computes movement speed, rotation speed and vertical magnitude for the avatar and each vehicle
 * at five speed levels, then sends the active set to the player's MoveController. Each vehicle
 * holds base f1 values in a Parametre_vitesse_vehicule. Awake gathers the avatar, the
 * SpellController mounts and the grand vessel into one list. It then fills a vehicle-by-level
 * table of Vitesse_vehicule cells by multiplying the base values by one factor per level. Vehicles
 * are found by name, so lookup, add and remove all depend on names set through set_nom_vehicule.
 * Changing vehicle or level, by call or by key, rereads the table and calls
 * MoveController.set_speed.
 */
using System.Collections.Generic;
using UnityEngine;

////////////////////////////////////////////
/// Definition vitesse normale
////////////////////////////////////////////
[System.Serializable]
public class Parametre_vitesse_vehicule
{
    [Header("Parametres pour vitesse F1")]
    public float speed_f1 ;
    public float rotateSpeed_f1;
    public float verticMagnitude_f1 ;
    /// <summary>
    /// Key for every lookup in Vitesse; it is private and unserialized, so it is set at runtime and
    /// not in the Inspector.
    /// </summary>
    private string nom_vehicule = string.Empty;
    public void set_nom_vehicule(string nom)
    {
        nom_vehicule = nom;
    }
    public string get_nom_vehicule(){
        return nom_vehicule;
    }
    
}

////////////////////////////////////////////
/// Definition des multiplicateur pour chaque vitesses : f2 ,f3, f4, f5, f6
////////////////////////////////////////////
[System.Serializable]
public class Facteur_Parametre_vitesse_vehicule
{
    public string nom_facteur_vitesse;
    /// <summary>
    /// Multipliers applied to the f1 base values; the first array entry serves f2, the second f3,
    /// and so on.
    /// </summary>
    public float facteur_vitesse ;
    public float facteur_rotate;
    public float facteur_verticMagnitude ;
}

////////////////////////////////////////////
/// Calcul des vitesses des vehicules
////////////////////////////////////////////
public class Vitesse : MonoBehaviour
{
    [Header("Facteurs Vitesse (bases sur les parametres de vitesse f1 --> reference unitaire)")]
	public Facteur_Parametre_vitesse_vehicule[] liste_facteurs_parametres_vehicules;

    [Header("Parametres Vitesse Avatar (F1)")]
    public Parametre_vitesse_vehicule parametres_vitesse_avatar;

    [Header("Parametres Vitesse Grand Vessel (F1)")]
    public Parametre_vitesse_vehicule parametres_vitesse_greatshuttle;
    /// <summary>
    /// Order gives the table's row order: avatar first, then mounts, then named mounts, then the
    /// grand vessel.
    /// </summary>
    private Parametre_vitesse_vehicule[] liste_parametres_vehicules;

    /// <summary>
    /// These strings are both the level names and the key names polled in Update, where
    /// Input.GetKey reads "f1" to "f5" as the function keys.
    /// </summary>
    private const string nom_vitesse_f1 = "f1";
	private const string nom_vitesse_f2 = "f2";
	private const string nom_vitesse_f3 = "f3";
	private const string nom_vitesse_f4 = "f4";
	private const string nom_vitesse_f5 = "f5";
	
    /// <summary>
    /// Exactly one flag is set after each level change; only f1 and f2 have public getters.
    /// </summary>
    private bool is_f1 = false;
	private bool is_f2 = false;
	private bool is_f3 = false;
	private bool is_f4 = false;
	private bool is_f5 = false;

	private List<string> liste_nom_vitesses;

    [Header("Parametres actuels ")]
    public string current_nom_vitesse;
    public string current_nom_vehicule;
    public float current_speed;
	public float current_rotateSpeed;
	public float current_verticMagnitude;

    /// <summary>
    /// When true, the table is rebuilt every frame, so factor edits take effect while running.
    /// </summary>
    public bool update;  // pour tests

    /// <summary>
    /// Rows follow liste_parametres_vehicules and columns follow liste_nom_vitesses.
    /// </summary>
    private Vitesse_vehicule[,] tableau_global_vehicules_vitesses;

    private MoveController move_script;

    ////////////////////////////////////////////
    /// 
    /// Initailisation de la liste des vitesses et instanciation du script principal du controller du joueur
    /// 
    ////////////////////////////////////////////

    private void Awake()
    {
		// Awake runs before Start, so the table exists when Start selects the avatar speed.
		move_script = GameObject.FindWithTag("Player").GetComponent<MoveController>();

		// The insertion order here sets the table's column order.
		liste_nom_vitesses = new List<string>() ;
		liste_nom_vitesses.Add(nom_vitesse_f1);
		liste_nom_vitesses.Add(nom_vitesse_f2) ;
		liste_nom_vitesses.Add(nom_vitesse_f3) ;
		liste_nom_vitesses.Add(nom_vitesse_f4) ;
		liste_nom_vitesses.Add(nom_vitesse_f5) ;

        // On init la liste des vehcules en faisant le lien avec les montures de SpellController
        init_liste_parametres_vehicules();

        // On calcule les multiplicateurs de vitesses pour chaque ligne des parametres des vehicules
        init_tableau_global_vitesses_vehicules();

	}

	void Start () {
		activate_vitesse_avatar();
	}

    private void Update()
    {

        if (update){

            init_tableau_global_vitesses_vehicules();
            
        }

		// All five keys are checked each frame; if several are held, the later call wins, so f5
		// overrides f1.
		if (Input.GetKey(nom_vitesse_f1)) {
            vitesse_f1();
		}

		if (Input.GetKey(nom_vitesse_f2)) {
            vitesse_f2();
		}

        if (Input.GetKey(nom_vitesse_f3)){
            vitesse_f3();
        }

		if (Input.GetKey(nom_vitesse_f4)){
			vitesse_f4();
		}

		if (Input.GetKey(nom_vitesse_f5)){
			vitesse_f5();
		}

    }


    private void init_liste_parametres_vehicules(){

        SpellController ctrl = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<SpellController>() ;
		Liste_Spells_montures liste_montures = ctrl.liste_montures;
		Liste_Spells_montures liste_montures_nominatives = ctrl.liste_montures_nominatives;

        // Two extra slots hold the avatar at index 0 and the grand vessel last; 3 mounts and 2
        // named mounts give 7 slots, with the vessel at 6.
        liste_parametres_vehicules = new Parametre_vitesse_vehicule[liste_montures.liste_spells_montures.Length + liste_montures_nominatives.liste_spells_montures.Length + 2] ;

        int index = 0 ;

        parametres_vitesse_avatar.set_nom_vehicule("Avatar");
		liste_parametres_vehicules[index] = parametres_vitesse_avatar ;

        foreach (Spell_monture spell_monture in liste_montures.liste_spells_montures){
			index++;
			// Names come from the mount spells, so activate_vitesse_vehicule with that name finds
			// this row.
			spell_monture.parametres_vitesse_vehicule.set_nom_vehicule(spell_monture.nom);
			liste_parametres_vehicules[index] = spell_monture.parametres_vitesse_vehicule;
		}

		foreach (Spell_monture spell_monture_nominative in liste_montures_nominatives.liste_spells_montures){
			index++;
            spell_monture_nominative.parametres_vitesse_vehicule.set_nom_vehicule(spell_monture_nominative.nom);
			liste_parametres_vehicules[index] = spell_monture_nominative.parametres_vitesse_vehicule;
		}

        // Ajout des vitesses du grand vessel
        index++;
        // No name is set for the grand vessel here; it keeps the name its parameters already
        // carry.
        liste_parametres_vehicules[index] = parametres_vitesse_greatshuttle;

    }

    public void ajouter_parametre_particulier_vehicule(Parametre_vitesse_vehicule new_parametre){

        int i = -1;
        bool existing_parametre_vehicule = false;

        foreach (Parametre_vitesse_vehicule pvv in liste_parametres_vehicules){
            i ++;

            // A matching name replaces the entry in place and keeps its row index.
            if (pvv.get_nom_vehicule().Equals(new_parametre.get_nom_vehicule())){
                existing_parametre_vehicule = true;
                break;
            }
        }

        if (existing_parametre_vehicule){
            liste_parametres_vehicules[i] = new_parametre;
        }
        else {
            // Otherwise the list is copied into an array one longer, with the new entry last.
            Parametre_vitesse_vehicule[] temp_liste_params = new Parametre_vitesse_vehicule[liste_parametres_vehicules.Length + 1];

			i = -1;

			foreach (Parametre_vitesse_vehicule lpvv in liste_parametres_vehicules) {
				i++;
				temp_liste_params[i] = lpvv;

			}

            i++;

            temp_liste_params[i] = new_parametre;

            liste_parametres_vehicules = temp_liste_params;
        }


        // The table must be rebuilt after any list change, since rows are matched by list index.
        init_tableau_global_vitesses_vehicules();
    }

	public void supprimer_parametre_particulier_vehicule(Parametre_vitesse_vehicule new_parametre)
	{
        List<Parametre_vitesse_vehicule> temp_liste_params = new List<Parametre_vitesse_vehicule>();

        foreach (Parametre_vitesse_vehicule pvv in liste_parametres_vehicules)
        {
            // Every entry with that name is dropped, duplicates included.
            if ( !pvv.get_nom_vehicule().Equals(new_parametre.get_nom_vehicule()) ){
                temp_liste_params.Add(pvv);
            }
        }

        liste_parametres_vehicules = new Parametre_vitesse_vehicule[temp_liste_params.Count];

		int i = -1;

		foreach (Parametre_vitesse_vehicule lpvv in temp_liste_params)
		{
            i++;
            liste_parametres_vehicules[i] = lpvv;

		}

		init_tableau_global_vitesses_vehicules();
	}



    ////////////////////////////////////////////
    /// On initialise le table de multiplicateur de vitesses
    ////////////////////////////////////////////
    private void init_tableau_global_vitesses_vehicules()
    {
        int nombre_vehicules = liste_parametres_vehicules.Length;
		int nombre_vitesses = liste_nom_vitesses.Count;

        List<float> vitesses_f1_vehicules = new List<float>();

        foreach(Parametre_vitesse_vehicule params_vehicule in liste_parametres_vehicules){
            vitesses_f1_vehicules.Add(params_vehicule.speed_f1);
        }

		List<float> rotatespeeds_f1_vehicules = new List<float>();

		foreach (Parametre_vitesse_vehicule params_vehicule in liste_parametres_vehicules) {
			rotatespeeds_f1_vehicules.Add(params_vehicule.rotateSpeed_f1);
		}

		List<float> verticmagnitudes_f1_vehicules = new List<float>();

		foreach (Parametre_vitesse_vehicule params_vehicule in liste_parametres_vehicules) {
			verticmagnitudes_f1_vehicules.Add(params_vehicule.verticMagnitude_f1);
        }

		List<float> facteurs_vitesses_vehicules = new List<float>();
		List<float> facteurs_rotatespeeds_vehicules = new List<float>();
		List<float> facteurs_verticmagnitudes_vehicules = new List<float>();

		// f1 uses factor 1, so its cells equal the base values.
		facteurs_vitesses_vehicules.Add(1);
		facteurs_rotatespeeds_vehicules.Add(1);
		facteurs_verticmagnitudes_vehicules.Add(1);

		foreach (Facteur_Parametre_vitesse_vehicule param_facteur_vehicule in liste_facteurs_parametres_vehicules) {

			facteurs_vitesses_vehicules.Add(param_facteur_vehicule.facteur_vitesse);
			facteurs_rotatespeeds_vehicules.Add(param_facteur_vehicule.facteur_rotate);
			facteurs_verticmagnitudes_vehicules.Add(param_facteur_vehicule.facteur_verticMagnitude);

		}

        tableau_global_vehicules_vitesses = new Vitesse_vehicule[nombre_vehicules,nombre_vitesses];

        for (int i = 0 ; i < nombre_vehicules ; i++ ){
            for (int j = 0; j < nombre_vitesses; j++){

				string nom_vehicule = liste_parametres_vehicules[i].get_nom_vehicule();
				string nom_vitesse = liste_nom_vitesses[j];

                float vitesse_f1_vehicule = vitesses_f1_vehicules[i] ;
				float facteur_vitesse = facteurs_vitesses_vehicules[j];
				// A base speed of 10 with a factor of 2.5 gives 25.
				float vitesse_finale_vehicule_fn = vitesse_f1_vehicule * facteur_vitesse;

				float rotatespeeds_f1_vehicule = rotatespeeds_f1_vehicules[i];
				float facteur_rotatespeed = facteurs_rotatespeeds_vehicules[j];
				float rotatespeeds_finale_vehicule_fn = rotatespeeds_f1_vehicule * facteur_rotatespeed;


				float verticmagnitudes_f1_vehicule = verticmagnitudes_f1_vehicules[i];
				float facteur_verticmagnitude = facteurs_verticmagnitudes_vehicules[j];
				float verticmagnitudes_finale_vehicule_fn = verticmagnitudes_f1_vehicule * facteur_verticmagnitude;

				tableau_global_vehicules_vitesses[i, j] = new Vitesse_vehicule(nom_vehicule, nom_vitesse, vitesse_finale_vehicule_fn, rotatespeeds_finale_vehicule_fn, verticmagnitudes_finale_vehicule_fn);

            }
        }

    }

    ////////////////////////////////////////////
    /// Recuperer les valeurs vitesse/rotatespeed/verticalmagnitude en fonction du nom du vehicule et du nom de la vitesse
    ////////////////////////////////////////////
    private Vitesse_vehicule get_valeurs_tableau_global_vehicules_vitesses(string nom_vehicule, string nom_vitesse){

        int index_vehicule = -1 ;

        foreach (Parametre_vitesse_vehicule params_vehicule in liste_parametres_vehicules){
            // If no name matches, the loop still ends on the last entry, so the last row is
            // returned; -1 remains only for an empty list.
            index_vehicule ++ ;
            if ( params_vehicule.get_nom_vehicule().Equals(nom_vehicule) ){
                break;
            }
        }

        int index_vitesse = liste_nom_vitesses.IndexOf(nom_vitesse);

        if (index_vehicule != -1 && index_vitesse != -1) {

			return tableau_global_vehicules_vitesses[index_vehicule,index_vitesse];

		}

        // Reached only for an unknown level name or an empty list.
        return null ;


    }


    ////////////////////////////////////////////
    /// On met à jour les valeurs de vitesses en cours en fonction des parametres nom_speed et nom_vehicule
    ////////////////////////////////////////////
    private void MAJ_valeurs_vitesse_configuration_actuelle(){

        // Uses current_nom_vehicule and current_nom_vitesse, so both must be set before this call.
        Vitesse_vehicule vitesse_actuelle = get_valeurs_tableau_global_vehicules_vitesses(current_nom_vehicule, current_nom_vitesse);

        current_speed = vitesse_actuelle.speed ;
        current_rotateSpeed = vitesse_actuelle.rotateSpeed ;
		current_verticMagnitude = vitesse_actuelle.verticMagnitude ;

        // On met à jour les valeurs du script MoveController pour permettre le deplacement du joueur

        move_script.set_speed(current_speed, current_rotateSpeed, current_verticMagnitude);
    }

    ////////////////////////////////////////////
    /// 
    /// Activation des vitesses
    /// 
    ////////////////////////////////////////////


    public void activate_vitesse_avatar(){
        // Goes back to the avatar row and resets the level to f1.
        current_nom_vehicule = "Avatar" ;
		vitesse_f1();
	}

	public void activate_vitesse_vehicule(string nom_vehicule){
        current_nom_vehicule = nom_vehicule ;
        // Switching vehicle always resets the level to f1.
        vitesse_f1();
    }

    public void vitesse_f1(){
        current_nom_vitesse = nom_vitesse_f1 ;
        // All flags are cleared first, so only the new level's flag ends up set.
        all_vitesses_activate_false();
        is_f1 = true;
        MAJ_valeurs_vitesse_configuration_actuelle();

    }

	public void vitesse_f2(){

        current_nom_vitesse = nom_vitesse_f2;
        all_vitesses_activate_false();
		is_f2 = true;
        MAJ_valeurs_vitesse_configuration_actuelle();
	}

	public void vitesse_f3()
	{
        current_nom_vitesse = nom_vitesse_f3;
        all_vitesses_activate_false();
		is_f3 = true;
        MAJ_valeurs_vitesse_configuration_actuelle();

	}

	public void vitesse_f4()
	{
		current_nom_vitesse = nom_vitesse_f4;
		all_vitesses_activate_false();
		is_f4 = true;
		MAJ_valeurs_vitesse_configuration_actuelle();
	}

	public void vitesse_f5()
	{
        current_nom_vitesse = nom_vitesse_f5;
        all_vitesses_activate_false();
		is_f5 = true;
		MAJ_valeurs_vitesse_configuration_actuelle();
	}

    private void all_vitesses_activate_false(){
		is_f1 = false;
		is_f2 = false;
		is_f3 = false;
		is_f4 = false;
		is_f5 = false;
    }

	public bool is_vitesse_f1(){
		return is_f1;
	}

	public bool is_vitesse_f2(){
		return is_f2;
	}

}

////////////////////////////////////////////
/// 
/// Definition d'une MAP de vitesse
/// 
////////////////////////////////////////////
public class Vitesse_vehicule{

	/// <summary>
	/// One table cell: the final values for one vehicle at one level, with both names kept
	/// alongside.
	/// </summary>
	public Vitesse_vehicule(string nomvehicule, string nomvitesse, float speed, float rotateSpeed, float verticMagnitude){

        this.nom_vehicule = nomvehicule;
        this.nom_vitesse = nomvitesse;
        this.speed = speed;
        this.rotateSpeed = rotateSpeed;
        this.verticMagnitude = verticMagnitude;
    }

    public string nom_vehicule { get; set ;} 
    public string nom_vitesse { get; set ;} 
    public float speed { get; set ; }
    public float rotateSpeed { get; set; }
    public float verticMagnitude { get; set;}
}
