/*
 * Helpers of the main form: tooltip texts, file-access probing, running an external dump tool on
 * .agn files, listing and comparing files and folders, scanning XML text by string indexes, and
 * turning record geometry into points or shapes drawn on a Graphics. Folder paths are built from
 * the form's appPath and rep_dalle fields, and the tooltips also read rep_convert and rep_merge,
 * so these fields must hold their values before the helpers run. list_balises_Autogen_xml drives
 * Autogenxml_balise2index in a loop, DeleteAllDir relies on ListNomDossier and GetListFileFromDir,
 * and list_agn_commun and list_agn_uniq both use listNomfichiers. The three *2Poly methods share
 * one formula that maps a placed rectangle to four clamped points, and the two drawing methods
 * colour shapes from file_list_colorGUID. Status messages go to toolStripStatusLabel1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO; // pour les properties du fichier sélectionné. (getsize...)
using System.Threading;

namespace IxvaRex
{
	public partial class Form_principale : Form
	{
		/// <summary>
		/// Most texts pass through MiseEnFormeString before being attached. The two texts that
		/// describe both a left-click and a right-click action (btn_mixage, btn_Convert_auto) are
		/// attached as they are, with an explicit CRLF between the two parts. The tab page texts
		/// embed rep_dalle, rep_convert and rep_merge as they stand at the time of the call, so a
		/// later change to those fields shows only after this runs again.
		/// </summary>
		private void Init_ToolTip()
		{
			toolTip1.SetToolTip(this.btn_about,MiseEnFormeString("A propos..."));
			toolTip1.SetToolTip(this.btn_fichier_checkAll,MiseEnFormeString("Cocher tous les Fichiers"));
			toolTip1.SetToolTip(this.btn_fichier_checkNone,MiseEnFormeString("Décocher tous les Fichiers"));
			toolTip1.SetToolTip(this.btn_dossier_checkAll,MiseEnFormeString("Cocher tous les Dossiers"));
			toolTip1.SetToolTip(this.btn_dossier_checkNone,MiseEnFormeString("Décocher tous les Dossiers"));
			toolTip1.SetToolTip(this.btn_export_kml_map, MiseEnFormeString("Créer un fichier au format KML compatible Google-earth. Permet la visualisation des limites géographiques des Dalles AGN cochés."));
			toolTip1.SetToolTip(this.btn_Guid_List, MiseEnFormeString("Faire la liste de l'ensemble des GUID utilisés dans les fichiers AGN cochés."));
			toolTip1.SetToolTip(this.btn_parametres, MiseEnFormeString("Affichage / Masquage de la fenêtre de préférence de Conversion & Filtres"));
			toolTip1.SetToolTip(this.bnt_Groupe_pref, MiseEnFormeString("Affichage / Masquage de la fenêtre de choix des types de données à inclure."));
			// TabPages is indexed 0 to 2, so tabControl_Dossier needs at least three pages or an
			// ArgumentOutOfRangeException is thrown here.
			tabControl_Dossier.TabPages[0].ToolTipText = MiseEnFormeString("Dossiers contenu dans \"" + rep_dalle+"\".");
			tabControl_Dossier.TabPages[1].ToolTipText = MiseEnFormeString("Dossiers contenu dans \"" + rep_convert+ "\".");
			tabControl_Dossier.TabPages[2].ToolTipText = MiseEnFormeString("Dossiers contenu dans \"" + rep_merge+ "\".");
			toolTip1.SetToolTip(this.btn_check_all_mix, MiseEnFormeString("Cocher tous les Fichiers"));
			toolTip1.SetToolTip(this.btn_check_none_mix, MiseEnFormeString("Décocher tous les Fichiers"));
			toolTip1.SetToolTip(this.btn_mix_dossier_checkall_01, MiseEnFormeString("Cocher tous les Dossiers"));
			toolTip1.SetToolTip(this.btn_mix_dossier_checkNone_01, MiseEnFormeString("Décocher tous les Dossiers"));
			toolTip1.SetToolTip(this.btn_mix_dossier_checkall_02, MiseEnFormeString("Cocher tous les Dossiers"));
			toolTip1.SetToolTip(this.btn_mix_dossier_checkNone_02, MiseEnFormeString("Décocher tous les Dossiers"));
			toolTip1.SetToolTip(this.btn_mix_dossier_param_01, MiseEnFormeString("Affichage / Masquage de la fenêtre de choix des types de données à inclure dans le Groupe1."));
			toolTip1.SetToolTip(this.btn_mix_dossier_param_02, MiseEnFormeString("Affichage / Masquage de la fenêtre de choix des types de données à inclure dans le Groupe2."));
			toolTip1.SetToolTip(this.bnt_mixage_1to2, MiseEnFormeString("Descendre le Dossier Selectionné dans le Groupe2."));
			toolTip1.SetToolTip(this.bnt_mixage_2to1, MiseEnFormeString("Monter le Dossier Selectionné dans le Groupe1."));
			toolTip1.SetToolTip(this.btn_mixage, "Clic Gauche: Lance le Mixage des données de l'ensemble des dalles communes cochées."+"\r\n"+"Clic Droit: Parcourir le dossier ou sont générés les dalles mixés.");

			// tooltip conversion
			toolTip1.SetToolTip(this.btn_Convert_auto, "Clic Gauche: Lance La conversion du fichier AGN selectionné ou des fichiers AGN cochés." + "\r\n" + "Clic Droit: Parcourir le dossier ou sont générés les dalles convertis.");

			// toolTips des GUIDs utilisés pour le merge des données.
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_Defaut, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));
			// Each GUID picker group has a default button and four numbered dest/source pairs, and
			// all nine buttons of a group get the same text naming the description file to pick
			// from.
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_dest_01, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_source_01, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_dest_02, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_source_02, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_dest_03, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_source_03, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_dest_04, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_GenericBuilding_source_04, MiseEnFormeString("Choisir un GUID à partir du fichier \"RoofDescriptions\""));

			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_Defaut, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_dest_01, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_source_01, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_dest_02, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_source_02, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_dest_03, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_source_03, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_dest_04, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyVeget_source_04, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));

			// Polygon buildings pick from Extrusions, while both vegetation kinds (polygon above,
			// rectangular below) pick from AutogenDescriptions.
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_Defaut, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_dest_01, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_source_01, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_dest_02, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_source_02, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_dest_03, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_source_03, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_dest_04, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));
			toolTip1.SetToolTip(this.btn_Guid_PolyBuilding_source_04, MiseEnFormeString("Choisir un GUID à partir du fichier \"Extrusions\""));

			toolTip1.SetToolTip(this.btn_Guid_RectVeget_Defaut, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_RectVeget_dest_01, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_RectVeget_source_01, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_RectVeget_dest_02, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_RectVeget_source_02, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_RectVeget_dest_03, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_RectVeget_source_03, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_RectVeget_dest_04, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));
			toolTip1.SetToolTip(this.btn_Guid_RectVeget_source_04, MiseEnFormeString("Choisir un GUID à partir du fichier \"AutogenDescriptions\""));

		}


		/// <summary>
		/// Returns true when a StreamReader can open the file for reading, and false when opening
		/// throws for any reason: missing file, bad path, denied access or a sharing conflict.
		/// StreamReader opens with read sharing, so a file held open for writing by another process
		/// gives false, while a file that others only read still gives true.
		/// </summary>
		private bool TryFichierDejaOuvert(string chem_fichier)
		{
			FileInfo fI = new FileInfo(chem_fichier);
			try
			{
				StreamReader sr_AGN = new StreamReader(chem_fichier, System.Text.Encoding.Unicode);
				sr_AGN.Close();
				sr_AGN.Dispose();
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Polls until the file can be opened with FileShare.None, which succeeds only while no
		/// other handle is open on it. Nothing is returned, so callers see a timeout only through
		/// the status label.
		/// </summary>
		private void WaitFichierOuvert(string chem_fichier)
		{
			int loopcount = 0;
			bool stop_loop = false;
			while (!stop_loop)
			{
				try
				{
					using (System.IO.File.Open(chem_fichier, FileMode.Open, FileAccess.Read, FileShare.None)) // exclusive file access
					{
						stop_loop = true;
					}
				}
				catch
				{
					// The counter is raised here and again in the test below, so it goes 2, 4, 6.
					// The third failed attempt therefore ends the loop, after about 600 ms of
					// sleeping in all, and leaves the status message.
					loopcount++;
					// Sleep blocks the calling thread; when that is the UI thread, the form does
					// not repaint during the wait.
					System.Threading.Thread.Sleep(200); // Thread.Sleep take an int representing the time in milliseconds.
					if (++loopcount > 5)
					{
						toolStripStatusLabel1.Text = "Fichier Inaccessible !";
						stop_loop = true;
					}
				}
			}
		}


		/// <summary>
		/// Only the first line of the log is checked. The result is false when the file is missing
		/// or when that line contains the unsupported-file phrase. An empty file gives a null line,
		/// which becomes an empty string, so it counts as OK.
		/// </summary>
		private bool Test_txt_Ok(string chem_fichier_txt) // renvoi false un indique une erreur dans le log. (conversion avec dump)
		{
			string ligne;
			int index = 0;
			bool bool_OK = false;
			if (File.Exists(chem_fichier_txt))
			{
				StreamReader sr1 = new StreamReader(chem_fichier_txt, System.Text.Encoding.Default);
				ligne = sr1.ReadLine();
				index = (ligne ?? "").IndexOf("is not a supported AGN file", 0);
				sr1.Close();
				sr1.Dispose();
				if (index == -1)
				{
					bool_OK = true;
				}
			}
			return bool_OK;
		}

		//supprimer tous les repertoires dans un repertoire donné.
		private void DeleteAllDir(string chem_complet_dossier)
		{
			// Only the immediate subfolders are removed; files lying directly in
			// chem_complet_dossier stay. For each subfolder, every file at any depth is deleted
			// first, then the folder tree itself. An IO error propagates and stops the loop,
			// leaving the remaining subfolders in place.
			List<string> List_rep = new List<string>();
			List_rep = ListNomDossier(chem_complet_dossier);
			foreach (string item in List_rep)
			{
				List<string> List_fichiers_du_rep = new List<string>();
				// Names from ListNomDossier are joined back to the parent with a backslash to
				// rebuild full paths.
				List_fichiers_du_rep = GetListFileFromDir(chem_complet_dossier + "\\" + item, "*.*");
				foreach (string item2 in List_fichiers_du_rep)
				{
					File.Delete(item2);
				}
				Directory.Delete(chem_complet_dossier + "\\" + item, true);
			}
		}

		/// <summary>
		/// Deletes matching files in the folder and in all its subfolders, but keeps the folders
		/// themselves. The pattern follows Directory.GetFiles rules, so "*.*" takes every file.
		/// </summary>
		private void DeleteFileInDir(string chem_complet_dossier, string pattern)
		{
			string[] entries = Directory.GetFiles(chem_complet_dossier, pattern, SearchOption.AllDirectories);
			foreach (string item in entries)
			{
				File.Delete(item);
			}
		}

		/// <summary>
		/// Both folders are taken relative to appPath. Returns the bare .agn file names found in
		/// both, in the order of the first folder's listing. Matching uses List.Contains, an exact
		/// case-sensitive comparison, so "A.agn" and "a.agn" do not pair. Example: folder1 {a.agn,
		/// b.agn} and folder2 {b.agn, c.agn} give {b.agn}.
		/// </summary>
		private List<string> list_agn_commun(string _repertoire1, string _repertoire2)
		{
			List<string> list_fichiers_agn_dossier1 = new List<string>();
			List<string> list_fichiers_agn_dossier2 = new List<string>();
			List<string> list_fichiers_agn_commun = new List<string>();
			list_fichiers_agn_dossier1 = listNomfichiers(appPath + "\\" + _repertoire1, "*.agn");
			list_fichiers_agn_dossier2 = listNomfichiers(appPath + "\\" + _repertoire2, "*.agn");

			foreach (string item in list_fichiers_agn_dossier1)
			{
				if (list_fichiers_agn_dossier2.Contains(item))
				{
					list_fichiers_agn_commun.Add(item);
				}
			}
			return list_fichiers_agn_commun;
		}

		/// <summary>
		/// Complement of list_agn_commun on the first folder: names present in _repertoire1 but
		/// absent from _repertoire2. Files that exist only in the second folder are not reported.
		/// With the same example ({a.agn, b.agn} and {b.agn, c.agn}), the result is {a.agn}.
		/// </summary>
		private List<string> list_agn_uniq(string _repertoire1, string _repertoire2)
		{
			List<string> list_fichiers_agn_dossier1 = new List<string>();
			List<string> list_fichiers_agn_dossier2 = new List<string>();
			List<string> list_fichiers_agn_uniq = new List<string>();
			list_fichiers_agn_dossier1 = listNomfichiers(appPath + "\\" + _repertoire1, "*.agn");
			list_fichiers_agn_dossier2 = listNomfichiers(appPath + "\\" + _repertoire2, "*.agn");

			foreach (string item in list_fichiers_agn_dossier1)
			{
				if (!(list_fichiers_agn_dossier2.Contains(item)))
				{
					list_fichiers_agn_uniq.Add(item);
				}
			}
			return list_fichiers_agn_uniq;
		}


		/// <summary>
		/// Full paths of the files directly in repertoire that match filtre; subfolders are not
		/// searched.
		/// </summary>
		public List<string> listfichiers(string repertoire, string filtre)
		{
			List<string> list_fichiers = new List<string>();
			string[] entries = Directory.GetFiles(repertoire, filtre);
			foreach (string item in entries)
			{
				list_fichiers.Add(item);
			}
			return list_fichiers;
		}

		/// <summary>
		/// Same scan as listfichiers, but keeps only each file's name with its extension, such as
		/// "x.agn" for "d\x.agn".
		/// </summary>
		public List<string> listNomfichiers(string repertoire, string filtre)
		{// retourne les noms de fichier d'un chemin.
			List<string> list_fichiers = new List<string>();
			string[] entries = Directory.GetFiles(repertoire, filtre);
			FileInfo Fich;
			string fich;
			foreach (string item in entries)
			{
				Fich = new FileInfo(item);
				fich = Fich.Name;
				list_fichiers.Add(fich);
			}
			return list_fichiers;
		}


		/// <summary>
		/// Works on paths already held in memory instead of reading a folder. FileInfo.Name only
		/// splits the text, so the files need not exist. The order and any duplicates of the input
		/// are kept.
		/// </summary>
		public List<string> ListNomFichiers_FromListPath(List<string> list_chem_fichiers)
		{
			// Cette fonction a pour but de remplacer listFichiers(), afin d'avoir un fichier en memoire par objet.
			List<string> list_fichiers = new List<string>();
			FileInfo Fich;
			string fich;
			foreach (string item in list_chem_fichiers)
			{
				Fich = new FileInfo(item);
				fich = Fich.Name;
				list_fichiers.Add(fich);
			}
			return list_fichiers;
		}

		/// <summary>
		/// Names of the immediate subfolders of repertoire, without the parent path.
		/// </summary>
		public List<string> ListNomDossier(string repertoire)
		{
			List<string> list = new List<string>();
			string[] entries = Directory.GetDirectories(repertoire);
			DirectoryInfo Fich;
			string fich;
			foreach (string item in entries)
			{
				Fich = new DirectoryInfo(item);
				fich = Fich.Name;
				list.Add(fich);
			}
			return list;
		}


		/// <summary>
		/// Builds one AGN_par_dossier for each entry of the file list, whether checked or not. Each
		/// entry gets the suffix "an.agn" and is looked up in every checked folder under
		/// appPath\rep_dalle; the folders where the file exists form its list. Example: entry "xyz"
		/// with folders A and B checked and only A\xyzan.agn present gives ("xyzan.agn", rep_dalle,
		/// [A]). An entry found nowhere still gets an object, with an empty folder list.
		/// </summary>
		public List<AGN_zenreza_Tool.AGN_par_dossier> ListFichiersParDossiers(CheckedListBox chklistB_dossiers_en_cours, CheckedListBox chklistB_fichiers_en_cours)
		{
			List<AGN_zenreza_Tool.AGN_par_dossier> list = new List<AGN_zenreza_Tool.AGN_par_dossier>();

			// obligé de le faire en 2 étapes: cela évite des bugs dus au charge/décharge des objets 3ds.
			foreach (string fich in chklistB_fichiers_en_cours.Items)
			{
				List<string> list_dossiers = new List<string>();
				// Both foreach loops cast items to string, so a list holding any other item type
				// throws InvalidCastException.
				foreach (string item in chklistB_dossiers_en_cours.CheckedItems)
				{
					if (File.Exists(appPath + "\\" + rep_dalle + "\\" + item + "\\" + fich + "an.agn"))
					{
						list_dossiers.Add(item);// si en cochant un repertoire le fich n'existe pas. pas de pb.
					}
				}
				AGN_zenreza_Tool.AGN_par_dossier Fchiers_par_dossier = new AGN_zenreza_Tool.AGN_par_dossier(fich + "an.agn", rep_dalle, list_dossiers);
				list.Add(Fchiers_par_dossier);
			}
			return list;
		}

		/// <summary>
		/// Returns the text between the first "&lt;balise&gt;" and the next "&lt;/balise&gt;".
		/// Example: "&lt;a&gt;&lt;Size&gt;97.9,97.9&lt;/Size&gt;" with balise "Size" gives p = 3
		/// and p2 = 18. p then moves past the 6-character open tag to 9, and Substring(9, 9) gives
		/// "97.9,97.9". The open tag must be written exactly, with no attributes.
		/// </summary>
		private string xml_balise2string(string stgAtrier, string balise)
		{
			int p = 0;
			int p2 = 0;
			string stg_sortie = "";
			p = stgAtrier.IndexOf("<" + balise + ">", p);
			// If the open tag is absent, p is -1 and this IndexOf throws
			// ArgumentOutOfRangeException. If only the closing tag is absent, p2 is -1 and
			// Substring throws instead.
			p2 = stgAtrier.IndexOf("</" + balise + ">", p);
			p = p + balise.Length + 2;
			stg_sortie = stgAtrier.Substring(p, p2 - p);
			return stg_sortie;
		}

		/// <summary>
		/// The start index is inclusive and the end index exclusive. An end before the start, or
		/// past the string, throws ArgumentOutOfRangeException.
		/// </summary>
		private string xml_index2string(string stgAtrier, int index_debut, int index_fin)
		{
			string stg_sortie = stgAtrier.Substring(index_debut, index_fin - index_debut);
			return stg_sortie;
		}

		/// <summary>
		/// Locates one element that opens with "&lt;balise id=" at or after index_recherche.
		/// index_debut is the start of that opening tag, index_fin is the start of its closing tag
		/// (not past it), and index_next is the start of the following element of the same name, or
		/// -1. When nothing is found, index_next is set to -1 and index_fin keeps whatever the new
		/// object holds.
		/// </summary>
		private AGN_zenreza_Tool.index_balise Autogenxml_balise2index(string stgAtrier, string balise, int index_recherche)
		{
			AGN_zenreza_Tool.index_balise idx_b = new AGN_zenreza_Tool.index_balise();
			idx_b.nom = balise;
			// <AGNDescription version="4.0"><Location><Latitude>44.832585266236286</Latitude><Longitude>-0.51589732152338271</Longitude></Location><Position>104.05,117.51</Position><Size>97.9,97.9</Size><Season>1</Season><Tile>1</Tile></AGNDescription><AGNDensityStates count="1"><AGNDensity id="243"><AGNState id="15490" count="2" /><AGNState id="15491" count="2" /><AGNState id="15492" count="1" /><AGNState id="16453" count="1" /><AGNState id="16454" count="3" /></AGNDensity></AGNDensityStates><AGNOverridableObjectDescriptions count="0" />
			// <AGNOverridableRectInd id="484"><Object guid="{0E26BE5E-B120-48B5-B44F-9F16C3681FD0}"/><Coord x="6" y="0" /><Norm x="1" y="0" /><Size width="2.4" length="3" /><Radius tip="0.1" heel="0.7" /></AGNOverridableRectInd>
			// <AGNOverridableRectInd id="986"><Object guid="{0E26BE5E-B120-48B5-B44F-9F16C3681FD0}"/><Coord x="1" y="16" /><Norm x="0" y="1" /><Size width="1.5" length="3" /><Radius tip="0.1" heel="0.7" /></AGNOverridableRectInd>
			idx_b.index_debut = stgAtrier.IndexOf("<" + balise + " id=", index_recherche);
			if (idx_b.index_debut == -1)
			{
				idx_b.index_next = -1;
				return idx_b;
			}
			// If no closing tag follows, index_fin is -1 and the search on the next line, started
			// at -1, throws ArgumentOutOfRangeException. So only elements with a separate closing
			// tag can be located.
			idx_b.index_fin = stgAtrier.IndexOf("</" + balise + ">", idx_b.index_debut);
			idx_b.index_next = stgAtrier.IndexOf("<" + balise + " id=", idx_b.index_fin);
			return idx_b;
		}

		/// <summary>
		/// Collects every element named balise, in order, by repeated calls; each search starts at
		/// the previous element's closing tag. The loop ends when a call reports no following
		/// element, after that element has been added, and a call that finds nothing adds nothing.
		/// The first pass runs only because a newly built index_balise does not hold -1 in
		/// index_next.
		/// </summary>
		private List<AGN_zenreza_Tool.index_balise> list_balises_Autogen_xml(string stg_inter_balise, string balise)
		{
			int index_prochain = 0;
			List<AGN_zenreza_Tool.index_balise> list_idx_balise = new List<AGN_zenreza_Tool.index_balise>();
			AGN_zenreza_Tool.index_balise b = new AGN_zenreza_Tool.index_balise();
			while (b.index_next != -1)
			{
				b = Autogenxml_balise2index(stg_inter_balise, balise, index_prochain);
				if (b.index_debut != -1) { list_idx_balise.Add(b); }
				// Starting from the closing-tag position is enough to step past the current
				// opening tag, so the same element is not found twice.
				index_prochain = b.index_fin;
			}
			return list_idx_balise;
		}

		private void file_Agn2xml(string chem_fichier, string nom_fichier) // int
		{
			// The dump utility is expected to write name.xml beside name.agn. The path swaps the
			// last three characters, so "C:\d\x.agn" is checked as "C:\d\x.xml". The utility runs
			// once when that file does not exist yet.
			if (!(File.Exists(chem_fichier.Substring(0, chem_fichier.Length - 3) + "xml")))

			{
				try
				{
					FileInfo fileInf = new FileInfo(chem_fichier);
					string nom_fichier2 = fileInf.Name;
					nom_fichier2.Substring(0, nom_fichier2.Length - 4);

					Process process = new Process();
					// No folder is given, so the executable is located by the normal process
					// search. If it cannot be found, Start throws and the catch shows the message.
					process.StartInfo.FileName = "AgnDump.exe";
					// The path is wrapped in quotes so that a path containing spaces reaches the
					// tool as a single argument.
					process.StartInfo.Arguments = " \"" + chem_fichier + "\"";
					process.StartInfo.RedirectStandardOutput = false;
					// With UseShellExecute false and CreateNoWindow true, the tool runs without
					// showing a console window.
					process.StartInfo.UseShellExecute = false;
					process.StartInfo.CreateNoWindow = true;
					process.Start();
					// Blocks with no timeout until the tool ends. The exit code is not read, so a
					// tool that ends without writing the XML is not reported here, and the next
					// call simply runs it again.
					process.WaitForExit();
					process.Close();
					process.Dispose();
					// nom_fichier2 still holds the name with its extension, such as "x.agn".
					// Refresh repaints at once, so the message shows even while this thread stays
					// busy, as in a loop over many files.
					toolStripStatusLabel1.Text = String.Format("conversion fichier {0}", nom_fichier2);
					this.Refresh();
				}
				catch (Exception ex)
				{
					// Any failure to start the utility is shown in a box.
					MessageBox.Show(ex.ToString());
				}
			}
		}


		/// <summary>
		/// Full paths of all matching files at any depth under path_dir_principal, in
		/// Directory.GetFiles order.
		/// </summary>
		private List<string> GetListFileFromDir(string path_dir_principal, string _pattern)
		{// permet de lister tous les fichiers du sous dossier modifié sinon le FileSystemWatcher notifierit les créations de fichiers
			List<string> list = new List<string>();
			string[] entries = Directory.GetFiles(path_dir_principal, _pattern, SearchOption.AllDirectories);
			foreach (string item in entries)
			{
				list.Add(item);
			}
			return list;
		}

		// converti un rectangle 3dsmax en polygone 2d

		private PointF[] Building2Poly(AGN_zenreza_Tool.ligne_AGNGenericBuilding rect_en_cours, int echelle)
		{
			// echelle is the side, in pixels, of the square grid the points are clamped to; every
			// record value is scaled by it. diff_ofset shifts each point by half of it using
			// integer division, so 128 gives 64.
			int intensite_flux = echelle; //facteur de grandissement avant antialiasing.
			int diff_ofset = intensite_flux / 2;

			// float.Parse reads with the current culture's number format, so the strings must
			// match it. Any text it cannot read throws FormatException and stops the conversion.
			float coord_x = float.Parse(rect_en_cours.Coord.X);
			float coord_y = float.Parse(rect_en_cours.Coord.Y);
			float norm_x = float.Parse(rect_en_cours.Norm.X);
			float norm_y = float.Parse(rect_en_cours.Norm.Y);
			float width = float.Parse(rect_en_cours.Width);
			float depth = float.Parse(rect_en_cours.Depth);

			// calc des norme des cotés
			float hyp_a = width * norm_x;
			// hyp_a and hyp_b are the x and y offsets added to the corner. When norm_x is not
			// zero, they are width and depth scaled by norm_x. When norm_x is zero, the two tests
			// below give the same values for either sign of norm_y: hyp_a = -depth * norm_y and
			// hyp_b = width * norm_y. The line just below remains in effect only when norm_y is
			// also zero, and then both offsets are 0.
			float hyp_b = depth * norm_x;
			if (norm_x == 0) { hyp_a = width * norm_y; hyp_b = depth * norm_y; }
			if ((norm_x == 0) && (norm_y > 0)) { hyp_a = depth * -norm_y; hyp_b = width * norm_y; }
			if ((norm_x == 0) && (norm_y < 0)) { hyp_a = depth * -norm_y; hyp_b = width * norm_y; }

			// calc de la pente
			float slope = 0;
			// The slope is non-zero only when both components of Norm are non-zero. An
			// axis-aligned Norm keeps it at 0, and the divisions by slope below are guarded so
			// they never divide by 0.
			if (norm_x != 0 && norm_y != 0)
			{
				slope = norm_y / norm_x;
			}

			// détermination de b(origin) des 2droites
			float origin = coord_y - (slope * coord_x);
			// origin is the y-intercept of the line through Coord with this slope. origin2
			// defaults to coord_y and uses coord_x / slope only when both values are non-zero.
			float origin2 = coord_y;
			if (slope != 0 && coord_x != 0)
			{
				origin2 = coord_y + (coord_x / slope);
			}

			float ax2 = coord_x;
			float ay2 = coord_y;

			// intersections des deux cotés
			float ax3 = ax2 + hyp_a;
			float ay3 = ay2 + hyp_b;

			// calcul de l'équation à partir de l'intersection
			float origin3 = (slope * ax3) + origin;
			// origin3 is the y value on the first line at x = ax3, so with slope 0 it equals
			// coord_y. origin4 stays at coord_x unless slope and coord_x are both non-zero.
			float origin4 = ax2;
			if (slope != 0 && coord_x != 0)
			{
				origin4 = slope * (origin2 - ay3);
			}

			float point4_x = origin4 + hyp_a;
			float point4_y = origin3 + hyp_b;

			// Corners in order: Coord, (ax3, origin3), (origin4 + hyp_a, origin3 + hyp_b), then
			// (origin4, ay3), each scaled by echelle and shifted by half of it. Example with slope
			// 0: Coord (0.1, 0.2), Norm (1, 0), width 0.1, depth 0.05 and echelle 100 give offsets
			// 0.1 and 0.05, then the points (60,70), (70,70), (70,75), (60,75).
			PointF[] points = new PointF[4];
			points[0].X = (coord_x * intensite_flux) + diff_ofset;
			points[0].Y = (coord_y * intensite_flux) + diff_ofset;
			points[1].X = (ax3 * intensite_flux) + diff_ofset;
			points[1].Y = (origin3 * intensite_flux) + diff_ofset;
			points[2].X = (point4_x * intensite_flux) + diff_ofset;
			points[2].Y = (point4_y * intensite_flux) + diff_ofset;
			points[3].X = (origin4 * intensite_flux) + diff_ofset;
			points[3].Y = (ay3 * intensite_flux) + diff_ofset;

			// Each coordinate is clamped to 0..echelle-1, so points outside the grid are pulled to
			// its edge instead of being dropped. With echelle 100, a value of 0.6 scales to 110
			// and becomes 99.
			for (int i = 0; i < points.Length; i++)
			{
				if (points[i].X < 0) { points[i].X = 0; }
				if (points[i].Y < 0) { points[i].Y = 0; }
				if (points[i].X >= intensite_flux) { points[i].X = intensite_flux - 1f; }
				if (points[i].Y >= intensite_flux) { points[i].Y = intensite_flux - 1f; }
			}

			return points;
		}

		/// <summary>
		/// Same computation as Building2Poly, applied to a row-house record, with identical corner
		/// order, half-grid shift and clamping. A change to one formula must be made in all three
		/// *2Poly methods to keep their shapes matching.
		/// </summary>
		private PointF[] RowHouse2Poly(AGN_zenreza_Tool.ligne_AGNRowHouse rect_en_cours, int echelle)
		{
			int intensite_flux = echelle; //facteur de grandissement avant antialiasing.
			int diff_ofset = intensite_flux / 2;

			float coord_x = float.Parse(rect_en_cours.Coord.X);
			float coord_y = float.Parse(rect_en_cours.Coord.Y);
			float norm_x = float.Parse(rect_en_cours.Norm.X);
			float norm_y = float.Parse(rect_en_cours.Norm.Y);
			float width = float.Parse(rect_en_cours.Width);
			float depth = float.Parse(rect_en_cours.Depth);

			// calc des norme des cotés
			float hyp_a = width * norm_x;
			float hyp_b = depth * norm_x;
			if (norm_x == 0) { hyp_a = width * norm_y; hyp_b = depth * norm_y; }
			if ((norm_x == 0) && (norm_y > 0)) { hyp_a = depth * -norm_y; hyp_b = width * norm_y; }
			if ((norm_x == 0) && (norm_y < 0)) { hyp_a = depth * -norm_y; hyp_b = width * norm_y; }

			// calc de la pente
			float slope = 0;
			if (norm_x != 0 && norm_y != 0)
			{
				slope = norm_y / norm_x;
			}

			// détermination de b(origin) des 2droites
			float origin = coord_y - (slope * coord_x);
			float origin2 = coord_y;
			if (slope != 0 && coord_x != 0)
			{
				origin2 = coord_y + (coord_x / slope);
			}

			float ax2 = coord_x;
			float ay2 = coord_y;

			// intersections des deux cotés
			float ax3 = ax2 + hyp_a;
			float ay3 = ay2 + hyp_b;

			// calcul de l'équation à partir de l'intersection
			float origin3 = (slope * ax3) + origin;
			float origin4 = ax2;
			if (slope != 0 && coord_x != 0)
			{
				origin4 = slope * (origin2 - ay3);
			}

			float point4_x = origin4 + hyp_a;
			float point4_y = origin3 + hyp_b;

			PointF[] points = new PointF[4];
			points[0].X = (coord_x * intensite_flux) + diff_ofset;
			points[0].Y = (coord_y * intensite_flux) + diff_ofset;
			points[1].X = (ax3 * intensite_flux) + diff_ofset;
			points[1].Y = (origin3 * intensite_flux) + diff_ofset;
			points[2].X = (point4_x * intensite_flux) + diff_ofset;
			points[2].Y = (point4_y * intensite_flux) + diff_ofset;
			points[3].X = (origin4 * intensite_flux) + diff_ofset;
			points[3].Y = (ay3 * intensite_flux) + diff_ofset;

			for (int i = 0; i < points.Length; i++)
			{
				if (points[i].X < 0) { points[i].X = 0; }
				if (points[i].Y < 0) { points[i].Y = 0; }
				if (points[i].X >= intensite_flux) { points[i].X = intensite_flux - 1f; }
				if (points[i].Y >= intensite_flux) { points[i].Y = intensite_flux - 1f; }
			}

			return points;
		}

		/// <summary>
		/// Same computation again for a library-object record, reading the same fields and
		/// returning the same clamped four-point result.
		/// </summary>
		private PointF[] LibraryObject2Poly(AGN_zenreza_Tool.ligne_AGNLibraryObject rect_en_cours, int echelle)
		{
			int intensite_flux = echelle; //facteur de grandissement avant antialiasing.
			int diff_ofset = intensite_flux / 2;

			float coord_x = float.Parse(rect_en_cours.Coord.X);
			float coord_y = float.Parse(rect_en_cours.Coord.Y);
			float norm_x = float.Parse(rect_en_cours.Norm.X);
			float norm_y = float.Parse(rect_en_cours.Norm.Y);
			float width = float.Parse(rect_en_cours.Width);
			float depth = float.Parse(rect_en_cours.Depth);

			// calc des norme des cotés
			float hyp_a = width * norm_x;
			float hyp_b = depth * norm_x;
			if (norm_x == 0) { hyp_a = width * norm_y; hyp_b = depth * norm_y; }
			if ((norm_x == 0) && (norm_y > 0)) { hyp_a = depth * -norm_y; hyp_b = width * norm_y; }
			if ((norm_x == 0) && (norm_y < 0)) { hyp_a = depth * -norm_y; hyp_b = width * norm_y; }

			// calc de la pente
			float slope = 0;
			if (norm_x != 0 && norm_y != 0)
			{
				slope = norm_y / norm_x;
			}

			// détermination de b(origin) des 2droites
			float origin = coord_y - (slope * coord_x);
			float origin2 = coord_y;
			if (slope != 0 && coord_x != 0)
			{
				origin2 = coord_y + (coord_x / slope);
			}

			float ax2 = coord_x;
			float ay2 = coord_y;

			// intersections des deux cotés
			float ax3 = ax2 + hyp_a;
			float ay3 = ay2 + hyp_b;

			// calcul de l'équation à partir de l'intersection
			float origin3 = (slope * ax3) + origin;
			float origin4 = ax2;
			if (slope != 0 && coord_x != 0)
			{
				origin4 = slope * (origin2 - ay3);
			}

			float point4_x = origin4 + hyp_a;
			float point4_y = origin3 + hyp_b;

			PointF[] points = new PointF[4];
			points[0].X = (coord_x * intensite_flux) + diff_ofset;
			points[0].Y = (coord_y * intensite_flux) + diff_ofset;
			points[1].X = (ax3 * intensite_flux) + diff_ofset;
			points[1].Y = (origin3 * intensite_flux) + diff_ofset;
			points[2].X = (point4_x * intensite_flux) + diff_ofset;
			points[2].Y = (point4_y * intensite_flux) + diff_ofset;
			points[3].X = (origin4 * intensite_flux) + diff_ofset;
			points[3].Y = (ay3 * intensite_flux) + diff_ofset;

			for (int i = 0; i < points.Length; i++)
			{
				if (points[i].X < 0) { points[i].X = 0; }
				if (points[i].Y < 0) { points[i].Y = 0; }
				if (points[i].X >= intensite_flux) { points[i].X = intensite_flux - 1f; }
				if (points[i].Y >= intensite_flux) { points[i].Y = intensite_flux - 1f; }
			}

			return points;
		}

		/// <summary>
		/// Draws each rectangular vegetation record as an axis-aligned rectangle: a fill at alpha
		/// 80 of 255 plus a 1-pixel outline, both in the record's colour. Norm is not read here, so
		/// a turned record is still drawn unturned.
		/// </summary>
		private void Dessine2graph_Rect_veget(AGN_zenreza_Tool.AGN_objet AGN_en_cours, System.Drawing.Graphics obj_graph, int pictb_resolution)
		{
			int intensite_flux = pictb_resolution;
			foreach (AGN_zenreza_Tool.ligne_AGNRectangularVegetation rect in AGN_en_cours.list_RectangularVegetation)
			{
				// The colour is green unless file_list_colorGUID lists the record's GUID. The scan
				// does not stop on a match, so when a GUID appears in several entries, the last
				// one wins.
				Color pen_color = System.Drawing.Color.Green;
				if (file_list_colorGUID.list_GUID_AGNRectangularVegetation.Count > 0)
				{
					foreach (Ligne_GUID_color item in file_list_colorGUID.list_GUID_AGNRectangularVegetation)
					{
						foreach (string guide in item.list_GUID)
						{
							if (rect.GUID == guide)
							{
								pen_color = item.Color;
							}
						}
					}
				}

				Pen mypen = new Pen(pen_color, 1);
				Pen mypen2 = new Pen(Color.Gray, 1);
				Pen penred = new Pen(System.Drawing.Color.Red, 3);
				Color pen_color_alpha = Color.FromArgb(80, pen_color);
				Brush mybrush = new System.Drawing.SolidBrush(pen_color_alpha);
				// Position and size are multiplied by the grid side given in pictb_resolution. The
				// half-cell shift that follows uses integer division, matching the shift applied
				// to the *2Poly points.
				float coord_x = float.Parse(rect.Coord.X) * (intensite_flux);
				float coord_y = float.Parse(rect.Coord.Y) * (intensite_flux);
				float width = float.Parse(rect.Width) * (intensite_flux);
				float depth = float.Parse(rect.Depth) * (intensite_flux);
				// decalage de "une demie maille" pour compenser la plus petit subdivision (128*128) / polygone. 
				RectangleF rect2 = new RectangleF(coord_x + (intensite_flux / 2), coord_y + (intensite_flux / 2), width, depth);
				obj_graph.FillRectangle(mybrush, rect2);
				obj_graph.DrawRectangle(mypen, rect2.X, rect2.Y, rect2.Width, rect2.Height);
			}
		}


		/// <summary>
		/// Draws each polygon building as an outline only, with a 3-pixel pen in its colour. The
		/// colour is DarkCyan unless a GUID entry matches, with the last match winning as for
		/// vegetation. Points are scaled by picb_resolution but, unlike the vegetation rectangles
		/// and the *2Poly points, are neither shifted by half a cell nor clamped.
		/// </summary>
		private void Dessine2graph_Poly_Build(AGN_zenreza_Tool.AGN_objet AGN_en_cours, System.Drawing.Graphics obj_graph, int picb_resolution)
		{
			foreach (AGN_zenreza_Tool.ligne_AGNPolyBuilding Poly_bat in AGN_en_cours.list_PolyBuilding)
			{
				Color pen_color = System.Drawing.Color.DarkCyan;
				if (file_list_colorGUID.list_GUID_AGNPolyBuilding.Count > 0)
				{
					foreach (Ligne_GUID_color item in file_list_colorGUID.list_GUID_AGNPolyBuilding)
					{
						foreach (string guide in item.list_GUID)
						{
							if (Poly_bat.GUID == guide)
							{
								pen_color = item.Color;
							}
						}
					}
				}

				int intensite_flux = picb_resolution;
				Pen mypen = new Pen(pen_color, 3);
				Pen penred = new Pen(System.Drawing.Color.Gray, 1);
				Color pen_color_alpha = Color.FromArgb(90, pen_color);
				Brush mybrush = new System.Drawing.SolidBrush(pen_color_alpha);
				// The array has one point per coordinate in List_Coord, filled in list order.
				// DrawPolygon closes the shape from the last point back to the first.
				PointF[] polygon = new PointF[Poly_bat.List_Coord.Count];
				int j = 0;
				float pp1 = 0f;
				float pp2 = 0f;
				foreach (AGN_zenreza_Tool.point_coord item in Poly_bat.List_Coord)
				{
					pp1 = float.Parse(item.X) * (intensite_flux);
					pp2 = float.Parse(item.Y) * (intensite_flux);
					polygon[j].X = pp1;
					polygon[j].Y = pp2;
					j++;
				}
				obj_graph.DrawPolygon(mypen, polygon);

			}
		}
	}
}
