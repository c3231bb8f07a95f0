using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace IxvaRex
{
	partial class Form_principale
	{
		/// <summary>
		/// Rewrites GUIDs of generic buildings, rectangular vegetation, poly vegetation and poly
		/// buildings. Library objects and row houses are left unchanged.
		/// </summary>
		private void ReplaceGUID(AGN_zenreza_Tool.AGN_objet AGNobj)
		{
			if (frm_pref.chkB_GUID_Rempl.Checked)
			{
				this.toolStripStatusLabel1.Text = "Filtre: Remplacement des GUID...";
				this.Refresh();
				Form_principale.GUID_rempl guid_rempl = new Form_principale.GUID_rempl();
				// The config file is loaded whenever replacement is enabled, even when the manual
				// slots are the ones used.
				guid_rempl.FromFile(this.appPath + "\\work\\Guid_rempl.cfg");
				if (this.chkB_Fichier_Rempl.Checked)
				{
					this.frm_status.textBox_status.Text += "Utilisation du fichier de configuration des GUID\r\n";
				}
				else
				{
					this.frm_status.textBox_status.Text += "Utilisation des données saisies pour les remplacements de GUID\r\n";
				}
				foreach (AGN_zenreza_Tool.ligne_AGNGenericBuilding aLigne_AGNGenericBuilding in AGNobj.list_GenericBuilding)
				{
					if (this.chkB_Fichier_Rempl.Checked)
					{
						foreach (Form_principale.Ligne_GUID_rempl ligne_rempl in guid_rempl.list_Ligne_AGNGenericBuilding)
						{
							// File rules are tried in file order and the first match wins. The
							// continue skips the manual slots, so file mode and manual mode never
							// combine on one line.
							if (aLigne_AGNGenericBuilding.GUID.IndexOf(ligne_rempl.GUID_source, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
							{
								aLigne_AGNGenericBuilding.GUID = ligne_rempl.GUID_rempl;
								break;
							}
						}
						continue;
					}
					// The first checked slot whose source GUID occurs in the line's GUID
					// (substring match, case-insensitive) wins, and later slots are not tested.
					// The same rule holds for the other three lists below.
					if (this.chkB_building_rempl_01.Checked && aLigne_AGNGenericBuilding.GUID.IndexOf(this.GetGuid(this.txtB_Guid_GenericBuilding_Guid_source_01.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNGenericBuilding.GUID = this.GetGuid(this.txtB_Guid_GenericBuilding_Guid_dest_01.Text);
					}
					else if (this.chkB_building_rempl_02.Checked && aLigne_AGNGenericBuilding.GUID.IndexOf(this.GetGuid(this.txtB_Guid_GenericBuilding_Guid_source_02.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNGenericBuilding.GUID = this.GetGuid(this.txtB_Guid_GenericBuilding_Guid_dest_02.Text);
					}
					else if (this.chkB_building_rempl_03.Checked && aLigne_AGNGenericBuilding.GUID.IndexOf(this.GetGuid(this.txtB_Guid_GenericBuilding_Guid_source_03.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNGenericBuilding.GUID = this.GetGuid(this.txtB_Guid_GenericBuilding_Guid_dest_03.Text);
					}
					else if (this.chkB_building_rempl_04.Checked && aLigne_AGNGenericBuilding.GUID.IndexOf(this.GetGuid(this.txtB_Guid_GenericBuilding_Guid_source_04.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNGenericBuilding.GUID = this.GetGuid(this.txtB_Guid_GenericBuilding_Guid_dest_04.Text);
					}
					else if (this.chkB_building_rempl_Defaut.Checked && !this.chkB_building_rempl_01.Checked && !this.chkB_building_rempl_02.Checked && !this.chkB_building_rempl_03.Checked && !this.chkB_building_rempl_04.Checked)
					{
						aLigne_AGNGenericBuilding.GUID = this.GetGuid(this.txtB_Guid_GenericBuilding_guid_Defaut.Text);
					}
				}
				foreach (AGN_zenreza_Tool.ligne_AGNRectangularVegetation aLigne_AGNRectangularVegetation in AGNobj.list_RectangularVegetation)
				{
					if (this.chkB_Fichier_Rempl.Checked)
					{
						foreach (Form_principale.Ligne_GUID_rempl ligne_rempl in guid_rempl.list_Ligne_AGNRectangularVegetation)
						{
							if (aLigne_AGNRectangularVegetation.GUID.IndexOf(ligne_rempl.GUID_source, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
							{
								aLigne_AGNRectangularVegetation.GUID = ligne_rempl.GUID_rempl;
								break;
							}
						}
						continue;
					}
					if (this.chkB_RectVeget_rempl_01.Checked && aLigne_AGNRectangularVegetation.GUID.IndexOf(this.GetGuid(this.txtB_Guid_RectVeget_Guid_source_01.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNRectangularVegetation.GUID = this.GetGuid(this.txtB_Guid_RectVeget_Guid_dest_01.Text);
					}
					else if (this.chkB_RectVeget_rempl_02.Checked && aLigne_AGNRectangularVegetation.GUID.IndexOf(this.GetGuid(this.txtB_Guid_RectVeget_Guid_source_02.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNRectangularVegetation.GUID = this.GetGuid(this.txtB_Guid_RectVeget_Guid_dest_02.Text);
					}
					else if (this.chkB_RectVeget_rempl_03.Checked && aLigne_AGNRectangularVegetation.GUID.IndexOf(this.GetGuid(this.txtB_Guid_RectVeget_Guid_source_03.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNRectangularVegetation.GUID = this.GetGuid(this.txtB_Guid_RectVeget_Guid_dest_03.Text);
					}
					else if (this.chkB_RectVeget_rempl_04.Checked && aLigne_AGNRectangularVegetation.GUID.IndexOf(this.GetGuid(this.txtB_Guid_RectVeget_Guid_source_04.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNRectangularVegetation.GUID = this.GetGuid(this.txtB_Guid_RectVeget_Guid_dest_04.Text);
					}
					else if (this.chkB_RectVeget_rempl_Defaut.Checked && !this.chkB_RectVeget_rempl_01.Checked && !this.chkB_RectVeget_rempl_02.Checked && !this.chkB_RectVeget_rempl_03.Checked && !this.chkB_RectVeget_rempl_04.Checked)
					{
						aLigne_AGNRectangularVegetation.GUID = this.GetGuid(this.txtB_Guid_RectVeget_guid_Defaut.Text);
					}
				}
				foreach (AGN_zenreza_Tool.ligne_AGNPolyVegetation aLigne_AGNPolyVegetation in AGNobj.list_PolyVegetation)
				{
					if (this.chkB_Fichier_Rempl.Checked)
					{
						foreach (Form_principale.Ligne_GUID_rempl ligne_rempl in guid_rempl.list_Ligne_AGNPolyVegetation)
						{
							if (aLigne_AGNPolyVegetation.GUID.IndexOf(ligne_rempl.GUID_source, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
							{
								aLigne_AGNPolyVegetation.GUID = ligne_rempl.GUID_rempl;
								break;
							}
						}
						continue;
					}
					if (this.chkB_PolyVeget_rempl_01.Checked && aLigne_AGNPolyVegetation.GUID.IndexOf(this.GetGuid(this.txtB_Guid_PolyVeget_Guid_source_01.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNPolyVegetation.GUID = this.GetGuid(this.txtB_Guid_PolyVeget_Guid_dest_01.Text);
					}
					else if (this.chkB_PolyVeget_rempl_02.Checked && aLigne_AGNPolyVegetation.GUID.IndexOf(this.GetGuid(this.txtB_Guid_PolyVeget_Guid_source_02.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNPolyVegetation.GUID = this.GetGuid(this.txtB_Guid_PolyVeget_Guid_dest_02.Text);
					}
					else if (this.chkB_PolyVeget_rempl_03.Checked && aLigne_AGNPolyVegetation.GUID.IndexOf(this.GetGuid(this.txtB_Guid_PolyVeget_Guid_source_03.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNPolyVegetation.GUID = this.GetGuid(this.txtB_Guid_PolyVeget_Guid_dest_03.Text);
					}
					else if (this.chkB_PolyVeget_rempl_04.Checked && aLigne_AGNPolyVegetation.GUID.IndexOf(this.GetGuid(this.txtB_Guid_PolyVeget_Guid_source_04.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNPolyVegetation.GUID = this.GetGuid(this.txtB_Guid_PolyVeget_Guid_dest_04.Text);
					}
					else if (this.chkB_PolyVeget_rempl_Defaut.Checked && !this.chkB_PolyVeget_rempl_01.Checked && !this.chkB_PolyVeget_rempl_02.Checked && !this.chkB_PolyVeget_rempl_03.Checked && !this.chkB_PolyVeget_rempl_04.Checked)
					{
						aLigne_AGNPolyVegetation.GUID = this.GetGuid(this.txtB_Guid_PolyVeget_guid_Defaut.Text);
					}
				}
				foreach (AGN_zenreza_Tool.ligne_AGNPolyBuilding aLigne_AGNPolyBuilding in AGNobj.list_PolyBuilding)
				{
					if (this.chkB_Fichier_Rempl.Checked)
					{
						foreach (Form_principale.Ligne_GUID_rempl ligne_rempl in guid_rempl.list_Ligne_AGNPolyBuilding)
						{
							if (aLigne_AGNPolyBuilding.GUID.IndexOf(ligne_rempl.GUID_source, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
							{
								aLigne_AGNPolyBuilding.GUID = ligne_rempl.GUID_rempl;
								break;
							}
						}
						continue;
					}
					if (this.chkB_PolyBuilding_rempl_01.Checked && aLigne_AGNPolyBuilding.GUID.IndexOf(this.GetGuid(this.txtB_Guid_PolyBuilding_Guid_source_01.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNPolyBuilding.GUID = this.GetGuid(this.txtB_Guid_PolyBuilding_Guid_dest_01.Text);
					}
					else if (this.chkB_PolyBuilding_rempl_02.Checked && aLigne_AGNPolyBuilding.GUID.IndexOf(this.GetGuid(this.txtB_Guid_PolyBuilding_Guid_source_02.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNPolyBuilding.GUID = this.GetGuid(this.txtB_Guid_PolyBuilding_Guid_dest_02.Text);
					}
					else if (this.chkB_PolyBuilding_rempl_03.Checked && aLigne_AGNPolyBuilding.GUID.IndexOf(this.GetGuid(this.txtB_Guid_PolyBuilding_Guid_source_03.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNPolyBuilding.GUID = this.GetGuid(this.txtB_Guid_PolyBuilding_Guid_dest_03.Text);
					}
					else if (this.chkB_PolyBuilding_rempl_04.Checked && aLigne_AGNPolyBuilding.GUID.IndexOf(this.GetGuid(this.txtB_Guid_PolyBuilding_Guid_source_04.Text), 0, System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						aLigne_AGNPolyBuilding.GUID = this.GetGuid(this.txtB_Guid_PolyBuilding_Guid_dest_04.Text);
					}
					else if (this.chkB_PolyBuilding_rempl_Defaut.Checked && !this.chkB_PolyBuilding_rempl_01.Checked && !this.chkB_PolyBuilding_rempl_02.Checked && !this.chkB_PolyBuilding_rempl_03.Checked && !this.chkB_PolyBuilding_rempl_04.Checked)
					{
						aLigne_AGNPolyBuilding.GUID = this.GetGuid(this.txtB_Guid_PolyBuilding_guid_Defaut.Text);
					}
				}
			}
			// Cleared on every path, including when replacement is disabled.
			this.toolStripStatusLabel1.Text = "";
		}

		private void Replace_FS9_Data(AGN_zenreza_Tool.AGN_objet AGNobj)
		{
			// Values are copied exactly as typed, without validation.
			AGNobj.VegetationClasses.A = this.frm_prefFS9.txtB_VegetationClasses_1.Text;
			AGNobj.VegetationClasses.B = this.frm_prefFS9.txtB_VegetationClasses_2.Text;
			AGNobj.VegetationDensity.A = this.frm_prefFS9.txtB_VegetationDensity_1.Text;
			AGNobj.VegetationDensity.B = this.frm_prefFS9.txtB_VegetationDensity_2.Text;
			AGNobj.VegetationHeights.A = this.frm_prefFS9.txtB_VegetationHeights_1.Text;
			AGNobj.VegetationHeights.B = this.frm_prefFS9.txtB_VegetationHeights_2.Text;
			AGNobj.VegetationHeights.C = this.frm_prefFS9.txtB_VegetationHeights_3.Text;
			AGNobj.VegetationHeights.D = this.frm_prefFS9.txtB_VegetationHeights_4.Text;
		}

		private void ReplaceAGNGenericBuildingTexture_Manuel(AGN_zenreza_Tool.AGN_objet AGNobj)
		{
			// A texture name shorter than five characters, including an empty box, leaves the
			// texture read from the file unchanged.
			if (this.frm_pref.txtB_GenericBuildTexture.Text.Length >= 5)
			{
				AGNobj.AGNGenericBuildingTexture = this.frm_pref.txtB_GenericBuildTexture.Text;
			}
		}

		private void ReplaceAGNRowHouseTexture_Manuel(AGN_zenreza_Tool.AGN_objet AGNobj)
		{
			if (this.frm_pref.txtB_RowHouseTexture.Text.Length >= 5)
			{
				AGNobj.AGNRowHouseTexture = this.frm_pref.txtB_RowHouseTexture.Text;
			}
		}

		private void ReplaceBuildingHeight_Manuel(AGN_zenreza_Tool.AGN_objet AGNobj)
		{
			// Heights are copied unconditionally, so an empty box overwrites the value with an
			// empty string.
			AGNobj.BuildingHeight.A = this.frm_pref.txtB_buildH_1.Text;
			AGNobj.BuildingHeight.B = this.frm_pref.txtB_buildH_2.Text;
			AGNobj.BuildingHeight.C = this.frm_pref.txtB_buildH_3.Text;
			AGNobj.BuildingHeight.D = this.frm_pref.txtB_buildH_4.Text;
		}

		private void Filtrage_Veget(AGN_zenreza_Tool.AGN_objet poly_en_cours)
		{
			if (this.frm_pref.chkB_optimise_Veget.Checked)
			{
				this.toolStripStatusLabel1.Text = "Filtre: Optimisation de la Vegetation...";
				this.Refresh();
				// Starts again from a copy of the initial vegetation list, so rerunning the filter
				// sorts the original lines rather than an already filtered list. The new list
				// holds the same line objects as the initial one.
				poly_en_cours.list_RectangularVegetation = new List<AGN_zenreza_Tool.ligne_AGNRectangularVegetation>(this.AGN_Poly_initial1.list_RectangularVegetation);
				// int.Parse throws FormatException when the resolution box does not hold an
				// integer. The same applies to the other filters that read txtB_resolution.
				poly_en_cours.Trie_Vegetation(int.Parse(this.frm_pref.txtB_resolution.Text), this.frm_pref.trkB_vegetation.Value);
				this.frm_status.textBox_status.Text += " - Filtre: Optimisation de la Vegetation effectué\r\n";
			}
		}

		private void Filtrage_BuildingOnVeget(AGN_zenreza_Tool.AGN_objet poly_en_cours)
		{
			if (this.frm_pref.chkB_superpos_VegetOnBuilding.Checked)
			{
				this.toolStripStatusLabel1.Text = "Filtre: Supression des Superpositions en cours...";
				this.Refresh();
				// Vegetation lying on buildings is removed before overlaps between buildings are
				// handled.
				poly_en_cours.Trie_VegetOnBuilding(int.Parse(this.frm_pref.txtB_resolution.Text));
				poly_en_cours.Trie_BuildingOnOther(int.Parse(this.frm_pref.txtB_resolution.Text));
				this.frm_status.textBox_status.Text += " - Filtre: Supression des Superpositions effectué\r\n";
			}
		}

		private void Filtrage_Building(AGN_zenreza_Tool.AGN_objet poly_en_cours)
		{
			if (this.frm_pref.chkB_optimise_Building.Checked)
			{
				this.toolStripStatusLabel1.Text = "Filtre: Optimisation des Buildings en cours...";
				this.Refresh();
				poly_en_cours.Triage_Superpositions_building(this.frm_pref.trkB_Building.Value);
				// Records that the building pass ran and with which slider value.
				this.slide_build_value = this.frm_pref.trkB_Building.Value;
				this._filtre_building_OK = true;
				this.frm_status.textBox_status.Text += " - Filtre: Optimisation des Buildings effectué\r\n";
			}
		}

		private void Filtrage_Doublons(AGN_zenreza_Tool.AGN_objet poly_en_cours)
		{
			if (this.frm_pref.chkB_optimise_doublons.Checked)
			{
				this.toolStripStatusLabel1.Text = "Filtre: Suppression des doublons en cours...";
				this.Refresh();
				// Each duplicate pass runs only on a non-empty list.
				if (poly_en_cours.list_GenericBuilding.Count > 0)
				{
					poly_en_cours.SuprDoublons_GenericBuilding();
				}
				if (poly_en_cours.list_LibraryObject.Count > 0)
				{
					poly_en_cours.SuprDoublons_LibraryObject();
				}
				if (poly_en_cours.list_PolyBuilding.Count > 0)
				{
					poly_en_cours.SuprDoublons_PolyBuilding();
				}
				if (poly_en_cours.list_PolyVegetation.Count > 0)
				{
					poly_en_cours.SuprDoublons_PolyVegetation();
				}
				if (poly_en_cours.list_RectangularVegetation.Count > 0)
				{
					poly_en_cours.SuprDoublons_RectVegetation();
				}
				if (poly_en_cours.list_RowHouse.Count > 0)
				{
					poly_en_cours.SuprDoublons_RowHouse();
				}
				this._filtre_doublons_OK = true;
				this.frm_status.textBox_status.Text += " - Filtre: Suppression des doublons effectué\r\n";
			}
		}

		private void Filtrage_Masque(AGN_zenreza_Tool.AGN_objet poly_en_cours)
		{
			// The mask is applied only when <Location>an.agn exists in the Masque folder.
			if (this.frm_pref.chkB_optimise_Masque.Checked && File.Exists(this.appPath + "\\Masque\\" + poly_en_cours.Location + "an.agn"))
			{
				this.toolStripStatusLabel1.Text = "Filtre: Application du Masque en cours...";
				this.Refresh();
				string repertoire_source_masque = this.appPath + "\\work\\Masque\\txt";
				// The txt form of the mask is cached and regenerated only when work\Masque\txt
				// does not already hold it.
				if (!File.Exists(repertoire_source_masque + "\\" + poly_en_cours.Location + "an.txt"))
				{
					this.Agn2txt_mono(poly_en_cours.Location + "an.agn", "Masque");
				}
				AGN_zenreza_Tool.AGN_objet objet_masque = new AGN_zenreza_Tool.AGN_objet(poly_en_cours.Location + "an.txt", repertoire_source_masque, "Masque", this.GetGuid(this.txtB_Guid_GenericBuilding_guid_Defaut.Text), this.GetGuid(this.txtB_Guid_RectVeget_guid_Defaut.Text));
				// The mask bitmap is drawn at the same resolution that the other filters use.
				Bitmap bitmap = this.AGN2bitmap(objet_masque, int.Parse(this.frm_pref.txtB_resolution.Text));
				poly_en_cours.Triage_Superpositions_masque(bitmap);
				this.frm_status.textBox_status.Text += " - Filtre: Application du Masque effectué\r\n";
			}
		}

		private void txt2AGN_convert_FSX(string nom_fichier_txt, string nom_repertoire_source)
		{
			string rep_source = this.appPath + "\\work\\" + this.rep_convert + "\\" + nom_repertoire_source;
			string rep_dest = this.appPath + "\\" + this.rep_convert + "\\" + nom_repertoire_source;
			if (!Directory.Exists(rep_dest))
			{
				Directory.CreateDirectory(rep_dest);
			}
			this.listfichiers(rep_source, "*.txt");
			string path = rep_source + "\\txt\\" + nom_fichier_txt;
			// A missing txt is logged and skipped, not thrown.
			if (!File.Exists(path))
			{
				this.frm_status.textBox_status.Text += string.Format("le fichier {0} est absent! fichier non traité\r\n", nom_fichier_txt);
				this.Refresh();
			}
			else
			{
				System.Diagnostics.Process process = new System.Diagnostics.Process();
				process.StartInfo.FileName = "txt2agnx.exe";
				// Both paths are quoted so that spaces in folder names stay inside one argument.
				process.StartInfo.Arguments = "\"" + rep_source + "\\txt\\" + nom_fichier_txt + "\" \"" + rep_dest + "\"";
				process.StartInfo.RedirectStandardOutput = false;
				// With UseShellExecute true, output redirection has to stay false. FileName
				// carries no folder, so the executable is located when the process starts.
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.CreateNoWindow = true;
				process.Start();
				// Blocks the UI thread until the converter exits, so files are converted one at a
				// time.
				process.WaitForExit();
				process.Close();
				this.Refresh();
			}
		}

		private void txt2AGN_convert_FS9(string nom_fichier_txt, string nom_repertoire_source)
		{
			string rep_source = this.appPath + "\\work\\" + this.rep_convert + "\\" + nom_repertoire_source;
			string rep_dest = this.appPath + "\\" + this.rep_convert + "\\" + nom_repertoire_source;
			if (!Directory.Exists(rep_dest))
			{
				Directory.CreateDirectory(rep_dest);
			}
			this.listfichiers(rep_source, "*.txt");
			string path = rep_source + "\\txt\\" + nom_fichier_txt;
			if (!File.Exists(path))
			{
				this.frm_status.textBox_status.Text += string.Format("le fichier {0} est absent! fichier non traité\r\n", nom_fichier_txt);
				this.Refresh();
			}
			else
			{
				System.Diagnostics.Process process = new System.Diagnostics.Process();
				process.StartInfo.FileName = "txt2agn9.exe";
				process.StartInfo.Arguments = "\"" + rep_source + "\\txt\\" + nom_fichier_txt + "\" \"" + rep_dest + "\"";
				process.StartInfo.RedirectStandardOutput = false;
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.CreateNoWindow = true;
				process.Start();
				process.WaitForExit();
				process.Close();
				this.Refresh();
			}
		}

		private void txt2AGN_convert_chem_FSX(string nom_fichier_txt, string chem_repertoire_source, string chem_repertoire_dest)
		{
			string rep_source = chem_repertoire_source;
			string rep_dest = chem_repertoire_dest;
			if (!Directory.Exists(rep_dest))
			{
				Directory.CreateDirectory(rep_dest);
			}
			this.listfichiers(rep_source, "*.txt");
			string path = rep_source + "\\" + nom_fichier_txt;
			// Unlike the variants above, a missing txt is skipped without any log entry.
			if (File.Exists(path))
			{
				System.Diagnostics.Process process = new System.Diagnostics.Process();
				process.StartInfo.FileName = "txt2agnx.exe";
				process.StartInfo.Arguments = "\"" + rep_source + "\\" + nom_fichier_txt + "\" \"" + rep_dest + "\"";
				process.StartInfo.RedirectStandardOutput = false;
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.CreateNoWindow = true;
				process.Start();
				process.WaitForExit();
				process.Close();
				this.Refresh();
			}
		}

		private void txt2AGN_convert_chem_FS9(string nom_fichier_txt, string chem_repertoire_source, string chem_repertoire_dest)
		{
			string rep_source = chem_repertoire_source;
			string rep_dest = chem_repertoire_dest;
			if (!Directory.Exists(rep_dest))
			{
				Directory.CreateDirectory(rep_dest);
			}
			this.listfichiers(rep_source, "*.txt");
			this.Refresh();
			string path = rep_source + "\\" + nom_fichier_txt;
			if (File.Exists(path))
			{
				System.Diagnostics.Process process = new System.Diagnostics.Process();
				process.StartInfo.FileName = "txt2agn9.exe";
				process.StartInfo.Arguments = "\"" + rep_source + "\\" + nom_fichier_txt + "\" \"" + rep_dest + "\"";
				process.StartInfo.RedirectStandardOutput = false;
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.CreateNoWindow = true;
				process.Start();
				process.WaitForExit();
				process.Close();
				this.Refresh();
			}
		}

		private void txt2AGN_convert_chem(string nom_fichier_txt, string chem_repertoire_source, string chem_repertoire_dest)
		{
			string rep_source = chem_repertoire_source;
			string rep_dest = chem_repertoire_dest;
			if (!Directory.Exists(rep_dest))
			{
				Directory.CreateDirectory(rep_dest);
			}
			this.listfichiers(rep_source, "*.txt");
			this.Refresh();
			// This is the only variant that catches failures, and it shows them in a message box
			// instead of propagating them.
			try
			{
				string path = rep_source + "\\" + nom_fichier_txt;
				if (File.Exists(path))
				{
					System.Diagnostics.Process process = new System.Diagnostics.Process();
					process.StartInfo.FileName = "txt2AGN.exe";
					process.StartInfo.Arguments = "\"" + rep_source + "\\" + nom_fichier_txt + "\" \"" + rep_dest + "\"";
					process.StartInfo.RedirectStandardOutput = false;
					process.StartInfo.UseShellExecute = true;
					process.StartInfo.CreateNoWindow = true;
					process.Start();
					process.WaitForExit();
					process.Close();
					this.Refresh();
				}
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.ToString());
			}
		}

		private void CreateAGNTxtfromAGN_par_dossier(AGN_zenreza_Tool.AGN_par_dossier Agn_par_dossier_en_cours)
		{
			for (int i = 0; i < Agn_par_dossier_en_cours.List_Dossiers.Count; i++)
			{
				string path = this.appPath + "\\work\\" + Agn_par_dossier_en_cours.Dossier_pal + "\\" + Agn_par_dossier_en_cours.List_Dossiers[i] + "\\txt";
				// A subfolder's txt is generated only when absent, so existing work files are
				// reused.
				if (!File.Exists(path + "\\" + Agn_par_dossier_en_cours.Nom_Court + "an.txt"))
				{
					string nomCour = Agn_par_dossier_en_cours.Nom_Court;
					string dossier_pal = Agn_par_dossier_en_cours.Dossier_pal;
					string sous_dossier = Agn_par_dossier_en_cours.List_Dossiers[i];
					this.AGN2AGNObject2TXT_auto_mono(nomCour, sous_dossier, dossier_pal);
				}
			}
		}

		/// <summary>
		/// For each checked tile, this reads up to four layers, mixes them and runs the full filter
		/// chain. It then writes the FS9 and/or FSX AGN and copies the result according to the
		/// jointure or rassembler choice.
		/// </summary>
		private void MixageAGNChecked_and_write2AGN()
		{
			List<AGN_zenreza_Tool.AGN_par_dossier> aGNChecked = this.GetAGNChecked();
			this.toolStripProgressBar1.Maximum = aGNChecked.Count;
			this.toolStripProgressBar1.Value = 0;
			int nb_FS9 = 0;
			int nb_FSX = 0;
			int nb_erreurs = 0;
			foreach (AGN_zenreza_Tool.AGN_par_dossier dossier_en_cours in aGNChecked)
			{
				// Lets pending UI events run so a cancel click can set _annuller. Returning here
				// skips the work-folder cleanup, the summary and the progress reset at the end.
				System.Windows.Forms.Application.DoEvents();
				if (this._annuller)
				{
					return;
				}
				this.toolStripProgressBar1.Maximum = aGNChecked.Count;
				this.toolStripProgressBar1.Value++;
				this.Refresh();
				// Every per-tile object is reset from a clone of an empty object, so data from the
				// previous tile does not carry into this one or into its previews.
				AGN_zenreza_Tool.AGN_objet objet_vide = new AGN_zenreza_Tool.AGN_objet();
				this.AGN_Poly_en_cours1 = (AGN_zenreza_Tool.AGN_objet)objet_vide.Clone();
				this.AGN_Poly_intermed1 = (AGN_zenreza_Tool.AGN_objet)objet_vide.Clone();
				this.AGN_Poly_en_cours1 = (AGN_zenreza_Tool.AGN_objet)objet_vide.Clone();
				this.CreateAGNTxtfromAGN_par_dossier(dossier_en_cours);
				this.AGNobj01 = (AGN_zenreza_Tool.AGN_objet)objet_vide.Clone();
				this.AGNobj02 = (AGN_zenreza_Tool.AGN_objet)objet_vide.Clone();
				this.AGNobj03 = (AGN_zenreza_Tool.AGN_objet)objet_vide.Clone();
				this.AGNobj04 = (AGN_zenreza_Tool.AGN_objet)objet_vide.Clone();
				// At most four subfolders are read. Slots beyond List_Dossiers.Count stay as empty
				// clones.
				if (dossier_en_cours.List_Dossiers.Count > 0)
				{
					this.AGNobj01 = this.Get_AGNobj_fromAGN_par_dossier(dossier_en_cours, 0);
				}
				if (dossier_en_cours.List_Dossiers.Count > 1)
				{
					this.AGNobj02 = this.Get_AGNobj_fromAGN_par_dossier(dossier_en_cours, 1);
				}
				if (dossier_en_cours.List_Dossiers.Count > 2)
				{
					this.AGNobj03 = this.Get_AGNobj_fromAGN_par_dossier(dossier_en_cours, 2);
				}
				if (dossier_en_cours.List_Dossiers.Count > 3)
				{
					this.AGNobj04 = this.Get_AGNobj_fromAGN_par_dossier(dossier_en_cours, 3);
				}
				AGN_zenreza_Tool.AGN_objet objet_mixe = this.Mixage_AGN_par_couches(dossier_en_cours);
				objet_mixe = this.RUNConversion_2AGNobj_avec_filtre_complet(objet_mixe);
				string rep_txt = this.appPath + "\\work\\" + this.rep_merge + "\\txt";
				string rep_sortie = this.appPath + "\\" + this.rep_merge;
				if (!Directory.Exists(rep_sortie))
				{
					Directory.CreateDirectory(rep_sortie);
				}
				this.toolStripStatusLabel1.Text = string.Format("Ecriture du fichier AGN final dans le dossier: {0}  Dalle: {1}", this.rep_merge, objet_mixe.Location);
				this.Refresh();
				// The FS9 and FSX outputs are tested independently, and each writes its own txt
				// and runs its own converter.
				if (this.frm_pref.rdB_out_FS9.Checked)
				{
					try
					{
						objet_mixe.Write2txt(rep_txt, "FS9");
						this.txt2AGN_convert_chem_FS9(objet_mixe.Location + "an.txt", rep_txt, rep_sortie);
						this.frm_status.textBox_status.Text += string.Format("{0}an.AGN type FS9 crée avec succès.\r\n", objet_mixe.Location);
						nb_FS9++;
					}
					catch (System.Exception)
					{
						this.frm_status.textBox_status.Text += string.Format("Erreur de conversion du fichier {0}an.txt en fichier AGN FS9.\r\n", objet_mixe.Location);
						nb_erreurs++;
					}
				}
				if (this.frm_pref.rdB_out_FSX.Checked)
				{
					try
					{
						objet_mixe.Write2txt(rep_txt, "FSX");
						// A tile counts as created once the converter has exited, because its exit
						// code is not read. Only exceptions from Write2txt or from starting the
						// process reach the catch.
						this.txt2AGN_convert_chem_FSX(objet_mixe.Location + "an.txt", rep_txt, rep_sortie);
						this.frm_status.textBox_status.Text += string.Format("{0}an.AGN type FSX crée avec succès.\r\n", objet_mixe.Location);
						nb_FSX++;
					}
					catch (System.Exception)
					{
						this.frm_status.textBox_status.Text += string.Format("Erreur de conversion du fichier {0}an.txt en fichier AGN FSX.\r\n", objet_mixe.Location);
						nb_erreurs++;
					}
				}
				if (this.rdB_jointure.Checked)
				{
					foreach (string sous_dossier in dossier_en_cours.List_Dossiers)
					{
						string fichier_source = rep_sortie + "\\" + dossier_en_cours.Nom_Long;
						string rep_cible = this.appPath + "\\" + this.rep_merge + "\\" + sous_dossier;
						string fichier_cible = this.appPath + "\\" + this.rep_merge + "\\" + sous_dossier + "\\" + dossier_en_cours.Nom_Long;
						if (!Directory.Exists(fichier_cible))
						{
							Directory.CreateDirectory(rep_cible);
						}
						// File.Copy throws if the converter produced no file, and nothing here
						// catches it.
						File.Copy(fichier_source, fichier_cible, true);
					}
				}
				if (this.rdB_rassembler.Checked)
				{
					if (!Directory.Exists(this.appPath + "\\" + this.rep_merge + "\\Resultats"))
					{
						Directory.CreateDirectory(this.appPath + "\\" + this.rep_merge + "\\Resultats");
					}
					string sourceFileName = this.appPath + "\\" + this.rep_merge + "\\" + dossier_en_cours.Nom_Long;
					string destFileName = this.appPath + "\\" + this.rep_merge + "\\Resultats\\" + dossier_en_cours.Nom_Long;
					File.Copy(sourceFileName, destFileName, true);
				}
				// The merged file is removed once it has been copied. With neither jointure nor
				// rassembler checked, this deletes the only output of the tile.
				File.Delete(this.appPath + "\\" + this.rep_merge + "\\" + dossier_en_cours.Nom_Long);
				if (this.AGNobj01.Folder != null)
				{
					this.Affichage_mini_picture_AGN_frm(this.pictB_preview_mix01, this.AGNobj01, this.GetFormGroup(this.AGNobj01));
				}
				if (this.AGNobj02.Folder != null)
				{
					this.Affichage_mini_picture_AGN_frm(this.pictB_preview_mix02, this.AGNobj02, this.GetFormGroup(this.AGNobj02));
				}
				if (this.AGNobj03.Folder != null)
				{
					this.Affichage_mini_picture_AGN_frm(this.pictB_preview_mix03, this.AGNobj03, this.GetFormGroup(this.AGNobj03));
				}
				if (this.AGNobj04.Folder != null)
				{
					this.Affichage_mini_picture_AGN_frm(this.pictB_preview_mix04, this.AGNobj04, this.GetFormGroup(this.AGNobj04));
				}
				this.Affichage_mini_picture_AGN_frm(this.pictB_previewmixage, objet_mixe, this.frm_Mixage);
				this.frm_status.textBox_status.ScrollToCaret();
			}
			// The merge work folder is deleted only after every tile has been processed.
			this.DeleteAllDir(this.appPath + "\\work\\" + this.rep_merge);
			this.frm_status.textBox_status.Text += "Mixage des fichiers AGN terminé:\r\n";
			if (nb_FS9 > 0)
			{
				this.frm_status.textBox_status.Text += string.Format("- Nombre de Fichiers FS9 crées: {0}\r\n", nb_FS9.ToString());
			}
			if (nb_FSX > 0)
			{
				this.frm_status.textBox_status.Text += string.Format("- Nombre de Fichiers FSX crées: {0}\r\n", nb_FSX.ToString());
			}
			if (nb_erreurs > 0)
			{
				this.frm_status.textBox_status.Text += string.Format("- Nombre de Fichiers non traités: {0}\r\n", nb_erreurs.ToString());
			}
			this.frm_status.textBox_status.Text += "\r\n";
			if (this.rdB_jointure.Checked)
			{
				this.frm_status.textBox_status.Text += "Jointure activé: Repartition des fichiers AGN dans le respect de la structure des Dossiers";
			}
			if (this.rdB_rassembler.Checked)
			{
				this.frm_status.textBox_status.Text += "Rassemblement activé: copie des fichiers AGN dans le dossier \"Resultat.\"";
			}
			this.toolStripProgressBar1.Value = 0;
			this.toolStripStatusLabel1.Text = "";
		}

		private void chkB_fond_tga_Click(object sender, System.EventArgs e)
		{
			// Redraws only the preview of the active tab: index 0 is the final preview and index 1
			// is the mix preview.
			if (this.tabCtrl_principale.SelectedIndex == 0)
			{
				this.MAJ_aff_preview_finale(this.AGN_Poly_en_cours1, this.frm_Groupe01);
			}
			if (this.tabCtrl_principale.SelectedIndex == 1)
			{
				this.Affichage_mini_picture_AGN_frm(this.pictB_previewmixage, this.AGN_Poly_en_cours1, this.frm_Mixage);
			}
		}
	}
}
