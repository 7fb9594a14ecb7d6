/*
 * Runs the demo scene without Unity. It fixes the culture, builds the scene through Scene_demo and
 * steps one frame. It then reads standard input until it ends and runs each non-blank line as a
 * command. For object commands, objet strips the longest matching object name from the words, so
 * that only arguments remain. message calls a component method by reflection, with convertir
 * turning the text arguments into parameter values, while voir and texte print an inspector-like
 * view; every result or error goes to the console and the loop goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

//joue le role de Unity : charge la scene de demonstration, fait tourner une image, puis lit une commande par ligne
public static class Program {

	public static void Main(){
		// Both the default and the current culture are set because float.TryParse and ToString
		// here use the current one: with it, "2.5" parses as 2.5 and Time.time prints with a point
		// on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		Scene_demo.charger();
		Host.Step(Scene_demo.pas);

		string ligne;
		while ((ligne = Console.ReadLine()) != null){
			if (ligne.Trim().Length > 0){
				Console.WriteLine("> " + ligne.Trim());
				// Only spaces separate words, and runs of them give no empty entries, so "position
				// Siege 1 2 3" yields five words.
				executer(ligne.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList());
			}
		}
	}


	static void executer(List<string> mots){
		string commande = mots[0];
		mots.RemoveAt(0);
		float secondes;

		if (commande == "attendre" && mots.Count == 1 && float.TryParse(mots[0], out secondes)){
			Scene_demo.attendre(secondes);
			Console.WriteLine("temps : " + Time.time.ToString("F2") + " s");
			return;
		}
		if (commande == "touche" && mots.Count == 1){
			Host.PressKey(mots[0]);
			Host.Step(Scene_demo.pas);
			Console.WriteLine("touche " + mots[0] + " tenue une image");
			return;
		}
		if (commande != "position" && commande != "activer" && commande != "desactiver" && commande != "message" && commande != "voir"){
			Console.WriteLine("commande inconnue : " + commande + " (attendre, touche, position, activer, desactiver, message, voir)");
			return;
		}

		// On success the object's name words are removed, so mots now holds just the arguments;
		// "position Main Camera 0 5 -30" leaves 0, 5 and -30.
		GameObject go = objet(mots);
		if (go == null){
			Console.WriteLine("objet inconnu : " + string.Join(" ", mots));
			return;
		}

		if (commande == "position"){
			float x, y, z;
			if (mots.Count == 3 && float.TryParse(mots[0], out x) && float.TryParse(mots[1], out y) && float.TryParse(mots[2], out z)){
				go.transform.position = new Vector3(x, y, z);
				Console.WriteLine(go.name + " en " + go.transform.position);
			}
			else Console.WriteLine("position <objet> <x> <y> <z>");
		}
		else if (commande == "activer" || commande == "desactiver"){
			go.SetActive(commande == "activer");
			Console.WriteLine(go.name + (go.activeSelf ? " actif" : " inactif"));
		}
		else if (commande == "message"){
			message(go, mots);
		}
		else {
			voir(go);
		}
	}

	//le nom d'objet le plus long fait des premiers mots (les noms peuvent avoir des espaces), retire des mots
	static GameObject objet(List<string> mots){
		// Longest prefix first: for "Main Camera 0 5 -30" it tries all five words, then four, then
		// three, and matches "Main Camera" at n = 2.
		for (int n = mots.Count ; n > 0 ; n--){
			GameObject go = Scene_demo.trouver(string.Join(" ", mots.Take(n)));
			if (go != null){
				mots.RemoveRange(0, n);
				return go;
			}
		}
		return null;
	}


	//appeler une methode publique d'un des composants, comme un bouton de la scene
	static void message(GameObject go, List<string> mots){
		if (mots.Count == 0){
			Console.WriteLine("message <objet> <methode> [arguments]");
			return;
		}
		string nom_methode = mots[0];
		List<string> arguments = mots.Skip(1).ToList();

		// Every public instance method of that name on every component, Transform included, is
		// paired with its component; those with more non-string parameters come first, so typed
		// overloads are tried before string ones that accept any word, and ties keep component
		// order.
		var methodes = go.transform.GetComponents<Component>()
			.SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == nom_methode).Select(m => (c, m)))
			.OrderByDescending(cm => cm.m.GetParameters().Count(p => p.ParameterType != typeof(string)))
			.ToList();

		if (methodes.Count == 0){
			Console.WriteLine("methode inconnue : " + nom_methode + " sur " + go.name);
			return;
		}

		// The first candidate whose arguments convert is called and ends the search, even if it
		// throws; candidates that do not convert are skipped.
		foreach (var (composant, methode) in methodes){
			object[] valeurs = convertir(methode.GetParameters(), new Queue<string>(arguments));
			if (valeurs == null) continue;
			try {
				object retour = methode.Invoke(composant, valeurs);
				Console.WriteLine(composant.GetType().Name + "." + nom_methode + (methode.ReturnType == typeof(void) ? " fait" : " : " + texte(retour, 0)));
			}
			catch (TargetInvocationException e){
				Console.WriteLine("exception : " + e.InnerException.Message);
			}
			return;
		}
		Console.WriteLine("arguments invalides pour " + nom_methode + " : " + string.Join(", ", methodes.Select(cm => string.Join(" ", cm.m.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name)))));
	}

	//les arguments dans les types des parametres; une classe prend ses champs dans l'ordre; null si ca ne va pas
	static object[] convertir(ParameterInfo[] parametres, Queue<string> arguments){
		object[] valeurs = new object[parametres.Length];

		for (int i = 0 ; i < parametres.Length ; i++){
			// A default value is used only once the words run out, and leftover words make the
			// result null: for f(float a, int b = 3), "2.5" gives [2.5, 3] while "2.5 4 x" gives
			// null.
			if (arguments.Count == 0 && parametres[i].IsOptional) valeurs[i] = parametres[i].DefaultValue;
			else if (!convertir(parametres[i].ParameterType, arguments, out valeurs[i])) return null;
		}
		return arguments.Count == 0 ? valeurs : null;
	}

	static bool convertir(Type type, Queue<string> arguments, out object valeur){
		valeur = null;
		// A Serializable class is built with its parameterless constructor, then each field,
		// public or not, takes its value from the next words by the same rules, recursively.
		if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false)){
			valeur = Activator.CreateInstance(type);
			foreach (FieldInfo champ in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)){
				object valeur_champ;
				if (!convertir(champ.FieldType, arguments, out valeur_champ)) return false;
				champ.SetValue(valeur, valeur_champ);
			}
			return true;
		}
		if (arguments.Count == 0) return false;
		string argument = arguments.Dequeue();
		try {
			// A GameObject argument is one word matched by exact name, so names with spaces cannot
			// be passed; a name not found, a failed conversion or a thrown exception all give
			// false.
			valeur = type == typeof(GameObject) ? Scene_demo.trouver(argument) : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
			return valeur != null;
		}
		catch (Exception){
			return false;
		}
	}


	//comme l'inspecteur de Unity : position, parent, etat, enfants, et les champs publics de chaque composant
	static void voir(GameObject go){
		Transform parent = go.transform.parent;
		Console.WriteLine(go.name + " : position " + go.transform.position + ", rotation " + go.transform.rotation.eulerAngles
			+ ", parent " + (parent == null ? "aucun" : parent.name) + ", " + (go.activeSelf ? "actif" : "inactif") + ", tag " + go.tag);

		foreach (Transform enfant in go.transform){
			Console.WriteLine("  enfant " + enfant.name + " " + enfant.position + (enfant.gameObject.activeSelf ? "" : " inactif"));
		}

		foreach (Component composant in go.transform.GetComponents<Component>()){
			if (composant is Transform) continue;
			List<string> champs = new List<string>();
			PropertyInfo enabled = composant.GetType().GetProperty("enabled");
			if (enabled != null) champs.Add("enabled = " + enabled.GetValue(composant));
			foreach (FieldInfo champ in composant.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)){
				champs.Add(champ.Name + " = " + texte(champ.GetValue(composant), 0));
			}
			Console.WriteLine("  " + composant.GetType().Name + (champs.Count > 0 ? " : " + string.Join(", ", champs) : ""));
		}
	}

	static string texte(object valeur, int profondeur){
		if (valeur == null) return "null";
		// Unity objects are checked before IEnumerable so that a Transform, which enumerates its
		// children, prints as a name; a null name falls back to the type name.
		if (valeur is UnityEngine.Object objet_unity) return objet_unity.name ?? objet_unity.GetType().Name;
		if (valeur is string chaine) return "\"" + chaine + "\"";
		if (valeur is IEnumerable liste) return "[" + string.Join(", ", liste.Cast<object>().Select(v => texte(v, profondeur + 1))) + "]";
		Type type = valeur.GetType();
		// Depth grows with each nested list or Serializable object; from depth 4 a Serializable
		// object is no longer expanded and prints through Convert.ToString instead.
		if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && profondeur < 4){
			return "{" + string.Join(", ", type.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + " = " + texte(f.GetValue(valeur), profondeur + 1))) + "}";
		}
		return Convert.ToString(valeur, CultureInfo.InvariantCulture);
	}

}
