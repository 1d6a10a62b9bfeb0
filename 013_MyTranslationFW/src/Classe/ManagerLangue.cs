using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using MyTranslation.FW.MyEnum;

namespace MyTranslation.FW.Classe;

/// <summary>
///   Gère la langue de l'interface (si langue non fournie par l'utilisateur, calcule la langue par défaut en fonction de la culture du thread courant)
/// </summary>
public sealed class ManagerLangue
{
	#region Const

	/// <summary>Nom de l'attribut du fichier xml de sauvegarde</summary>
	public const string LANGUAGE = "Language";
	public const string SETTINGS = "Settings";

	#endregion

	#region Champs

	private readonly string               _repertoireRacineSauvegarde;
	private          EnumLangue           _langueSauvegardee;

	#endregion

	#region Constructeur

	/// <summary>Initialisation du gestionnaire de la langue et chargement de la langue enregistrée dans le fichier de sauvegarde</summary>
	/// <param name="dossierRacine">dossier racine de sauvegarde</param>
	/// <param name="isChargerLangue">true si on veut charger la langue au moment de l'initialisation</param>
	public ManagerLangue(string dossierRacine, bool isChargerLangue)
	{
		//mémorisation du dossier racine
		_repertoireRacineSauvegarde = dossierRacine;

		//chargement de la langue sauvegardée ou non (paramètre passé au constructeur)
		if (isChargerLangue)
			SetLangueSauvegardee(LectureLangueSauvegardee());
	}

	#endregion

	#region Propriétés

	/// <summary>langue actuellement utilisée pour l'interface. La langue sauvegardée peut être différente !</summary>
	public EnumLangue LangueEnCours
	{
		// Stays Francais, the zero value, when the constructor was told not to load the saved
		// language.
		get { return _langueSauvegardee; }
	}

	#endregion

	#region Méthodes privées

	/// <summary>Mémorise la langue sauvegardée</summary>
	private void SetLangueSauvegardee(EnumLangue langue)
	{
		_langueSauvegardee = langue;
	}

	#endregion

	#region Méthodes publiques

	/// <summary>Change la langue en cours</summary>
	/// <param name="langue">langue saisie par l'utilisateur</param>
	public void ChangerLangue(EnumLangue langue)
	{
		// Only the in-memory value changes; EnregistrerLangue must be called to persist it.
		SetLangueSauvegardee(langue);
	}

	/// <summary>Langue à utiliser pour générer les libellés des formules lors du calcul. La langue associée dépend du paramètre.</summary>
	/// <param name="parDefaut">Dicte la culture calculée</param>
	/// <returns>La langue associée au paramètre.</returns>
	public EnumLangue GetLangueEffectivePourFormule(EnumLanguePourFormule? parDefaut)
	{
		// A null argument becomes the enum's default value, so null behaves like whatever member
		// is numbered zero in EnumLanguePourFormule.
		return parDefaut.GetValueOrDefault() switch
		       {
			       EnumLanguePourFormule.Francais =>
				       EnumLangue.Francais,

			       EnumLanguePourFormule.Anglais =>
				       EnumLangue.Anglais,

			       EnumLanguePourFormule.EnCours =>
				       LangueEnCours,

			       var autre => throw new ArgumentOutOfRangeException(nameof(EnumLanguePourFormule), autre, null)
		       };
	}

	/// <summary>Méthode permettant de récupérer la langue utilisée lors du dernier enregistrement</summary>
	/// <returns>La langue associée au fichier XML</returns>
	private EnumLangue LectureLangueSauvegardee()
	{
		EnumLangue langueRetournee;

		try
		{
			//calcul du nom du fichier contenant les language sauvegardées
			string fichier = _repertoireRacineSauvegarde + @"\Settings.xml";

			//si le fichier existe
			if (File.Exists(fichier))
			{
				//chargement du fichier XML
				using (XmlReader reader = XmlReader.Create(fichier))
				{
					//lecture de la collection
					reader.Read();
					// Only the attribute of the first node read is checked, so the Settings
					// element must come first in the file with no XML declaration before it.
					string attribute = reader.GetAttribute(LANGUAGE);
					// Enum.TryParse also accepts numbers outside the enum, so an edited file can
					// yield an undefined EnumLangue that later throws in GetIsoCulture or
					// GetLibelle.
					if (!string.IsNullOrEmpty(attribute) && Enum.TryParse(attribute, out EnumLangue valeur))
					{
						langueRetournee = valeur;
						return langueRetournee;
					}
				}
			}

			// No saved language, or an unreadable one, falls back to French only for a French
			// culture and to English for every other culture.
			if (string.Equals(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, "fr", StringComparison.OrdinalIgnoreCase))
				langueRetournee = EnumLangue.Francais;
			else
				langueRetournee = EnumLangue.Anglais;
		}
		catch (Exception)
		{
			// Any read or parse failure gets the same culture fallback, so a corrupt file never
			// stops construction.
			if (string.Equals(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, "fr", StringComparison.OrdinalIgnoreCase))
				langueRetournee = EnumLangue.Francais;
			else
				langueRetournee = EnumLangue.Anglais;
		}

		return langueRetournee;
	}


	/// <summary>Sauvegarde dans le fichier de la langue entrée dans le combo de langue</summary>
	/// <param name="langue">langue saisie par l'utilisateur</param>
	public void EnregistrerLangue(EnumLangue langue)
	{
		// Write errors are swallowed; the in-memory language is left unchanged either way, since
		// this method never calls SetLangueSauvegardee.
		try
		{
			//calcul du nom du fichier contenant la langue sauvegardée
			string fichier = _repertoireRacineSauvegarde + @"\Settings.xml";

			//supprimer le fichier s'il existe déjà
			if (File.Exists(fichier))
				File.Delete(fichier);

			//sauvegarde dans un fichier XML
			using (StreamWriter writer = new StreamWriter(fichier))
			{
				XElement element = new XElement(SETTINGS);
				// The language is written as its integer value; reading accepts it because
				// Enum.TryParse parses numeric strings as well as member names.
				element.SetAttributeValue(LANGUAGE, (int)langue);
				writer.Write(element);
			}
		}
		catch (Exception)
		{
		}
	}

	#endregion
}
