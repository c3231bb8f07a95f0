/*
 * Finds .agn files in the folders checked in the two mixing lists, groups them by short name, and
 * fills the mixing checklist with names found in more than one folder. MAJ_fichiers_mix must run
 * first: it rebuilds list_AGN_par_dossier_chkBlist_mix, and GetAGNSelected and GetAGNChecked read
 * that list by matching names. Other helpers write control texts and tooltips as '|'-separated
 * strings, split such strings into one item per line, and read lines back in the same traversal
 * order. The rest builds FS Earth Tiles ini fragments from tile corners and exports a KML file
 * with one folder per checked conversion folder, holding tile outlines and tile-number points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using GalsaLin;
using AGN_zenreza_Tool;
using KML_Zenreza;

namespace IxvaRex
{
    public partial class Form_principale : Form
    {
        /// <summary>
        /// Two passes. The first lists every .agn file under appPath\rep_dalle\&lt;folder&gt; for
        /// each folder checked in list 01 and then list 02. The second makes one AGN_par_dossier
        /// per distinct Nom_Court; Nom_Long comes from the first file seen with that name. Example:
        /// folder A holds x.agn and y.agn and folder B holds x.agn, giving x with two Dossiers_uniq
        /// values and y with one. A folder checked in both lists adds its files twice, so each of
        /// its names gets two entries.
        /// </summary>
        private List<AGN_par_dossier> GetAGNinfofromCheckeddDir()
        {
            List<AGN_info_mono> AGN_listee = new List<AGN_info_mono>();
            List<AGN_par_dossier> list_AGN_par_dossier_found = new List<AGN_par_dossier>();

            foreach (string nom_dossier1 in chkListB_Dossier_Mixage01.CheckedItems)
            {
                List<string> List_fichiers = listNomfichiers(appPath + "\\" + rep_dalle + "\\" + nom_dossier1, "*.agn");
                foreach (string nom_fichier in List_fichiers)
                {
                    AGN_info_mono AGNobj = new AGN_info_mono(nom_fichier, rep_dalle, nom_dossier1);
                    AGN_listee.Add(AGNobj);
                }
            }

            foreach (string nom_dossier2 in chkListB_Dossier_Mixage02.CheckedItems)
            {
                List<string> List_fichiers = listNomfichiers(appPath + "\\" + rep_dalle + "\\" + nom_dossier2, "*.agn");
                foreach (string nom_fichier in List_fichiers)
                {
                    AGN_info_mono AGNobj = new AGN_info_mono(nom_fichier, rep_dalle, nom_dossier2);
                    AGN_listee.Add(AGNobj);
                }
            }


            foreach (AGN_info_mono AGN_objet in AGN_listee)
            {
                // exite records whether a group for this short name was already made by an earlier
                // file; only the first file of each name creates a group.
                bool exite=false;
                string nom_fichier_court = AGN_objet.Nom_Court;
                AGN_par_dossier AGN_trouve = new AGN_par_dossier();
                AGN_trouve.Dossier_pal = rep_dalle;
                AGN_trouve.Nom_Court = nom_fichier_court;
                AGN_trouve.Nom_Long = AGN_objet.Nom_Long;

                foreach (AGN_par_dossier AGN_par_dos in list_AGN_par_dossier_found)
                {
                    if (AGN_par_dos.Nom_Court == nom_fichier_court)
                    {
                        exite = true;
                    }
                }

                if (!exite)
                {
                    // Collects every file with this short name from both lists, in the order they
                    // were added, so List_Dossiers follows list 01 folders before list 02 folders.
                    List<AGN_info_mono> List_AGN_obj_temp = AGN_listee.FindAll(delegate(AGN_info_mono AGNobj) { return AGNobj.Nom_Court == nom_fichier_court; });
                    List<string> List_nom = new List<string>();
                    foreach (AGN_info_mono AGNobj_temp in List_AGN_obj_temp)
                    {
                        List_nom.Add(AGNobj_temp.Dossiers_uniq);
                    }

                    AGN_trouve.List_Dossiers = List_nom;
                    // Position in the returned list; MAJ_fichiers_mix replaces it with the
                    // position in the checklist for the entries it keeps.
                    AGN_trouve.index_chklist = list_AGN_par_dossier_found.Count;
                    list_AGN_par_dossier_found.Add(AGN_trouve);
                }
            }

            return list_AGN_par_dossier_found;
        }
        /// <summary>
        /// Finds the cached entry whose Nom_Court equals the highlighted checklist item and returns
        /// a field-by-field copy; ToList gives the caller its own folder list, so edits do not
        /// reach the cache. If no name matches, the result keeps an empty folder list and default
        /// fields. An item must be selected, or SelectedItem.ToString() throws.
        /// </summary>
        private AGN_par_dossier GetAGNSelected()
        {
            AGN_par_dossier AGNselected = new AGN_par_dossier();
            AGNselected.List_Dossiers = new List<string>();

            for (int i = 0; i < list_AGN_par_dossier_chkBlist_mix.Count; i++)
            {
                if (list_AGN_par_dossier_chkBlist_mix[i].Nom_Court == chkListB_Fichiers_Mixage.SelectedItem.ToString())
                {
                    AGNselected.Dossier_pal = list_AGN_par_dossier_chkBlist_mix[i].Dossier_pal;
                    AGNselected.index_chklist = list_AGN_par_dossier_chkBlist_mix[i].index_chklist;
                    AGNselected.Nom_Court = list_AGN_par_dossier_chkBlist_mix[i].Nom_Court;
                    AGNselected.Nom_Long = list_AGN_par_dossier_chkBlist_mix[i].Nom_Long;

                    AGNselected.List_Dossiers = list_AGN_par_dossier_chkBlist_mix[i].List_Dossiers.ToList();
                    break;
                }
            }

            return AGNselected;
        }
        /// <summary>
        /// Builds one copy per checked item, in checked order, by the same name match as
        /// GetAGNSelected. A checked name with no cached entry still adds an entry, with an empty
        /// folder list.
        /// </summary>
        private List<AGN_par_dossier> GetAGNChecked()
        {
            List<AGN_par_dossier> AGNselected = new List<AGN_par_dossier>();

            for (int j = 0; j < chkListB_Fichiers_Mixage.CheckedItems.Count; j++)
            {
                AGN_par_dossier AGN_sel = new AGN_par_dossier();
                AGN_sel.List_Dossiers = new List<string>();

                for (int i = 0; i < list_AGN_par_dossier_chkBlist_mix.Count; i++)
                {
                    if (list_AGN_par_dossier_chkBlist_mix[i].Nom_Court == chkListB_Fichiers_Mixage.CheckedItems[j].ToString())
                    {

                        AGN_sel.Dossier_pal = list_AGN_par_dossier_chkBlist_mix[i].Dossier_pal;
                        AGN_sel.index_chklist = list_AGN_par_dossier_chkBlist_mix[i].index_chklist;
                        AGN_sel.Nom_Court = list_AGN_par_dossier_chkBlist_mix[i].Nom_Court;
                        AGN_sel.Nom_Long = list_AGN_par_dossier_chkBlist_mix[i].Nom_Long;
                        AGN_sel.List_Dossiers = list_AGN_par_dossier_chkBlist_mix[i].List_Dossiers.ToList();
                    }
                }

                AGNselected.Add(AGN_sel);
            }

            return AGNselected;
        }

        /// <summary>
        /// Returns frm_Groupe01 when the object's Folder is checked in list 01, else frm_Groupe02
        /// when it is checked in list 02, so list 01 wins when a folder is checked in both.
        /// Otherwise it returns the newly constructed Form_Groupe_Pref.
        /// </summary>
        private Form_Groupe_Pref GetFormGroup(AGN_objet AGNobj)
        {
            string folder = AGNobj.Folder;
            Form_Groupe_Pref Frm_gp_pref=new Form_Groupe_Pref();

            foreach (string item in chkListB_Dossier_Mixage01.CheckedItems)
            {
                if (item == folder)
                {
                    Frm_gp_pref = frm_Groupe01;
                    return Frm_gp_pref;
                }
            }

            foreach (string item in chkListB_Dossier_Mixage02.CheckedItems)
            {
                if (item == folder)
                {
                    Frm_gp_pref = frm_Groupe02;
                    return Frm_gp_pref;
                }
            }

            return Frm_gp_pref;
        }
        /// <summary>
        /// Matches on short name only, so files of the same name in different folders count as
        /// identical.
        /// </summary>
        private static bool FichierIdentique(AGN_info_mono Agn_objet, string NomCourt)
        {
            if (Agn_objet.Nom_Court == NomCourt)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the mixing checklist from scratch. The three clears come first, so old entries
        /// never mix with the new grouping.
        /// </summary>
        private void MAJ_fichiers_mix(string nom_Dossier)
        {
            chkListB_Fichiers_Mixage.Items.Clear();
            list_Fichiers_Communs_en_cours.Clear();
            list_AGN_par_dossier_chkBlist_mix.Clear();

            list_AGN_par_dossier_mixage = GetAGNinfofromCheckeddDir();

            foreach (AGN_par_dossier AGN_par_dos in list_AGN_par_dossier_mixage)
            {
                // Only names found more than once are offered for mixing; names in a single folder
                // are dropped here.
                if (AGN_par_dos.List_Dossiers.Count > 1)
                {
                    chkListB_Fichiers_Mixage.Items.Add(AGN_par_dos.Nom_Court);

                    // Makes index_chklist equal the item's index in
                    // chkListB_Fichiers_Mixage.Items, because the checklist and the cache are
                    // filled in step.
                    AGN_par_dos.index_chklist = list_AGN_par_dossier_chkBlist_mix.Count;
                    list_AGN_par_dossier_chkBlist_mix.Add(AGN_par_dos);
                }
            }

            // Items were just cleared and refilled, so the checked count here is 0, e.g. "0 / 12
            // Fichiers.".
            lbl_nb_fichiers_mix.Text = chkListB_Fichiers_Mixage.CheckedItems.Count + " / " + chkListB_Fichiers_Mixage.Items.Count + " Fichiers.";
        }

        /// <summary>
        /// Reads the whole file and asks list_balises_Autogen_xml for the start/end offsets of each
        /// tag block of Categorie. From each block, the GUID is the text between the first '{' and
        /// the first '}', Nom is the content of tag Name, and index is the block's sequence number
        /// from 0. Example: a block containing "{1234}" gives GUID "1234". Each block must contain
        /// '{' before '}', or Substring throws.
        /// </summary>
        private List<Autogen_GUID> extract_Autogenxml(string chem_fichierautogenxml, string Categorie, string Name)
        {
            StreamReader sr = new StreamReader(chem_fichierautogenxml);
            string fichier_txt = sr.ReadToEnd();

            List<index_balise> l_ind = list_balises_Autogen_xml(fichier_txt, Categorie);
            List<Autogen_GUID> list_autogenGUID = new List<Autogen_GUID>();

            int cpt = 0;
            foreach (index_balise ib in l_ind)
            {
                Autogen_GUID ag_GUID = new Autogen_GUID();

                string stg_trim = fichier_txt.Substring(ib.index_debut, ib.index_fin - ib.index_debut);

                int deb_GUID = stg_trim.IndexOf("{", 0);
                int fin_GUID = stg_trim.IndexOf("}", 0);

                ag_GUID.GUID = stg_trim.Substring(deb_GUID + 1, fin_GUID - deb_GUID - 1);
                ag_GUID.Nom = xml_balise2string(stg_trim, Name);
                ag_GUID.index = cpt;
                cpt++;

                list_autogenGUID.Add(ag_GUID);
            }

            return list_autogenGUID;
        }

        /// <summary>
        /// Wraps text near a line width by turning spaces into "\r\n", starting at a target width
        /// of 40. A space whose distance from the last break point lies from 39 to 41 is replaced;
        /// the next line is then measured from 4 characters past that position. Example: spaces at
        /// 10, 20 and 40 leave the first two alone and break at 40.
        /// </summary>
        public string MiseEnFormeString(string stg_in)
        {
            string stg_out = stg_in.ToString();
            string retourchariot = "\r\n";

            int moyenne = 40;
            int index_ref = 0;
            int index_ref_ant = 0;

            // The search starts at index_ref + 1, so a space at index 0 is never a break
            // candidate; text without spaces comes back unchanged.
            while ((index_ref = stg_out.IndexOf(" ", index_ref + 1)) != -1 && index_ref < stg_out.Length)
            {
                if (index_ref - index_ref_ant > moyenne - 2 && index_ref - index_ref_ant < moyenne + 2)
                {
                    stg_out = stg_out.Remove(index_ref, 1);
                    stg_out = stg_out.Insert(index_ref, retourchariot);
                    index_ref_ant = index_ref + 4;
                }

                // When a space lies more than target+5 past the break point, no space landed in
                // the window. The target grows by one and wrapping restarts from the original
                // input, so widths 41, 42 and so on are tried until every gap fits.
                if (index_ref - index_ref_ant > moyenne + 5)
                {
                    moyenne += 1;
                    stg_out = stg_in;
                    index_ref = 0;
                    index_ref_ant = 0;
                }
            }

            return stg_out;
        }

        /// <summary>
        /// Writes only the direct children of controle, not their descendants, and includes TabPage
        /// captions. Each text longer than one character is followed by '|'. Remplir_Ctrl_simple
        /// reads one line per control passing the same test, so both must see the same controls in
        /// the same order.
        /// </summary>
        private void Parcourir_Ctrl_simple(Control controle, StreamWriter objfichier)
        {
            foreach (Control ctrl_c in controle.Controls)
            {
                if (ctrl_c is Label || ctrl_c is Button || ctrl_c is CheckBox || ctrl_c is RadioButton || ctrl_c is TabPage)
                {
                    if (ctrl_c.Text.Length > 1)
                    {
                        objfichier.Write(ctrl_c.Text);
                        objfichier.Write("|");
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first walk. A control with children is only descended into and never written
        /// itself. Leaf labels, buttons, check boxes and radio buttons with text longer than one
        /// character are written, each followed by '|'.
        /// </summary>
        private void Parcourir_Ctrl(Control controle,StreamWriter objfichier)
        {
            foreach (Control ctrl_c in controle.Controls)
            {
                if (ctrl_c.Controls.Count == 0)
                {
                    if (ctrl_c is Label || ctrl_c is Button || ctrl_c is CheckBox || ctrl_c is RadioButton)
                    {
                        if (ctrl_c.Text.Length > 1)
                        {
                            objfichier.Write(ctrl_c.Text);
                            objfichier.Write("|");
                        }
                    }
                }
                else
                {
                    Parcourir_Ctrl(ctrl_c, objfichier);
                }
            }
        }

        /// <summary>
        /// The tooltip component comes from controle alone. It is frm_pref.toolTip1 only when
        /// controle is frm_pref. Any other form uses a new empty ToolTip, so nothing is written. A
        /// non-form control, including containers reached by recursion, uses this form's toolTip1.
        /// Only leaf tooltips longer than one character are written, each followed by '|'.
        /// </summary>
        private void Parcourir_Ctrl_for_tooltip(Control controle, StreamWriter objfichier)
        {
            Form frm = this;
            if (controle is Form)
            {
                frm = controle as Form;
            }

            ToolTip toolT = new ToolTip();

            if (frm == this)
            {
                toolT = toolTip1;
            }

            if (frm == frm_pref)
            {
                toolT = frm_pref.toolTip1;
            }


            foreach (Control ctrl_c in controle.Controls)
            {
                if (ctrl_c.Controls.Count == 0)
                {
                    if (toolT.GetToolTip(ctrl_c).Length > 1)
                    {
                        string tooltiptxt = toolT.GetToolTip(ctrl_c);

                        objfichier.Write(tooltiptxt);
                        objfichier.Write("|");
                    }
                }
                else
                {
                    Parcourir_Ctrl_for_tooltip(ctrl_c, objfichier);
                }
            }
        }

        /// <summary>
        /// Mirror of Parcourir_Ctrl_for_tooltip. A leaf consumes the next line only if its current
        /// tooltip is longer than one character, so the form must still carry its tooltips when
        /// this runs. Each line is wrapped by MiseEnFormeString. A file with too few lines gives a
        /// null line, which MiseEnFormeString rejects by throwing.
        /// </summary>
        private void Remplir_Ctrl_for_tooltip(Control controle, StreamReader objfichier)
        {
            foreach (Control ctrl_c in controle.Controls)
            {

                Form frm = this;
                if (controle is Form)
                {
                    frm = controle as Form;
                }

                ToolTip toolT = new ToolTip();

                if (frm == this)
                {
                    toolT = toolTip1;
                }

                if (frm == frm_pref)
                {
                    toolT = frm_pref.toolTip1;
                }


                if (ctrl_c.Controls.Count == 0)
                {
                    if (toolT.GetToolTip(ctrl_c).Length > 1)
                    {
                        string tooltip = objfichier.ReadLine();
                        toolT.SetToolTip(ctrl_c, MiseEnFormeString(tooltip));
                    }
                }
                else
                {
                    Remplir_Ctrl_for_tooltip(ctrl_c, objfichier);
                }
            }
        }

        /// <summary>
        /// Mirror of Parcourir_Ctrl. A leaf consumes one line only if its current text is longer
        /// than one character, so texts must be loaded in the traversal order they were written in.
        /// </summary>
        private void Remplir_Ctrl(Control controle, StreamReader objfichier)
        {
            foreach (Control ctrl_c in controle.Controls)
            {
                if (ctrl_c.Controls.Count == 0)
                {
                    if (ctrl_c is Label || ctrl_c is Button || ctrl_c is CheckBox || ctrl_c is RadioButton)
                    {
                        if (ctrl_c.Text.Length > 1)
                        {
                            string txt = objfichier.ReadLine();
                            ctrl_c.Text = txt;
                        }
                    }
                }
                else
                {
                    Remplir_Ctrl(ctrl_c, objfichier);
                }
            }
        }

        /// <summary>
        /// Mirror of Parcourir_Ctrl_simple. It covers direct children only, TabPage captions
        /// included.
        /// </summary>
        private void Remplir_Ctrl_simple(Control controle, StreamReader objfichier)
        {
            foreach (Control ctrl_c in controle.Controls)
            {
                if (ctrl_c is Label || ctrl_c is Button || ctrl_c is CheckBox || ctrl_c is RadioButton || ctrl_c is TabPage)
                {
                    if (ctrl_c.Text.Length > 1)
                    {
                        string txt = objfichier.ReadLine();
                        ctrl_c.Text = txt;
                    }
                }
            }
        }

        /// <summary>
        /// Same result as CreateListIndexfromString, read from a whole file. The list starts with
        /// -1 and ends with the last separator position, so each neighbouring pair (a, b) marks a
        /// field at Substring(a + 1, b - a - 1).
        /// </summary>
        private List<int> CreateListIndexfromfile(string path_fichier, string separateur)
        {
            List<int> list_indx = new List<int>();
            StreamReader streader = new StreamReader(path_fichier);
            string Stg_a_trier = streader.ReadToEnd();

            int Pos = 0;
            int LastPos = Stg_a_trier.LastIndexOf(separateur);

            list_indx.Add(-1);
            while ((Pos = Stg_a_trier.IndexOf(separateur, Pos + 1)) != LastPos)
            {
                list_indx.Add(Pos);
            }
            list_indx.Add(LastPos);

            streader.Close();
            streader.Dispose();

            return list_indx;
        }

        /// <summary>
        /// Example: "a|bb|c|" with "|" gives positions 1, 4 and 6, and the list [-1, 1, 4, 6]
        /// yields fields "a", "bb" and "c". Text after the last separator is dropped. The +1
        /// offsets used by callers assume a one-character separator. With no separator the list is
        /// [-1, -1], and callers' Substring length becomes -1 and throws.
        /// </summary>
        private List<int> CreateListIndexfromString(string stg_a_trier, string separateur)
        {
            List<int> list_indx = new List<int>();

            int Pos = 0;
            int LastPos = stg_a_trier.LastIndexOf(separateur);

            list_indx.Add(-1);
            while ((Pos = stg_a_trier.IndexOf(separateur, Pos + 1)) != LastPos)
            {
                list_indx.Add(Pos);
            }
            list_indx.Add(LastPos);

            return list_indx;
        }

        /// <summary>
        /// Cuts the text into sections at separateur_section, then writes each section's fields one
        /// per line into its own file. The file name is path_fichier_sortie minus its last five
        /// characters, plus the section number and ".temp". For example, "work\res.text" and
        /// section 0 give "work\res0.temp". Each section needs at least one separateur_desc, and
        /// text after a section's last one is not written.
        /// </summary>
        private void SeparateByline(string stg_a_trier, string path_fichier_sortie, string separateur_desc, string separateur_section)
        {
            List<int> list_section = CreateListIndexfromString(stg_a_trier, separateur_section);

            for (int i = 0; i < list_section.Count - 1; i++)
            {
                string stg_section = stg_a_trier.Substring(list_section[i] + 1, list_section[i + 1] - list_section[i] - 1);
                List<int> list_filewriter = CreateListIndexfromString(stg_section, separateur_desc);
                string path_fichier_sortie_tmp = path_fichier_sortie.Substring(0, path_fichier_sortie.Length - 5) + i + ".temp";
                StreamWriter stwrite = new StreamWriter(path_fichier_sortie_tmp);

                for (int j = 0; j < list_filewriter.Count - 1; j++)
                {
                    int index_depart = list_filewriter[j];
                    int index_final = list_filewriter[j + 1];
                    string stg_trie = stg_section.Substring(index_depart + 1, index_final - index_depart - 1);
                    stwrite.WriteLine(stg_trie);

                }
                stwrite.Close();
                stwrite.Dispose();
            }
        }

        /// <summary>
        /// Single-file version of SeparateByline: one field per line into path_fichier_sortie,
        /// which is overwritten.
        /// </summary>
        private void SeparateByline_simple(string stg_a_trier, string path_fichier_sortie, string separateur_desc)
        {
            List<int> list_filewriter = CreateListIndexfromString(stg_a_trier, separateur_desc);
            StreamWriter stwrite = new StreamWriter(path_fichier_sortie);

            for (int j = 0; j < list_filewriter.Count - 1; j++)
            {
                int index_depart = list_filewriter[j];
                int index_final = list_filewriter[j + 1];
                string stg_trie = stg_a_trier.Substring(index_depart + 1, index_final - index_depart - 1);
                stwrite.WriteLine(stg_trie);
            }
            stwrite.Close();
            stwrite.Dispose();
        }

        /// <summary>
        /// Shows the tile centre in decimal degrees, built from the Location string; a null
        /// Location clears the label.
        /// </summary>
        private void Aff_Coord_dalle_en_cours(AGN_objet AGNobj_en_cours)
        {
            if (AGNobj_en_cours.Location != null)
            {
                AGN_location AGN_loc = new AGN_location(AGNobj_en_cours.Location);
                lbl_coord_dalle_conv.Text = "Coordonnées du centre de la dalle: Lattitude: " + AGN_loc.GetCentre_latitude().Decimal + " & Longitude: " + AGN_loc.GetCentre_longitude().Decimal;
            }
            else
            {
                lbl_coord_dalle_conv.Text = "";
            }
        }

        /// <summary>
        /// Builds the [FSEarthTiles] header with AreaDefinitionMode 2Points. AGNobj1 gives the
        /// north-west corner and AGNobj2 the south-east corner. Compass letters N, S, E and W
        /// become words; any other letter leaves the word empty.
        /// </summary>
        private string createZone(AGN_location AGNobj1, AGN_location AGNobj2)
        {
            string data_ini = "";
            string compas_lat1 = "";
            string compas_lon1 = "";

            if (AGNobj1.Latitude.Compas == "N")
            {
                compas_lat1 = "north";
            }
            if (AGNobj1.Latitude.Compas == "S")
            {
                compas_lat1 = "south";
            }

            if (AGNobj1.Longitude.Compas == "E")
            {
                compas_lon1 = "east";
            }
            if (AGNobj1.Longitude.Compas == "W")
            {
                compas_lon1 = "west";
            }


            // Only seconds are rounded, to two decimals; degrees and minutes are written as
            // stored. When numbers are joined into the string, the decimal separator follows the
            // current culture.
            double sec_lat1 = Math.Round(AGNobj1.Latitude.Sec, 2);
            double sec_lon1 = Math.Round(AGNobj1.Longitude.Sec, 2);

            string compas_lat2 = "";
            string compas_lon2 = "";

            if (AGNobj2.Latitude.Compas == "N")
            {
                compas_lat2 = "north";
            }
            if (AGNobj2.Latitude.Compas == "S")
            {
                compas_lat2 = "south";
            }

            if (AGNobj2.Longitude.Compas == "E")
            {
                compas_lon2 = "east";
            }
            if (AGNobj2.Longitude.Compas == "W")
            {
                compas_lon2 = "west";
            }


            double sec_lat2 = Math.Round(AGNobj2.Latitude.Sec, 2);
            double sec_lon2 = Math.Round(AGNobj2.Longitude.Sec, 2);



            data_ini += "#--- Partial FS Earth Tiles ini datas ---\r\n";
            data_ini += "\r\n";
            data_ini += "[FSEarthTiles]\r\n";
            data_ini += "\r\n";
            data_ini += "AreaDefinitionMode       = 2Points\r\n";
            // Example: 45 deg 30 min 12.3456 sec N gives "45deg 30min 12.35sec north".
            data_ini += "NorthWestCornerLatitude  = " + AGNobj1.Latitude.Deg + "deg " + AGNobj1.Latitude.Min + "min " + sec_lat1 + "sec " + compas_lat1 + "\r\n";
            data_ini += "NorthWestCornerLongitude = " + AGNobj1.Longitude.Deg + "deg " + AGNobj1.Longitude.Min + "min " + sec_lon1 + "sec " + compas_lon1 + "\r\n";
            data_ini += "SouthEastLatitude        = " + AGNobj2.Latitude.Deg + "deg " + AGNobj2.Latitude.Min + "min " + sec_lat2 + "sec " + compas_lat2 + "\r\n";
            data_ini += "SouthEastLongitude       = " + AGNobj2.Longitude.Deg + "deg " + AGNobj2.Longitude.Min + "min " + sec_lon2 + "sec " + compas_lon2 + "\r\n";


            return data_ini;
        }

        /// <summary>
        /// Rebuilds a location from the tile number of AGNobj_depart. It writes the upper-left
        /// corner as ExcludeNW and the lower-right corner as ExcludeSE, each key ending in num; for
        /// example, num 3 gives ExcludeNWLat3 to ExcludeSELon3.
        /// </summary>
        private string createExclude(AGN_location AGNobj_depart, int num)
        {
            AGN_location AGNobj_temp = new AGN_location(AGNobj_depart.numDalletostring());


            string compas_lat1 = "";
            string compas_lon1 = "";

            if (AGNobj_temp.GetCoinSupGauche_latitude().Compas == "N")
            {
                compas_lat1 = "north";
            }
            if (AGNobj_temp.GetCoinSupGauche_latitude().Compas == "S")
            {
                compas_lat1 = "south";
            }

            if (AGNobj_temp.GetCoinSupGauche_longitude().Compas == "E")
            {
                compas_lon1 = "east";
            }
            if (AGNobj_temp.GetCoinSupGauche_longitude().Compas == "W")
            {
                compas_lon1 = "west";
            }


            double sec_lat1 = Math.Round(AGNobj_temp.Latitude.Sec, 2);
            double sec_lon1 = Math.Round(AGNobj_temp.Longitude.Sec, 2);

            string Stg_concat = "ExcludeNWLat" + num + "            = " + AGNobj_temp.GetCoinSupGauche_latitude().Deg + "deg " + AGNobj_temp.GetCoinSupGauche_latitude().Min + "min " + sec_lat1 + "sec " + compas_lat1 + "\r\n";
            Stg_concat += "ExcludeNWLon" + num + "            = " + AGNobj_temp.GetCoinSupGauche_longitude().Deg + "deg " + AGNobj_temp.GetCoinSupGauche_longitude().Min + "min " + sec_lon1 + "sec " + compas_lon1 + "\r\n";


            // The compass words are reused from the north-west corner, so a letter other than N,
            // S, E or W keeps the previous word.
            if (AGNobj_temp.GetCoinInfDroit_latitude().Compas == "N")
            {
                compas_lat1 = "north";
            }
            if (AGNobj_temp.GetCoinInfDroit_latitude().Compas == "S")
            {
                compas_lat1 = "south";
            }

            if (AGNobj_temp.GetCoinInfDroit_longitude().Compas == "E")
            {
                compas_lon1 = "east";
            }
            if (AGNobj_temp.GetCoinInfDroit_longitude().Compas == "W")
            {
                compas_lon1 = "west";
            }

            sec_lat1 = Math.Round(AGNobj_temp.GetCoinInfDroit_latitude().Sec, 2);
            sec_lon1 = Math.Round(AGNobj_temp.GetCoinInfDroit_longitude().Sec, 2);

            Stg_concat += "ExcludeSELat" + num + "            = " + AGNobj_temp.GetCoinInfDroit_latitude().Deg + "deg " + AGNobj_temp.GetCoinInfDroit_latitude().Min + "min " + sec_lat1 + "sec " + compas_lat1 + "\r\n";
            Stg_concat += "ExcludeSELon" + num + "            = " + AGNobj_temp.GetCoinInfDroit_longitude().Deg + "deg " + AGNobj_temp.GetCoinInfDroit_longitude().Min + "min " + sec_lon1 + "sec " + compas_lon1 + "\r\n";


            return Stg_concat;
        }

        /// <summary>
        /// Joins the first 15 array elements without separators. The array needs at least 15
        /// elements or indexing throws, and later elements are ignored. An element of 12 adds two
        /// characters.
        /// </summary>
        private string numDalletostring(int[] tab_num_dalle)
        {
            string Stg_num_dalle = "";

            for (int i = 0; i < 15; i++)
            {
                Stg_num_dalle += tab_num_dalle[i];
            }

            return Stg_num_dalle;
        }

        /// <summary>
        /// Returns two lists built in step. Slot 0 holds a polygon per tile from
        /// GetListPoints_poly, and slot 1 holds a point at the tile centre. Both are named by tile
        /// number and use style map "#msn_ylw-pushpin0" from Get_List_StyleMap. An empty input
        /// gives two empty lists.
        /// </summary>
        private List<Placemark>[] Get_ListPlacemark_from_AGNobject(List<AGN_location> list_AGNobj)
        {
            List<Placemark> Plcmrk_ctr_dll = new List<Placemark>();
            List<Placemark> Plcmrk_num_dll = new List<Placemark>();
            List<Placemark>[] list_Plcmrk = new List<Placemark>[2];

            toolStripProgressBar1.Maximum = list_AGNobj.Count;
            toolStripProgressBar1.Value = 0;

            foreach (AGN_location AGNobj in list_AGNobj)
            {
                // The loop runs on the UI thread, so Refresh is called for each tile to repaint
                // the progress bar and status text.
                toolStripProgressBar1.Value += 1;
                toolStripStatusLabel1.Text = string.Format("Export Kml en cours... Dalle: {0} - {1}/{2}", AGNobj.numDalletostring(), toolStripProgressBar1.Value, toolStripProgressBar1.Maximum);
                this.Refresh();

                List<Kml_point> list_kml_point_ctr = new List<Kml_point>();

                List<Point_coordonnees> list_points_ctr_dalle = new List<Point_coordonnees>();
                list_points_ctr_dalle = AGNobj.GetListPoints_poly();

                foreach (Point_coordonnees points_ctr in list_points_ctr_dalle)
                {
                    // Coordinates go in longitude, latitude, altitude order, the order KML uses.
                    Kml_point KP = new Kml_point(points_ctr.Longitude.Decimal, points_ctr.Latitude.Decimal, 0);
                    list_kml_point_ctr.Add(KP);
                }

                Kml_coordinates Kcoord = new Kml_coordinates(list_kml_point_ctr);
                List<Kml_coordinates> list_Kml_coord = new List<Kml_coordinates>();
                list_Kml_coord.Add(Kcoord);

                Placemark Plcmrk_c = new Placemark(AGNobj.numDalletostring(), 1, "#msn_ylw-pushpin0", list_Kml_coord, 1, "Polygon");
                Plcmrk_ctr_dll.Add(Plcmrk_c);


                Kml_point list_kml_point_num = new Kml_point(AGNobj.GetCentre_longitude().Decimal, AGNobj.GetCentre_latitude().Decimal, 0);
                Placemark Plcmrk_n = new Placemark(AGNobj.numDalletostring(), 1, "#msn_ylw-pushpin0", list_kml_point_num);
                Plcmrk_num_dll.Add(Plcmrk_n);
            }

            list_Plcmrk[0] = Plcmrk_ctr_dll;
            list_Plcmrk[1] = Plcmrk_num_dll;

            toolStripProgressBar1.Value = 0;
            toolStripStatusLabel1.Text = "";
            this.Refresh();

            return list_Plcmrk;
        }

        /// <summary>
        /// The ids here are what Get_List_StyleMap points to with a "#" prefix, so renaming one
        /// means renaming it there too.
        /// </summary>
        private List<Style> Get_List_Style()
        {
            List<Style> list_KmlStyle = new List<Style>();

            Style Style1 = new Style("sn_ylw-pushpin1", 0.5f, 0.0f, "", "4c0000aa", "997fffff", "", 0, 2, "");
            list_KmlStyle.Add(Style1);

            Style Style2 = new Style("sn_ylw-pushpin2", 1.0f, 0.0f, "", "4c0000aa", "997fffff", "", 0, 2, "");
            list_KmlStyle.Add(Style2);

            Style Style3 = new Style("sn_ylw-pushpin3", 0.5f, 0.9f, "ff00aaff", "4c0000aa", "997fffff", "fffefefe", 0, 2, "");
            list_KmlStyle.Add(Style3);

            Style Style4 = new Style("sn_ylw-pushpin4", 0.5f, 0.9f, "ff00aaff", "4c0000aa", "997fffff", "fffefefe", 0, 2, "");
            list_KmlStyle.Add(Style4);

            return list_KmlStyle;
        }

        private List<StyleMap> Get_List_StyleMap()
        {
            List<StyleMap> list_KmlStyleMap = new List<StyleMap>();

            // msn_ylw-pushpin0, the map the placemarks use, pairs styles 1 and 2. msn_ylw-pushpin1
            // pairs styles 3 and 4.
            StyleMap Stylem1 = new StyleMap("msn_ylw-pushpin0", "#sn_ylw-pushpin1", "#sn_ylw-pushpin2");
            list_KmlStyleMap.Add(Stylem1);

            StyleMap Stylem2 = new StyleMap("msn_ylw-pushpin1", "#sn_ylw-pushpin3", "#sn_ylw-pushpin4");
            list_KmlStyleMap.Add(Stylem2);

            return list_KmlStyleMap;
        }

        /// <summary>
        /// Each location is built from the file's short name, so the tile geometry comes from the
        /// name alone.
        /// </summary>
        private List<AGN_location> Get_AGN_location_from_info_mono(List<AGN_info_mono> list_AGN_info_mono)
        {
            List<AGN_location> list_AGNobj = new List<AGN_location>();

            foreach (AGN_info_mono AGN_info in list_AGN_info_mono)
            {
                AGN_location AGNobj_temp = new AGN_location(AGN_info.Nom_Court);
                list_AGNobj.Add(AGNobj_temp);
            }

            return list_AGNobj;
        }

        /// <summary>
        /// Makes one entry per checked item, in checked order, listing the .agn files under
        /// appPath\nom_Dossier\&lt;item&gt;. A checked folder with no files still gets an entry,
        /// with an empty list.
        /// </summary>
        private List<AGN_info_by_Folder> Get_FileList_from_DirList(CheckedListBox chkListB_en_cours, string nom_Dossier)
        {
            List<AGN_info_by_Folder> List_AGNinfo_fldr = new List<AGN_info_by_Folder>();

            foreach (string item in chkListB_en_cours.CheckedItems)
            {
                AGN_info_by_Folder AGinfo_fldr_temp = new AGN_info_by_Folder();
                AGinfo_fldr_temp.Nom_Dossier = item;

                List<AGN_info_mono> List_AGNinfo = new List<AGN_info_mono>();

                List<string> List_fichiers = listNomfichiers(appPath + "\\" + nom_Dossier + "\\" + item, "*.agn");
                foreach (string nom_fichier in List_fichiers)
                {
                    AGN_info_mono AGNobj = new AGN_info_mono(nom_fichier, nom_Dossier, item);
                    List_AGNinfo.Add(AGNobj);
                }
                AGinfo_fldr_temp.list_Agn_info = List_AGNinfo;
                List_AGNinfo_fldr.Add(AGinfo_fldr_temp);
            }

            return List_AGNinfo_fldr;
        }

        /// <summary>
        /// Builds a KML document with one parent folder per folder checked in
        /// chkListB_Dossier_Conv. Each parent holds "Contour Dalles AGN" (tile polygons) and
        /// "Numeros Dalles" (centre points). Files are listed before the save dialog, and
        /// cancelling returns before any placemark is made. WriteAllText overwrites an existing
        /// file.
        /// </summary>
        private void Create_KML_map()
        {
            List<Style> list_KmlStyle = Get_List_Style();
            List<StyleMap> list_stylemap = Get_List_StyleMap();

            List<AGN_info_by_Folder> List_AGNinfo_fldr = new List<AGN_info_by_Folder>();

            List_AGNinfo_fldr = Get_FileList_from_DirList(chkListB_Dossier_Conv, rep_dalle);

            List<Folder_Parent> list_Kml_folder_parent = new List<Folder_Parent>();

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "Fichiers kml (*.kml)|*.kml|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.Title = "Sauvegarde Fichier Kml";

            string path = appPath + "\\work" + "\\" + "Export_map" + ".kml";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                path = saveFileDialog1.FileName;
            }
            else
            {
                return;
            }

            foreach(AGN_info_by_Folder Agn_infodir in List_AGNinfo_fldr)
            {
                List<Folder> List_fichierkml_folder = new List<Folder>();

                List<AGN_location> List_AGNobj = new List<AGN_location>();
                List_AGNobj = Get_AGN_location_from_info_mono(Agn_infodir.list_Agn_info);

                List<Placemark>[] ListPlcmarks = Get_ListPlacemark_from_AGNobject(List_AGNobj);
                Folder Folder_ctr = new Folder("Contour Dalles AGN", 0, 1, ListPlcmarks[0]);
                List_fichierkml_folder.Add(Folder_ctr);

                Folder Folder_num = new Folder("Numeros Dalles", 0, 1, ListPlcmarks[1]);
                List_fichierkml_folder.Add(Folder_num);

                Folder_Parent Kml_folder_par = new Folder_Parent(Agn_infodir.Nom_Dossier, 1, 0, List_fichierkml_folder);
                list_Kml_folder_parent.Add(Kml_folder_par);
            }

            Document Kdoc = new Document("AGN MERGE TOOL", 1, list_KmlStyle, list_stylemap, list_Kml_folder_parent);

            string chemin_fichier = path;
            string Stg_texte = Kdoc.toTxt();

            File.WriteAllText(chemin_fichier, Stg_texte);


            // Resets the status bar and appends a completion line to the status form's text box.
            toolStripProgressBar1.Value = 0;
            toolStripStatusLabel1.Text = "";
            frm_status.textBox_status.Text += "Export du fichier Kml terminé\r\n";
            this.Refresh();
        }

        /// <summary>
        /// Opens appPath\work after the export, whatever path was chosen and even when the save
        /// dialog was cancelled.
        /// </summary>
        private void btn_export_kml_map_Click(object sender, EventArgs e)
        {
            toolStripStatusLabel1.Text = "Creation du fichier Kml de la trame des dalles AGN en cours...";

            Create_KML_map();

            Process.Start(appPath + "\\work");


            toolStripStatusLabel1.Text = "";


        }

        /// <summary>
        /// A right click opens the work folder without exporting.
        /// </summary>
        private void btn_export_kml_map_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Process.Start(appPath + "\\work");
            }
        }
    }
}
