/*
 * Decodes AGN files into AGN_objet rows, collects the GUIDs used by the checked AGN files into a
 * status report with names from reference lists, and drives the modal GUID picker. The picker uses
 * shared form state: list_Guid_en_cours holds three reference lists (slot 0 grouping, slot 1
 * region, slot 2 model/roof/extrusion), and txtB_Guid_Nom_en_cours / txtB_Guid_Guid_en_cours are
 * rebound to the target text boxes. Each picker button handler fills those slots, rebinds the two
 * fields, loads a list into the list view, then calls ShowDialog. While the dialog is open, the
 * radio handlers swap the displayed list and a row selection writes its name and braced GUID into
 * whichever boxes were last bound.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

using AGN_zenreza_Tool;

using EvviRex.Autogen;
using System.Windows.Forms.DataVisualization.Charting;

namespace IxvaRex
{
	public partial class Form_principale : Form
	{
		#region import fichier AGN et xml

		/// <summary>
		/// Decodes the AGN file at chem_fichier and copies its header and every supported object
		/// kind into string-valued rows of a new AGN_objet. Every numeric value is stored through
		/// ToString. Kinds with no objects produce empty lists, never null ones.
		/// </summary>
		public AGN_objet AGNFile2AGNobj_by_arno(string chem_fichier)
        {
            AGNTile _agn_file = new AGNTile();

            AGNDecoder decodeur = new AGNDecoder();

            AGN_objet res = new AGN_objet();

 
            // Decode is tried once; an exception leaves this method to the caller.
            _agn_file = decodeur.Decode(chem_fichier);

            //récup des PolyVegetation
            List<AGNObject> PolyVegetation_list = new List<AGNObject>();

            //récup des RectangularVegetation
            List<AGNObject> RectangularVegetation_list = new List<AGNObject>();

            //récup des GenericBuilding
            List<AGNObject> AGNGenericBuilding_list = new List<AGNObject>();

            //récup des PolyBuilding
            List<AGNObject> AGNPolyBuilding_list = new List<AGNObject>();

            //récup des LibraryObject
            List<AGNObject> LibraryObject_list = new List<AGNObject>();

            //récup des RowHouse
            List<AGNObject> AGNRowHouse_list = new List<AGNObject>();

            //récup des RectangularVegetation FS9
            List<AGNObject> RectangularVegetation_FS9_list = new List<AGNObject>();

            // Each GetObjects call returns the objects of one type, replacing the empty lists
            // created above.
            PolyVegetation_list = _agn_file.GetObjects<AGNPolyVegetation>();
            RectangularVegetation_list = _agn_file.GetObjects<AGNRectangularVegetation>();
            AGNGenericBuilding_list = _agn_file.GetObjects<AGNGenericBuilding>();
            AGNPolyBuilding_list = _agn_file.GetObjects<AGNPolyBuilding>();
            LibraryObject_list = _agn_file.GetObjects<AGNLibraryObject>();
            AGNRowHouse_list = _agn_file.GetObjects<AGNRowHouse>();
            RectangularVegetation_FS9_list = _agn_file.GetObjects<AGNRectangularVegetationFS9>();

            //récup entete du fichier agn
            res.Location = _agn_file.LOD;
            // Version comes from the static AGNTile.VersionFSX, not from the decoded file, so it
            // is the same for every input.
            res.Version = AGNTile.VersionFSX.ToString();
            res.BuildingHeight = new BuildingHeight();
            // The four floor-percentage header values map in order to BuildingHeight A, B, C and
            // D.
            res.BuildingHeight.A = _agn_file.Percentage12Floor.ToString();
            res.BuildingHeight.B = _agn_file.Percentage35Floor.ToString();
            res.BuildingHeight.C = _agn_file.Percentage68Floor.ToString();
            res.BuildingHeight.D = _agn_file.Percentage912Floor.ToString();

            //création des listes pour l'objet AGN
            List<ligne_AGNGenericBuilding> list_GenericBuilding = new List<ligne_AGNGenericBuilding>();
            List<ligne_AGNPolyBuilding> list_PolyBuilding = new List<ligne_AGNPolyBuilding>();
            List<ligne_AGNPolyVegetation> list_PolyVegetation = new List<ligne_AGNPolyVegetation>();
            List<ligne_AGNRectangularVegetation> list_RectangularVegetation = new List<ligne_AGNRectangularVegetation>();
            List<ligne_AGNLibraryObject> list_LibraryObject = new List<ligne_AGNLibraryObject>();
            List<ligne_AGNRowHouse> list_RowHouse = new List<ligne_AGNRowHouse>();

            //traitement des GenericBuilding
            foreach (EvviRex.Autogen.AGNGenericBuilding obj_source in AGNGenericBuilding_list)
            {
                ligne_AGNGenericBuilding obj_dest = new ligne_AGNGenericBuilding();
                obj_dest.Coord = new point_coord();
                obj_dest.Norm = new point_coord();

                obj_dest.Type = "AGNGenericBuilding";

                obj_dest.GUID = obj_source.GUID.ToString();
                obj_dest.Coord.X = obj_source.Position.x.ToString();
                obj_dest.Coord.Y = obj_source.Position.y.ToString();
                obj_dest.Norm.X = obj_source.Direction.x.ToString();
                obj_dest.Norm.Y = obj_source.Direction.y.ToString();
                // Depth is read from Offset.y and Width from Offset.x; the FS9 branch below uses
                // the opposite pairing.
                obj_dest.Depth = obj_source.Offset.y.ToString();
                obj_dest.Width = obj_source.Offset.x.ToString();


                list_GenericBuilding.Add(obj_dest);

            }

            //traitement des PolyBuilding
            foreach (EvviRex.Autogen.AGNPolyBuilding obj_source in AGNPolyBuilding_list)
            {
                ligne_AGNPolyBuilding obj_dest = new ligne_AGNPolyBuilding();
                obj_dest.List_Coord = new List<point_coord>();

                obj_dest.Type = "AGNPolyBuilding";

                obj_dest.GUID = obj_source.GUID.ToString();
                obj_dest.IsClosed = obj_source.Closed.ToString();
                obj_dest.WallWidth = obj_source.ExtrusionDepth.ToString();

                // The vertex count comes from NumVertices, so Vertices must hold at least that
                // many entries or the index throws.
                for (int a = 0; a < obj_source.NumVertices; a++)
                {

                    point_coord coord = new point_coord();
                    coord.X = obj_source.Vertices[a].x.ToString();
                    coord.Y = obj_source.Vertices[a].y.ToString();

                    obj_dest.List_Coord.Add(coord);
                }

                list_PolyBuilding.Add(obj_dest);

            }

            //traitement des PolyVegetation
            foreach (EvviRex.Autogen.AGNPolyVegetation obj_source in PolyVegetation_list)
            {
                ligne_AGNPolyVegetation obj_dest = new ligne_AGNPolyVegetation();
                obj_dest.List_Coord = new List<point_coord>();

                obj_dest.Type = "AGNPolyVegetation";

                obj_dest.GUID = obj_source.GUID.ToString();

                for (int a = 0; a < obj_source.NumVertices; a++)
                {

                    point_coord coord = new point_coord();
                    coord.X = obj_source.Vertices[a].x.ToString();
                    coord.Y = obj_source.Vertices[a].y.ToString();

                    obj_dest.List_Coord.Add(coord);
                }

                list_PolyVegetation.Add(obj_dest);

            }

            //traitement des RectangularVegetation
            foreach (EvviRex.Autogen.AGNRectangularVegetation obj_source in RectangularVegetation_list)
            {
                ligne_AGNRectangularVegetation obj_dest = new ligne_AGNRectangularVegetation();
                obj_dest.Coord = new point_coord();

                // The Type string written here is also used for FS9 rectangles, so the two sources
                // cannot be told apart afterwards.
                obj_dest.Type = "AGNRectangularVegetation";

                obj_dest.GUID = obj_source.GUID.ToString();


                obj_dest.Coord.X = obj_source.Position.x.ToString();
                obj_dest.Coord.Y = obj_source.Position.y.ToString();

                obj_dest.Depth = obj_source.Offset.y.ToString();
                obj_dest.Width = obj_source.Offset.x.ToString();


                list_RectangularVegetation.Add(obj_dest);
            }

            //traitement des LibraryObject
            foreach (EvviRex.Autogen.AGNLibraryObject obj_source in LibraryObject_list)
            {
                ligne_AGNLibraryObject obj_dest = new ligne_AGNLibraryObject();
                obj_dest.Coord = new point_coord();
                obj_dest.Norm = new point_coord();

                obj_dest.Type = "AGNLibraryObject";

                obj_dest.GUID = obj_source.GUID.ToString();

                obj_dest.Coord.X = obj_source.Position.x.ToString();
                obj_dest.Coord.Y = obj_source.Position.y.ToString();
                obj_dest.Norm.X = obj_source.Direction.x.ToString();
                obj_dest.Norm.Y = obj_source.Direction.y.ToString();
                obj_dest.Depth = obj_source.Offset.y.ToString();
                obj_dest.Width = obj_source.Offset.x.ToString();


                list_LibraryObject.Add(obj_dest);

            }

            //traitement des RowHouse
            foreach (AGNRowHouse obj_source in AGNRowHouse_list)
            {
                // Row houses get no GUID here, so the row keeps whatever ligne_AGNRowHouse leaves
                // by default.
                ligne_AGNRowHouse obj_dest = new ligne_AGNRowHouse();
                obj_dest.Coord = new point_coord();
                obj_dest.Norm = new point_coord();

                obj_dest.Type = "AGNRowHouse";

                obj_dest.Coord.X = obj_source.Position.x.ToString();
                obj_dest.Coord.Y = obj_source.Position.y.ToString();
                obj_dest.Norm.X = obj_source.Direction.x.ToString();
                obj_dest.Norm.Y = obj_source.Direction.y.ToString();
                obj_dest.Width = obj_source.Offset.x.ToString();
                obj_dest.Depth = obj_source.Offset.y.ToString();


                list_RowHouse.Add(obj_dest);


            }

            //traitement des RectangularVeget_FS9
            foreach (AGNRectangularVegetationFS9 obj_source in RectangularVegetation_FS9_list)
            {
                // FS9 rectangular vegetation is turned into ordinary RectangularVegetation rows
                // and appended to the same list as the FSX ones, after them.
                ligne_AGNRectangularVegetation obj_dest = new ligne_AGNRectangularVegetation();
                obj_dest.Coord = new point_coord();

                obj_dest.Type = "AGNRectangularVegetation";

                // No GUID is read from the FS9 source; the text of the default
                // rectangular-vegetation box is passed through GetGuid when the method runs, so
                // all FS9 rows from one call share that value.
                obj_dest.GUID = GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text);

                // X and Y are swapped against the FSX branch, as are Width and Depth: Position
                // (10, 20) gives Coord.X "20" and Coord.Y "10", and Offset (3, 5) gives Width "5"
                // and Depth "3".
                obj_dest.Coord.Y = obj_source.Position.x.ToString();
                obj_dest.Coord.X = obj_source.Position.y.ToString();
                obj_dest.Width = obj_source.Offset.y.ToString();
                obj_dest.Depth = obj_source.Offset.x.ToString();

                list_RectangularVegetation.Add(obj_dest);
            }

            // The lists are handed over as is; library objects and row houses are only filled from
            // the FSX object kinds.
            res.list_GenericBuilding = list_GenericBuilding;
            res.list_LibraryObject = list_LibraryObject;
            res.list_PolyBuilding = list_PolyBuilding;
            res.list_PolyVegetation = list_PolyVegetation;
            res.list_RectangularVegetation = list_RectangularVegetation;
            res.list_RowHouse = list_RowHouse;

            return res;

        }		

		#endregion

		#region Gestion des pages GUID

		/// <summary>
		/// For each checked file, ensures its "an.txt" export exists, loads it into an AGN_objet,
		/// and gathers the distinct GUIDs of four object kinds (library objects and row houses are
		/// not gathered). It then appends a report to the status form, naming each GUID from the
		/// matching reference lists.
		/// </summary>
		void GetGUIDListFiles()
		{
			List<Autogen_GUID> list_GenericBuilding = new List<Autogen_GUID>();
			List<Autogen_GUID> list_PolyBuilding = new List<Autogen_GUID>();
			List<Autogen_GUID> list_RectangularVegetation = new List<Autogen_GUID>();
			List<Autogen_GUID> list_PolyVegetation = new List<Autogen_GUID>();


			List<string> liste_GenericBuilding_tmp = new List<string>();
			List<string> liste_PolyBuilding_tmp = new List<string>();
			List<string> liste_RectangularVegetation_tmp = new List<string>();
			List<string> liste_PolyVegetation_tmp = new List<string>();

			// The progress bar maximum is the checked count, and Value goes up by one per checked
			// index, so it reaches exactly Maximum on the last file.
			toolStripProgressBar1.Maximum = chkListB_Fichiers_Conv.CheckedItems.Count;
			toolStripProgressBar1.Value = 0;

			foreach (int nb in chkListB_Fichiers_Conv.CheckedIndices)
			{
				toolStripProgressBar1.Value += 1;
				this.Refresh();
				
				// Export directory is appPath\work\<rep_en_cours>\<first folder of the file>\txt;
				// List_Dossiers must have at least one entry.
				string repertoire_stockage_txt = appPath + "\\work\\" + rep_en_cours + "\\" + list_Fichiers_AGN_en_cours[nb].List_Dossiers[0] + "\\txt";

				// Conversion only runs when the export file is missing; an existing file is read
				// as it stands.
				if (!File.Exists(repertoire_stockage_txt + "\\" + list_Fichiers_AGN_en_cours[nb].Nom_Court + "an.txt"))
				{
					Agn2txt_mono(list_Fichiers_AGN_en_cours[nb].Nom_Long, rep_en_cours + "\\" + list_Fichiers_AGN_en_cours[nb].List_Dossiers[0]);
				}


				// nb is the item's index in the whole list, not its position among checked items:
				// with items 3 and 7 of ten checked, the labels read 3/2 and 7/2.
				toolStripStatusLabel1.Text = "Extractions des données du fichier n°" + nb + "/" + chkListB_Fichiers_Conv.CheckedItems.Count + ": " + list_Fichiers_AGN_en_cours[nb].Nom_Court + "an.txt";
				this.Refresh();
				// The AGN_objet gets the export file name, its directory, the folder, and the
				// default GUIDs read from the generic-building and rectangular-vegetation default
				// boxes.
				AGN_objet test = new AGN_objet(list_Fichiers_AGN_en_cours[nb].Nom_Court + "an.txt",
				                                                      repertoire_stockage_txt,
				                                                      list_Fichiers_AGN_en_cours[nb].List_Dossiers[0],
				                                                      GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text),
				                                                      GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));

				foreach (ligne_AGNGenericBuilding test2 in test.list_GenericBuilding)
				{
					// Contains compares strings exactly and case-sensitively, so GUIDs are kept in
					// first-seen order across all files, and two spellings that differ only in
					// case both stay.
					if (!liste_GenericBuilding_tmp.Contains(test2.GUID)) liste_GenericBuilding_tmp.Add(test2.GUID);
				}

				foreach (ligne_AGNPolyBuilding test2 in test.list_PolyBuilding)
				{
					if (!liste_PolyBuilding_tmp.Contains(test2.GUID)) liste_PolyBuilding_tmp.Add(test2.GUID);
				}
				foreach (ligne_AGNPolyVegetation test2 in test.list_PolyVegetation)
				{
					if (!liste_PolyVegetation_tmp.Contains(test2.GUID)) liste_PolyVegetation_tmp.Add(test2.GUID);
				}
				foreach (ligne_AGNRectangularVegetation test2 in test.list_RectangularVegetation)
				{
					if (!liste_RectangularVegetation_tmp.Contains(test2.GUID)) liste_RectangularVegetation_tmp.Add(test2.GUID);
				}





			}
			
			toolStripStatusLabel1.Text = "";
			toolStripProgressBar1.Value = 0;
			
			frm_status.textBox_status.Text += string.Format("Voici la liste des GUID utilisés dans les fichiers AGN cochés du dossier {0}:\r\n",rep_en_cours);

			if (liste_GenericBuilding_tmp.Count > 0)
			{
				frm_status.textBox_status.Text += string.Format("\r\nGUID des GenericBuildings: {0}\r\n", liste_GenericBuilding_tmp.Count);
				foreach(string _guid in liste_GenericBuilding_tmp)
				{
					// The name starts as "Inconnu". Every reference entry whose GUID contains
					// _guid, ignoring case, overwrites it, so the last match wins and a Region
					// match takes precedence over a Grouping one.
					Autogen_GUID a = new Autogen_GUID();
					a.GUID = _guid;
					a.Nom = "Inconnu";
					// IndexOf tests for a substring, so a reference GUID stored with braces still
					// matches the bare GUID from the file.
					foreach (Autogen_GUID b in list_GenBuilding_Grouping){ if (b.GUID.IndexOf(_guid,0,StringComparison.OrdinalIgnoreCase) != -1) a.Nom = b.Nom;}
					foreach (Autogen_GUID b in list_GenBuilding_Region){ if (b.GUID.IndexOf(_guid,0,StringComparison.OrdinalIgnoreCase) != -1) a.Nom = b.Nom;}
					
					list_GenericBuilding.Add(a);
					// The doubled braces in the format print literal braces around the GUID, for
					// example " - Inconnu {guid}".
					frm_status.textBox_status.Text += string.Format(" - {0} {{{1}}}\r\n", a.Nom,a.GUID);
				}
			}
			if (liste_PolyBuilding_tmp.Count > 0)
			{
				frm_status.textBox_status.Text += string.Format("\r\nGUID des PolyBuildings: {0}\r\n", liste_PolyBuilding_tmp.Count);            
				foreach(string _guid in liste_PolyBuilding_tmp)
				{
					Autogen_GUID a = new Autogen_GUID();
					a.GUID = _guid;
					a.Nom = "Inconnu";
					
					// Poly buildings are looked up only in the region list; there is no grouping
					// list for them here.
					foreach (Autogen_GUID b in list_PolyBuilding_Region){ if (b.GUID.IndexOf(_guid,0,StringComparison.OrdinalIgnoreCase) != -1) a.Nom = b.Nom;}
					
					list_PolyBuilding.Add(a);
					frm_status.textBox_status.Text += string.Format(" - {0} {{{1}}}\r\n", a.Nom,a.GUID);
				}
			}
			if (liste_PolyVegetation_tmp.Count > 0)
			{
				frm_status.textBox_status.Text += string.Format("\r\nGUID des PolyVegetation: {0}\r\n", liste_PolyVegetation_tmp.Count);
				foreach(string _guid in liste_PolyVegetation_tmp)
				{
					Autogen_GUID a = new Autogen_GUID();
					a.GUID = _guid;
					a.Nom = "Inconnu";
					// For vegetation the grouping list is scanned after the region list, so a
					// grouping match wins, the reverse of the generic-building order above.
					foreach (Autogen_GUID b in list_Vegetaux_Region){ if (b.GUID.IndexOf(_guid,0,StringComparison.OrdinalIgnoreCase) != -1) a.Nom = b.Nom;}
					foreach (Autogen_GUID b in list_Vegetaux_Grouping){ if (b.GUID.IndexOf(_guid,0,StringComparison.OrdinalIgnoreCase) != -1) a.Nom = b.Nom;}
					
					list_PolyVegetation.Add(a);
					frm_status.textBox_status.Text += string.Format(" - {0} {{{1}}}\r\n", a.Nom,a.GUID);
				}
			}
			if (liste_RectangularVegetation_tmp.Count > 0)
			{
				frm_status.textBox_status.Text += string.Format("\r\nGUID des RectangularVegetation: {0}\r\n", liste_RectangularVegetation_tmp.Count);
				foreach(string _guid in liste_RectangularVegetation_tmp)
				{
					Autogen_GUID a = new Autogen_GUID();
					a.GUID = _guid;
					a.Nom = "Inconnu";
					// Rectangular vegetation uses the same two vegetation lists and the same order
					// as poly vegetation.
					foreach (Autogen_GUID b in list_Vegetaux_Region){ if (b.GUID.IndexOf(_guid,0,StringComparison.OrdinalIgnoreCase) != -1) a.Nom = b.Nom;}
					foreach (Autogen_GUID b in list_Vegetaux_Grouping){ if (b.GUID.IndexOf(_guid,0,StringComparison.OrdinalIgnoreCase) != -1) a.Nom = b.Nom;}
					
					list_RectangularVegetation.Add(a);
					frm_status.textBox_status.Text += string.Format(" - {0} {{{1}}}\r\n", a.Nom,a.GUID);
				}
			}
			frm_status.textBox_status.Text += "\r\n\r\n";
			
			
		}
		
		/// <summary>
		/// Builds and appends the GUID report, then brings the status form forward and scrolls its
		/// text box to the caret.
		/// </summary>
		void button3_Click(object sender, EventArgs e)
		{
			GetGUIDListFiles();
			frm_status.Focus();
			frm_status.textBox_status.ScrollToCaret();
			
		}
		
		/// <summary>
		/// Refills the list view from the slot that matches whichever radio is now checked. This
		/// handler runs both when Grouping is checked and when it is unchecked.
		/// </summary>
		void rdb_Grouping_CheckedChanged(object sender, EventArgs e)
		{
			if (frm_guid_lst.rdb_Grouping.Checked)
				Maj_listV_Guid(list_Guid_en_cours[0]);
			if (frm_guid_lst.rdb_Region.Checked)
				Maj_listV_Guid(list_Guid_en_cours[1]);
			if (frm_guid_lst.rdb_model.Checked)
				Maj_listV_Guid(list_Guid_en_cours[2]);

		}
		
		/// <summary>
		/// Unlike the grouping handler, this reloads slot 1 without testing Checked, so it also
		/// runs when Region is being unchecked.
		/// </summary>
		void rdb_Region_CheckedChanged(object sender, EventArgs e)
		{
			Maj_listV_Guid(list_Guid_en_cours[1]);

		}
		
		/// <summary>
		/// Reloads slot 2 unconditionally, on both checking and unchecking of the model radio.
		/// </summary>
		void rdb_model_CheckedChanged(object sender, EventArgs e)
		{
			Maj_listV_Guid(list_Guid_en_cours[2]);
		}
		
		void lstV_Guid_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The first selected row is read. The name comes from column 0,
			// and the identifier from column 1 with braces added.
			if (frm_guid_lst.lstV_Guid.SelectedIndices.Count == 0) return;
			int a = frm_guid_lst.lstV_Guid.SelectedIndices[0];
			// The targets are whatever text boxes the last picker button bound to these two
			// fields, so the selection lands directly in that button's pair.
			txtB_Guid_Nom_en_cours.Text = frm_guid_lst.lstV_Guid.Items[a].Text;
			txtB_Guid_Guid_en_cours.Text =  "{" + frm_guid_lst.lstV_Guid.Items[a].SubItems[1].Text + "}";
		}



		
		
		/// <summary>
		/// Switching GUID tabs loads the reference lists for the new tab into the three slots and
		/// sets up the radios. Setting Checked on a radio that was not checked raises its
		/// CheckedChanged event.
		/// </summary>
		void tabCtrl_PolyBuilding_SelectedIndexChanged(object sender, EventArgs e)
		{
			
			if (tabCtrl_GUID.SelectedIndex == 0)
			{
				list_Guid_en_cours[0] = list_GenBuilding_Grouping;
				list_Guid_en_cours[1] = list_GenBuilding_Region;
				list_Guid_en_cours[2] = list_GenBuilding_Roof;
				
				frm_guid_lst.rdb_model.Text = "Roof simple";
				frm_guid_lst.rdb_Grouping.Enabled = true;
				frm_guid_lst.rdb_Grouping.Checked = true;
			}

			// The poly-building tab leaves slot 0 as it was, disables Grouping and selects Region,
			// since it has only region and extrusion lists.
			if (tabCtrl_GUID.SelectedIndex == 1)
			{

				list_Guid_en_cours[1] = list_PolyBuilding_Region;
				list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
				
				frm_guid_lst.rdb_model.Text = "Extrusion simple";
				frm_guid_lst.rdb_Grouping.Enabled = false;
				frm_guid_lst.rdb_Region.Checked = true;
				
				
			}

			// Tabs 2 and 3 load the same vegetation lists and radio setup.
			if (tabCtrl_GUID.SelectedIndex == 2)
			{
				list_Guid_en_cours[0] = list_Vegetaux_Grouping;
				list_Guid_en_cours[1] = list_Vegetaux_Region;
				list_Guid_en_cours[2] = list_Vegetaux_Model;

				frm_guid_lst.rdb_model.Text = "Model simple";
				frm_guid_lst.rdb_Grouping.Enabled = true;
				frm_guid_lst.rdb_Grouping.Checked = true;
				
				
			}
			
			if (tabCtrl_GUID.SelectedIndex == 3)
			{
				list_Guid_en_cours[0] = list_Vegetaux_Grouping;
				list_Guid_en_cours[1] = list_Vegetaux_Region;
				list_Guid_en_cours[2] = list_Vegetaux_Model;

				frm_guid_lst.rdb_model.Text = "Model simple";
				frm_guid_lst.rdb_Grouping.Enabled = true;
				frm_guid_lst.rdb_Grouping.Checked = true;
				
			}

		}
		
		/// <summary>
		/// Rebuilds the list view from the given list, with Nom in column 0 and GUID in column 1,
		/// the columns that lstV_Guid_SelectedIndexChanged reads back.
		/// </summary>
		void Maj_listV_Guid(List<Autogen_GUID> list_en_cours)
		{
			frm_guid_lst.lstV_Guid.Items.Clear();
			
			foreach (Autogen_GUID a in list_en_cours)
			{
				ListViewItem lsvi = frm_guid_lst.lstV_Guid.Items.Add(a.Nom);
				lsvi.SubItems.Add(a.GUID);

			}

		}

		void btn_Guid_GenericBuilding_Defaut_Click(object sender, EventArgs e)
		{
			// Loads the generic-building grouping, region and roof lists so the dialog radios can
			// switch among them.
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// These assignments replace the field references, not the text, so later selections
			// write into the default name and GUID boxes themselves.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_Defaut;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_guid_Defaut;

			// The grouping list is loaded no matter which radio the dialog last had checked.
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			// ShowDialog blocks until the picker closes, so the boxes are already updated when
			// this handler returns.
			frm_guid_lst.ShowDialog();

		}
		
		void btn_Guid_GenericBuilding_source_01_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// Same sequence as the default button, with the source 01 pair as the target.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_source_01;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_Guid_source_01;
			
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		void btn_Guid_GenericBuilding_dest_01_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// Same sequence, with the destination 01 pair as the target.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_dest_01;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_Guid_dest_01;
			
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		void btn_Guid_GenericBuilding_source_02_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// Same sequence, with the source 02 pair as the target.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_source_02;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_Guid_source_02;
			
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		void btn_Guid_GenericBuilding_dest_02_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// Same sequence, with the destination 02 pair as the target.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_dest_02;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_Guid_dest_02;
			
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		void btn_Guid_GenericBuilding_source_03_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// Same sequence, with the source 03 pair as the target.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_source_03;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_Guid_source_03;
			
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		void btn_Guid_GenericBuilding_dest_03_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// Same sequence, with the destination 03 pair as the target.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_dest_03;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_Guid_dest_03;
			
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		void btn_Guid_GenericBuilding_source_04_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// Same sequence, with the source 04 pair as the target.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_source_04;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_Guid_source_04;
			
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		void btn_Guid_GenericBuilding_dest_04_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[0] = list_GenBuilding_Grouping;
			list_Guid_en_cours[1] = list_GenBuilding_Region;
			list_Guid_en_cours[2] = list_GenBuilding_Roof;
			
			// Same sequence, with the destination 04 pair as the target.
			txtB_Guid_Nom_en_cours = txtB_Guid_GenericBuilding_Nom_dest_04;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_GenericBuilding_Guid_dest_04;
	
			Maj_listV_Guid(list_Guid_en_cours[0]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		void btn_Guid_PolyBuilding_Defaut_Click(object sender, EventArgs e)
		{

			// Only slots 1 and 2 are replaced; slot 0 keeps whatever list was last loaded into it.
			list_Guid_en_cours[1] = list_PolyBuilding_Region;
			list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
			
			txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_Defaut;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_guid_Defaut;

			// Poly buildings open on the region list (slot 1), since they have no grouping list.
			Maj_listV_Guid(list_Guid_en_cours[1]);
			

			
			frm_guid_lst.ShowDialog();
		}
		
		/// <summary>
		/// Same as the poly-building default button, with the source 01 pair as the target.
		/// </summary>
		void btn_Guid_PolyBuilding_source_01_Click(object sender, EventArgs e)
		{
			list_Guid_en_cours[1] = list_PolyBuilding_Region;
			list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
			
			txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_source_01;
			
			txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_Guid_source_01;
			
			Maj_listV_Guid(list_Guid_en_cours[1]);
			

			
			frm_guid_lst.ShowDialog();
		}		
		#endregion

	}
}
