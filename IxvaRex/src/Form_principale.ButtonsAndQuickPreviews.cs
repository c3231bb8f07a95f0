/*
 * Event handlers of the main form that drive two tabs: a conversion tab and a mixing tab, each
 * with folder and file checklists, preview picture boxes and an action button. Previews pass
 * shared AGN_objet fields through a fixed chain: AGN_Poly_initial1 holds the loaded data, clones
 * of it go to AGN_Poly_intermed1 and AGN_Poly_en_cours1, and the filters then run on
 * AGN_Poly_en_cours1 before it is drawn. The flags _filtre_doublons_OK, _filtre_building_OK and
 * _chkB_group_OK record which costly steps already ran, so a repeated preview only redoes what a
 * setting changed, and the selection handlers clear these flags whenever a new file is picked. The
 * conversion and mixing buttons relabel themselves "Annuler" while working, and a click that
 * arrives while that label shows asks for confirmation and sets _annuller instead of starting the
 * work again. Toggle buttons show or hide the preference and group windows, placing them to the
 * right of the main form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using AGN_zenreza_Tool;

namespace IxvaRex
{
    public partial class Form_principale : Form
    {

        /// <summary>
        /// Rebuilds the preview for the active tab from data already loaded by the selection
        /// handlers, reusing cached filter results where the flags allow; only tab indices 0 and 1
        /// do anything, so any other tab leaves the handler without effect.
        /// </summary>
        private void btn_preview_Click(object sender, EventArgs e)
        {
            if (tabCtrl_principale.SelectedIndex == 0) //conversion
            {
                // Duplicate filtering runs at most once per loaded file, and only while the
                // preference checkbox is on. It is given AGN_Poly_initial1, then the working copy
                // is re-cloned from that object, and _filtre_building_OK is cleared because the
                // working copy's building list was just replaced and must be filtered again.
                if (!_filtre_doublons_OK && frm_pref.chkB_optimise_doublons.Checked)
                {
                    Filtrage_Doublons(AGN_Poly_initial1);
                    AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_initial1.Clone();
                    _filtre_doublons_OK = true;
                    _filtre_building_OK = false;
                }

                // The building step reruns when it has not run yet or when the preference trackbar
                // differs from slide_build_value. It starts from a fresh copy of the initial
                // building list so the filter is not applied on top of an earlier result, and the
                // filtered list is then copied into AGN_Poly_intermed1.
                if (!_filtre_building_OK || slide_build_value != frm_pref.trkB_Building.Value)
                {
                    AGN_Poly_en_cours1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_initial1.list_GenericBuilding);
                    Filtrage_Building(AGN_Poly_en_cours1);
                    AGN_Poly_intermed1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_en_cours1.list_GenericBuilding);
                    _filtre_building_OK = true;
                }
                // Unlike the cached steps above, these four run on every click against the working
                // copy, with ReplaceGUID last, just before drawing.
                Filtrage_Masque(AGN_Poly_en_cours1);
                Filtrage_Veget(AGN_Poly_en_cours1);
                Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
                ReplaceGUID(AGN_Poly_en_cours1);
                MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);

                // Resets the status strip once the preview is drawn.
                toolStripProgressBar1.Value = 0;
                toolStripStatusLabel1.Text = "";
            }

            if (tabCtrl_principale.SelectedIndex == 1) //mixage
            {
                if (tabCtrl_principale.SelectedIndex == 2) return;
                // Same cached duplicate and building steps as the conversion branch.
                if (!_filtre_doublons_OK && frm_pref.chkB_optimise_doublons.Checked)
                {
                    Filtrage_Doublons(AGN_Poly_initial1);
                    AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_initial1.Clone();
                    _filtre_doublons_OK = true;
                    _filtre_building_OK = false;
                }

                if (!_filtre_building_OK || slide_build_value != frm_pref.trkB_Building.Value)
                {
                    AGN_Poly_en_cours1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_initial1.list_GenericBuilding);
                    Filtrage_Building(AGN_Poly_en_cours1);
                    AGN_Poly_intermed1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_en_cours1.list_GenericBuilding);
                    _filtre_building_OK = true;
                }
                // _chkB_group_OK is false after a new mixing selection. The layered mix is then
                // rebuilt from AGN_fichier_selected, all three slots are refreshed from it, and
                // the working copy is replaced by the result of
                // RUNConversion_2AGNobj_avec_filtre_simple, overwriting the clone made two lines
                // earlier.
                if (!_chkB_group_OK)
                {
                    AGN_Poly_initial1 = Mixage_AGN_par_couches(AGN_fichier_selected);
                    AGN_Poly_intermed1 = (AGN_objet)AGN_Poly_initial1.Clone();
                    AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_initial1.Clone();
                    AGN_valide = true;
                    AGN_Poly_en_cours1 = RUNConversion_2AGNobj_avec_filtre_simple(AGN_Poly_initial1);
                    _chkB_group_OK = true;
                }
                Filtrage_Masque(AGN_Poly_en_cours1);
                Filtrage_Veget(AGN_Poly_en_cours1);
                Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
                ReplaceGUID(AGN_Poly_en_cours1);
                if (tabCtrl_principale.SelectedIndex == 0) MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
                // The combined result goes to the large picture box with frm_Mixage, and each
                // layer object is drawn in its own small box only when its Folder is not null,
                // which skips slots still holding the blank clone set by the selection handler.
                if (tabCtrl_principale.SelectedIndex == 1)
                {
                    Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);
                    if (AGNobj01.Folder != null) Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
                    if (AGNobj02.Folder != null) Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
                    if (AGNobj03.Folder != null) Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
                    if (AGNobj04.Folder != null) Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
                }
                toolStripProgressBar1.Value = 0;
                toolStripStatusLabel1.Text = "";
            }
        }

        /// <summary>
        /// The button acts as both start and cancel. While its text is "Annuler", a click only asks
        /// for confirmation: Yes sets _annuller and logs to the status window, No clears it, and
        /// the handler returns without starting anything. Button2 is the default, so pressing Enter
        /// answers No.
        /// </summary>
        private void Convert_auto_Click(object sender, EventArgs e)
        {
            if (btn_Convert_auto.Text == "Annuler")
            {
                DialogResult dr = MessageBox.Show("Confirmer l'annulation de la Conversion en Cours ?", "Demande d\'Annulation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (dr == DialogResult.Yes)
                {
                    _annuller = true;
                    frm_status.textBox_status.Text += "Conversion annullé\r\n";
                }
                if (dr == DialogResult.No)
                {
                    _annuller = false;
                }
                return;
            }
            // Starting needs a non-empty file list. The label switches to "Annuler" before
            // Convert_AGN2txt_multi runs and goes back to "Conversion", with _annuller cleared,
            // after it returns, so a cancel request lasts only for that one run.
            if (chkListB_Fichiers_Conv.Items.Count != 0 && chkListB_Fichiers_Conv.SelectedIndices != null)
            {
                btn_Convert_auto.Text = "Annuler";
                Convert_AGN2txt_multi(frm_Groupe01);
                frm_status.textBox_status.ScrollToCaret();
                frm_status.textBox_status.Focus();
            }
            // Also reached when the list is empty, so the button is reset either way.
            btn_Convert_auto.Text = "Conversion";
            _annuller = false;
        }

        private void btn_fichier_checkAll_Click(object sender, EventArgs e)
        {
            CheckAll_conv_files();
        }

        /// <summary>
        /// Unchecks every file, resets checked_file_all and refreshes the counter as "checked /
        /// total Fichiers.", for example "0 / 12 Fichiers." after unchecking twelve files.
        /// </summary>
        private void btn_fichier_checkNone_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkListB_Fichiers_Conv.Items.Count; i++)
            {
                chkListB_Fichiers_Conv.SetItemChecked(i, false);
            }
            checked_file_all = false;
            lbl_nb_fichiers.Text = chkListB_Fichiers_Conv.CheckedItems.Count + " / " + chkListB_Fichiers_Conv.Items.Count + " Fichiers.";
        }

        /// <summary>
        /// Checks every folder, reuses the file check-all handler, and then lets MAJ_fichiers_conv
        /// rebuild the file list from rep_en_cours.
        /// </summary>
        private void btn_dossier_checkAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkListB_Dossier_Conv.Items.Count; i++)
            {
                chkListB_Dossier_Conv.SetItemChecked(i, true);
            }
            this.btn_fichier_checkAll_Click(btn_dossier_checkAll, e);
            MAJ_fichiers_conv(rep_en_cours);
        }

        /// <summary>
        /// Empties the file list and sets its counter to "0 / 0 Fichiers." first, then unchecks
        /// each folder, calling MAJ_fichiers_conv after each one; with no folders the file list
        /// simply stays empty.
        /// </summary>
        private void btn_dossier_checkNone_Click(object sender, EventArgs e)
        {
            chkListB_Fichiers_Conv.Items.Clear();
            checked_file_all = false;
            lbl_nb_fichiers.Text = chkListB_Fichiers_Conv.CheckedItems.Count + " / " + chkListB_Fichiers_Conv.Items.Count + " Fichiers.";
            for (int i = 0; i < chkListB_Dossier_Conv.Items.Count; i++)
            {
                chkListB_Dossier_Conv.SetItemChecked(i, false);
                MAJ_fichiers_conv(rep_en_cours);
            }
        }


        private void btn_purge_Click(object sender, EventArgs e)
        { Purge(true); }

        /// <summary>
        /// Toggles the preferences window, with frm_pref_open tracking whether it is shown. When
        /// shown, it is placed 12 pixels to the right of the main form and aligned with its top.
        /// </summary>
        private void btn_parametres_Click(object sender, EventArgs e)
        {
            if (frm_pref_open)
            {
                frm_pref.Hide();
                frm_pref_open = false;
            }
            else
            {
                frm_pref_open = true;
                frm_pref.Location = new Point(this.Location.X + this.Width + 12, this.Location.Y);
                frm_pref.Show();
            }
        }

        /// <summary>
        /// Moves the selected folder entry from the first mixing list to the end of the second,
        /// carrying over its checked state, then refreshes the mix file list. Nothing happens when
        /// no entry is selected (index -1). The item and its check state are read before RemoveAt,
        /// which would otherwise drop the entry and shift the indices.
        /// </summary>
        private void bnt_mixage_1to2_Click(object sender, EventArgs e)
        {
            int index_object = this.chkListB_Dossier_Mixage01.SelectedIndex;
            if (index_object == -1) return;
            this.chkListB_Dossier_Mixage02.Items.Add(this.chkListB_Dossier_Mixage01.Items[index_object]);
            if (chkListB_Dossier_Mixage01.GetItemChecked(index_object))
            {
                int idx = this.chkListB_Dossier_Mixage02.Items.Count - 1;
                this.chkListB_Dossier_Mixage02.SetItemChecked(idx, true);
            }
            this.chkListB_Dossier_Mixage01.Items.RemoveAt(index_object);
            MAJ_fichiers_mix(rep_dalle);
        }

        /// <summary>
        /// Mirror of the handler above, moving an entry from the second list to the first.
        /// </summary>
        private void bnt_mixage_2to1_Click(object sender, EventArgs e)
        {
            int index_object = this.chkListB_Dossier_Mixage02.SelectedIndex;
            if (index_object == -1) return;
            this.chkListB_Dossier_Mixage01.Items.Add(this.chkListB_Dossier_Mixage02.Items[index_object]);
            if (chkListB_Dossier_Mixage02.GetItemChecked(index_object))
            {
                int idx = this.chkListB_Dossier_Mixage01.Items.Count - 1;
                this.chkListB_Dossier_Mixage01.SetItemChecked(idx, true);
            }
            this.chkListB_Dossier_Mixage02.Items.RemoveAt(index_object);
            MAJ_fichiers_mix(rep_dalle);
        }
        /// <summary>
        /// Toggles group window 01, placing it right of the main form and below the preferences
        /// window with a 15-pixel gap. For example, a form at (100, 50) with width 800 and a
        /// preferences window 400 high puts it at (912, 465).
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (frm_Groupe_open_01)
            {
                frm_Groupe01.Hide();
                frm_Groupe_open_01 = false;
            }
            else
            {
                frm_Groupe_open_01 = true;
                frm_Groupe01.Location = new Point(this.Location.X + this.Width + 12, this.Location.Y + frm_pref.Height + 15);
                frm_Groupe01.Show();
            }
        }

        /// <summary>
        /// Refreshes the mix file list from rep_dalle.
        /// </summary>
        private void button4_Click_1(object sender, EventArgs e)
        {
            MAJ_fichiers_mix(rep_dalle);
        }

        /// <summary>
        /// Checks every folder in the first mixing list, refreshes the file list, then sets
        /// checked_file_all_mix01.
        /// </summary>
        private void btn_mix_dossier_checkall_01_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkListB_Dossier_Mixage01.Items.Count; i++)
            {
                chkListB_Dossier_Mixage01.SetItemChecked(i, true);
            }
            MAJ_fichiers_mix(rep_dalle);
            checked_file_all_mix01 = true;
        }

        /// <summary>
        /// Unchecks every folder in the first mixing list, refreshes, then clears
        /// checked_file_all_mix01.
        /// </summary>
        private void btn_mix_dossier_checkNone_01_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkListB_Dossier_Mixage01.Items.Count; i++)
            {
                this.chkListB_Dossier_Mixage01.SetItemChecked(i, false);
            }
            MAJ_fichiers_mix(rep_dalle);
            checked_file_all_mix01 = false;
        }

        /// <summary>
        /// Same as the first list's check-all handler, for the second list and
        /// checked_file_all_mix02.
        /// </summary>
        private void btn_mix_dossier_checkall_02_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkListB_Dossier_Mixage02.Items.Count; i++)
            {
                chkListB_Dossier_Mixage02.SetItemChecked(i, true);
            }
            MAJ_fichiers_mix(rep_dalle);
            checked_file_all_mix02 = true;
        }

        /// <summary>
        /// Unchecks every folder in the second mixing list, refreshes, then clears
        /// checked_file_all_mix02.
        /// </summary>
        private void btn_mix_dossier_checkNone_02_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkListB_Dossier_Mixage02.Items.Count; i++)
            {
                this.chkListB_Dossier_Mixage02.SetItemChecked(i, false);
            }
            MAJ_fichiers_mix(rep_dalle);
            checked_file_all_mix02 = false;
        }

        private void btn_check_all_mix_Click(object sender, EventArgs e)
        {
            CheckAll_mix_files();
        }

        /// <summary>
        /// Unchecks every mix file and updates lbl_nb_fichiers_mix. It clears checked_file_all, the
        /// same flag the conversion uncheck handler clears.
        /// </summary>
        private void btn_check_none_mix_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkListB_Fichiers_Mixage.Items.Count; i++)
            {
                chkListB_Fichiers_Mixage.SetItemChecked(i, false);
            }
            checked_file_all = false;
            lbl_nb_fichiers_mix.Text = chkListB_Fichiers_Mixage.CheckedItems.Count + " / " + chkListB_Fichiers_Mixage.Items.Count + " Fichiers.";
        }

        /// <summary>
        /// Toggles group window 02, placing it 12 pixels right of group window 01 at the same
        /// height, so the two group windows sit side by side under the preferences window.
        /// </summary>
        private void btn_mix_dossier_param_02_Click(object sender, EventArgs e)
        {
            if (frm_Groupe_open_02)
            {
                frm_Groupe02.Hide();
                frm_Groupe_open_02 = false;
            }
            else
            {
                frm_Groupe_open_02 = true;
                frm_Groupe02.Location = new Point(frm_Groupe01.Location.X + frm_Groupe01.Width + 12, this.Location.Y + frm_pref.Height + 15);
                frm_Groupe02.Show();
            }
        }

        /// <summary>
        /// Same toggle as button4_Click, sharing frm_Groupe_open_01, so either button hides a
        /// window the other showed.
        /// </summary>
        private void btn_mix_dossier_param_01_Click(object sender, EventArgs e)
        {
            if (frm_Groupe_open_01)
            {
                frm_Groupe01.Hide();
                frm_Groupe_open_01 = false;
            }
            else
            {
                frm_Groupe_open_01 = true;
                frm_Groupe01.Location = new Point(this.Location.X + this.Width + 12, this.Location.Y + frm_pref.Height + 15);
                frm_Groupe01.Show();
            }
        }

        /// <summary>
        /// Runs AGN2AGNObject2TXT_auto directly, with no cancel handling.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            AGN2AGNObject2TXT_auto();
        }


        /// <summary>
        /// Same start and cancel pattern as Convert_auto_Click. Here starting needs at least one
        /// checked mix file, and the status strip is reset after MixageAGNChecked_and_write2AGN
        /// returns.
        /// </summary>
        private void btn_mixage_Click(object sender, EventArgs e)
        {
            if (btn_mixage.Text == "Annuler")
            {
                DialogResult dr = MessageBox.Show("Confirmer l'annulation du Mixage en Cours ?", "Demande d\'Annulation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (dr == DialogResult.Yes)
                {
                    _annuller = true;
                    frm_status.textBox_status.Text += "Mixage annullé\r\n";
                }
                if (dr == DialogResult.No)
                {
                    _annuller = false;
                }
                return;
            }
            if (chkListB_Fichiers_Mixage.Items.Count > 0 && chkListB_Fichiers_Mixage.CheckedItems.Count > 0)
            {
                btn_mixage.Text = "Annuler";

                MixageAGNChecked_and_write2AGN();
                frm_status.textBox_status.ScrollToCaret();
                frm_status.textBox_status.Focus();
                toolStripProgressBar1.Value = 0;
                toolStripStatusLabel1.Text = "";
            }
            btn_mixage.Text = "Mixage";
            _annuller = false;
        }

        private void btn_folder_convert_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right click does anything: it opens appPath\rep_convert through
            // Process.Start, which hands the directory path to the shell.
            if (e.Button == MouseButtons.Right) System.Diagnostics.Process.Start(appPath + "\\" + rep_convert);
        }

        private void btn_folder_mixage_MouseDown(object sender, MouseEventArgs e)
        {
            // Same right-click behaviour for the rep_merge folder.
            if (e.Button == MouseButtons.Right) System.Diagnostics.Process.Start(appPath + "\\" + rep_merge);
        }

        /// <summary>
        /// Loads the file selected in the conversion list and draws its previews. With nothing
        /// selected, it marks the data invalid and shows placeholder images. Otherwise it resets
        /// the working objects and every filter flag so the next btn_preview_Click recomputes
        /// everything, finds the matching entry, makes sure its "an.txt" text file exists, builds
        /// AGN_Poly_initial1 from it and runs the filter chain.
        /// </summary>
        private void MAJ_Aff_preview_Conv_rapide()
        {
            if (this.chkListB_Fichiers_Conv.SelectedItem == null)
            {
                AGN_valide = false;
                this.pictB_preview_finale.CreateGraphics().Clear(Color.White);
                this.pictB_preview_avant.Image = Properties.Resources.no_agn_small;
                this.pictB_Masque.Image = Properties.Resources.no_agn_small;
                pictB_preview_finale.Image = Properties.Resources.no_agn_big;
                this.Refresh();
                return;
            }
            // Blanks all shared objects from one empty AGN_objet, so nothing from the previous
            // file remains if a later step returns early.
            AGN_objet AGN_Poly_null = new AGN_objet();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_Poly_intermed1 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_Masque = (AGN_objet)AGN_Poly_null.Clone();
            AGN_par_dossier AGN_sel = new AGN_par_dossier();
            _filtre_veget_applique = false;
            _filtre_building_OK = false;
            _filtre_doublons_OK = false;
            AGN_valide = false;

            Initilisation_pictb();
            AGN_sel.List_Dossiers = new List<string>();
            // The entry is matched on index_chklist rather than on the item text, and the null
            // check on Nom_Court just below ends the method when no entry gave a name.
            foreach (AGN_par_dossier agn_fich in list_Fichiers_AGN_en_cours)
            {
                if (agn_fich.index_chklist == this.chkListB_Fichiers_Conv.SelectedIndex)
                {
                    AGN_sel = agn_fich;
                    AGN_sel.List_Dossiers = agn_fich.List_Dossiers;
                    break;
                }
            }
            if (AGN_sel.Nom_Court == null) return;
            // The text file path is appPath\work\<Dossier_pal>\<first
            // folder>\txt\<Nom_Court>an.txt. For example, Nom_Court "abc" in folder "d1" under "p"
            // gives ...\work\p\d1\txt\abcan.txt. Only the first entry of List_Dossiers is used.
            string agn_repertoire = appPath + "\\work\\" + AGN_sel.Dossier_pal + "\\" + AGN_sel.List_Dossiers[0] + "\\txt";
            // When the text file is missing, placeholders are shown while
            // AGN2AGNObject2TXT_auto_mono generates it from the List_AGN_info_mono item at the
            // selected list position, which is a positional lookup unlike the index_chklist match
            // above.
            if (!File.Exists(agn_repertoire + "\\" + AGN_sel.Nom_Court + "an.txt"))
            {
                this.pictB_preview_finale.Image = Properties.Resources.no_agn_big;
                this.pictB_preview_avant.Image = Properties.Resources.no_agn_small;
                this.Refresh();
                int index = this.chkListB_Fichiers_Conv.SelectedIndices[0];
                string nomcourt_agn = List_AGN_info_mono[index].Nom_Court;
                string dossier_agn = List_AGN_info_mono[index].Dossier_pal;
                string dossiers_agn = List_AGN_info_mono[index].Dossiers_uniq;
                AGN2AGNObject2TXT_auto_mono(nomcourt_agn, dossiers_agn, dossier_agn);
                this.chkListB_Fichiers_Conv.Focus();
            }
            // A file that exists but fails Test_txt_Ok is generated again in the same way. This
            // check also runs right after the missing-file branch has produced a new file.
            if (!Test_txt_Ok(agn_repertoire + "\\" + AGN_sel.Nom_Court + "an.txt"))
            {
                int index = this.chkListB_Fichiers_Conv.SelectedIndices[0];
                string nomcourt_agn = List_AGN_info_mono[index].Nom_Court;
                string dossier_agn = List_AGN_info_mono[index].Dossier_pal;
                string dossiers_agn = List_AGN_info_mono[index].Dossiers_uniq;
                AGN2AGNObject2TXT_auto_mono(nomcourt_agn, dossiers_agn, dossier_agn);
                this.chkListB_Fichiers_Conv.Focus();

            }
            // The two default GUIDs are read from the form's text boxes through GetGuid and passed
            // to the constructor. Two clones of the initial object then become the intermediate
            // and working copies that btn_preview_Click reuses.
            AGN_Poly_initial1 = new AGN_objet(AGN_sel.Nom_Court + "an.txt", agn_repertoire, AGN_sel.List_Dossiers[0], GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));
            AGN_Poly_intermed1 = (AGN_objet)AGN_Poly_initial1.Clone();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_initial1.Clone();
            AGN_valide = true;
            this.pictB_preview_avant.CreateGraphics().Clear(Color.White);
            this.pictB_preview_finale.CreateGraphics().Clear(Color.White);
            Affichage_mini_picture_AGN(this.pictB_preview_avant, AGN_Poly_initial1, true, true, true, true, true, true);
            // A mask is used only when a file named Nom_Long exists in appPath\rep_masque. Its
            // text version under work\rep_masque\txt is generated on demand and loaded into
            // AGN_Masque, which Filtrage_Masque reads.
            if (File.Exists(appPath + "\\" + rep_masque + "\\" + AGN_sel.Nom_Long))
            {
                string agn_repertoire_masque = appPath + "\\work\\" + rep_masque;
                if (!File.Exists(agn_repertoire_masque + "\\txt\\" + AGN_sel.Nom_Court + "an.txt")) AGN2AGNObject2TXT_auto_mono(AGN_sel.Nom_Court, "", rep_masque);
                AGN_Masque = new AGN_objet(AGN_sel.Nom_Court + "an.txt", agn_repertoire_masque + "\\txt", "Masque\\" + AGN_sel.Dossier_pal, GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));
                this.pictB_Masque.CreateGraphics().Clear(Color.White);
                Affichage_mini_picture_AGN(this.pictB_Masque, AGN_Masque, true, true, true, true, true, true);
            }
            else this.pictB_Masque.Image = Properties.Resources.no_agn_small;
            // The filter chain runs only when the working copy has a Folder. Here the order is
            // Veget, BuildingOnVeget, then Masque, which differs from the order used in
            // btn_preview_Click.
            if (AGN_Poly_en_cours1.Folder != null)
            {
                Filtrage_Veget(AGN_Poly_en_cours1);
                Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
                Filtrage_Masque(AGN_Poly_en_cours1);
                ReplaceGUID(AGN_Poly_en_cours1);
                MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
            }
        }

        /// <summary>
        /// Variant of MAJ_Aff_preview_Conv_rapide that reads the source file itself, at
        /// appPath\&lt;Dossier_pal&gt;\&lt;first folder&gt;\&lt;Nom_Long&gt;, through
        /// AGNFile2AGNobj_by_arno instead of requiring a text file first. Its empty-selection
        /// branch leaves AGN_valide unchanged.
        /// </summary>
        private void MAJ_Aff_preview_Conv_rapide_New()
        {
            if (this.chkListB_Fichiers_Conv.SelectedItem == null)
            {
                this.pictB_preview_finale.CreateGraphics().Clear(Color.White);
                this.pictB_preview_avant.Image = Properties.Resources.no_agn_small;
                this.pictB_Masque.Image = Properties.Resources.no_agn_small;
                pictB_preview_finale.Image = Properties.Resources.no_agn_big;
                this.Refresh();
                return;
            }
            AGN_objet AGN_Poly_null = new AGN_objet();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_Poly_intermed1 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_Masque = (AGN_objet)AGN_Poly_null.Clone();
            AGN_par_dossier AGN_sel = new AGN_par_dossier();
            _filtre_veget_applique = false;
            _filtre_building_OK = false;
            _filtre_doublons_OK = false;
            AGN_valide = false;

            Initilisation_pictb();
            AGN_sel.List_Dossiers = new List<string>();
            foreach (AGN_par_dossier agn_fich in list_Fichiers_AGN_en_cours)
            {
                if (agn_fich.index_chklist == this.chkListB_Fichiers_Conv.SelectedIndex)
                {
                    AGN_sel = agn_fich;
                    AGN_sel.List_Dossiers = agn_fich.List_Dossiers;
                    break;
                }
            }
            if (AGN_sel.Nom_Court == null) return;
            string agn_repertoire = appPath + "\\work\\" + AGN_sel.Dossier_pal + "\\" + AGN_sel.List_Dossiers[0] + "\\txt";
            string fichier_entree = appPath + "\\" + AGN_sel.Dossier_pal + "\\" + AGN_sel.List_Dossiers[0]+"\\"+AGN_sel.Nom_Long;
            AGN_Poly_initial1 = AGNFile2AGNobj_by_arno(fichier_entree);
            // A null Location is taken as a failed parse, and AGN2AGNObject2TXT_Fs9_mono supplies
            // the object instead.
            if (AGN_Poly_initial1.Location == null){
                AGN_Poly_initial1 = AGN2AGNObject2TXT_Fs9_mono(AGN_sel);
            }
            AGN_Poly_intermed1 = (AGN_objet)AGN_Poly_initial1.Clone();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_initial1.Clone();
            AGN_valide = true;
            this.pictB_preview_avant.CreateGraphics().Clear(Color.White);
            this.pictB_preview_finale.CreateGraphics().Clear(Color.White);
            Affichage_mini_picture_AGN(this.pictB_preview_avant, AGN_Poly_initial1, true, true, true, true, true, true);
            if (File.Exists(appPath + "\\" + rep_masque + "\\" + AGN_sel.Nom_Long))
            {
                string agn_repertoire_masque = appPath + "\\work\\" + rep_masque;
                if (!File.Exists(agn_repertoire_masque + "\\txt\\" + AGN_sel.Nom_Court + "an.txt")) AGN2AGNObject2TXT_auto_mono(AGN_sel.Nom_Court, "", rep_masque);
                AGN_Masque = new AGN_objet(AGN_sel.Nom_Court + "an.txt", agn_repertoire_masque + "\\txt", "Masque\\" + AGN_sel.Dossier_pal, GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));
                this.pictB_Masque.CreateGraphics().Clear(Color.White);
                Affichage_mini_picture_AGN(this.pictB_Masque, AGN_Masque, true, true, true, true, true, true);
            }
            else this.pictB_Masque.Image = Properties.Resources.no_agn_small;
            // Gated on Location rather than Folder, matching the parse check above.
            if (AGN_Poly_en_cours1.Location != null)
            {
                Filtrage_Veget(AGN_Poly_en_cours1);
                Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
                Filtrage_Masque(AGN_Poly_en_cours1);
                ReplaceGUID(AGN_Poly_en_cours1);
                MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
            }
        }

        /// <summary>
        /// Prepares the mixing preview for the selected mix file. It copies the fields of the entry
        /// whose Nom_Court equals the selected text into AGN_fichier_selected, generates any
        /// missing per-folder text file, loads up to four layer objects, builds the combined object
        /// with Mixage_AGN_par_couches, runs RUNConversion_2AGNobj_avec_filtre_simple and draws
        /// every result. Clearing _chkB_group_OK with the other flags makes btn_preview_Click
        /// rebuild the mix later.
        /// </summary>
        private void MAJ_aff_preview_Mixage_rapide()
        {
            if (this.chkListB_Fichiers_Mixage.SelectedItem == null)
            {
                {
                    pictB_preview_mix01.Image = Properties.Resources.no_agn_small2;
                    pictB_preview_mix02.Image = Properties.Resources.no_agn_small2;
                    pictB_preview_mix03.Image = Properties.Resources.no_agn_small2;
                    pictB_preview_mix04.Image = Properties.Resources.no_agn_small2;
                    pictB_previewmixage.Image = Properties.Resources.no_agn_big;
                }
                return;
            }
            AGN_objet AGN_Poly_null = new AGN_objet();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_Poly_intermed1 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_null.Clone();
            AGNobj01 = (AGN_objet)AGN_Poly_null.Clone();
            AGNobj02 = (AGN_objet)AGN_Poly_null.Clone();
            AGNobj03 = (AGN_objet)AGN_Poly_null.Clone();
            AGNobj04 = (AGN_objet)AGN_Poly_null.Clone();
            AGN_par_dossier AgnFich = new AGN_par_dossier();
            _filtre_veget_applique = false;
            _filtre_building_OK = false;
            _filtre_doublons_OK = false;
            _chkB_group_OK = false;
            AGN_valide = false;
            Initilisation_pictb();
            // The folder list is reset first, so when no entry matches, the per-folder loops below
            // run zero times.
            AGN_fichier_selected.List_Dossiers = new List<string>();
            for (int i = 0; i < list_AGN_par_dossier_chkBlist_mix.Count; i++)
            {
                if (list_AGN_par_dossier_chkBlist_mix[i].Nom_Court == this.chkListB_Fichiers_Mixage.SelectedItem.ToString())
                {
                    AGN_fichier_selected.Dossier_pal = list_AGN_par_dossier_chkBlist_mix[i].Dossier_pal;
                    AGN_fichier_selected.index_chklist = list_AGN_par_dossier_chkBlist_mix[i].index_chklist;
                    AGN_fichier_selected.Nom_Court = list_AGN_par_dossier_chkBlist_mix[i].Nom_Court;
                    AGN_fichier_selected.Nom_Long = list_AGN_par_dossier_chkBlist_mix[i].Nom_Long;
                    // ToList gives AGN_fichier_selected its own list instead of sharing the
                    // entry's list.
                    AGN_fichier_selected.List_Dossiers = list_AGN_par_dossier_chkBlist_mix[i].List_Dossiers.ToList<string>();
                    break;
                }
            }
            // Each folder of the entry has its own text file under
            // work\<Dossier_pal>\<folder>\txt, and any missing one is generated before the layers
            // are loaded.
            for (int i = 0; i < AGN_fichier_selected.List_Dossiers.Count; i++)
            {
                string agn_repertoire = appPath + "\\work\\" + AGN_fichier_selected.Dossier_pal + "\\" + AGN_fichier_selected.List_Dossiers[i] + "\\txt";
                if (!File.Exists(agn_repertoire + "\\" + AGN_fichier_selected.Nom_Court + "an.txt"))
                {
                    string nomcourt_agn = AGN_fichier_selected.Nom_Court;
                    string dossier_agn = AGN_fichier_selected.Dossier_pal;
                    string dossiers_agn = AGN_fichier_selected.List_Dossiers[i];
                    AGN2AGNObject2TXT_auto_mono(nomcourt_agn, dossiers_agn, dossier_agn);
                    this.chkListB_Fichiers_Mixage.Focus();
                }
            }
            // Only the first four folders get a layer slot and a small preview. For example, three
            // folders fill AGNobj01 to AGNobj03, while AGNobj04 stays the blank clone and is
            // skipped when drawing.
            if (AGN_fichier_selected.List_Dossiers.Count > 0) AGNobj01 = Get_AGNobj_fromAGN_par_dossier(AGN_fichier_selected, 0);
            if (AGN_fichier_selected.List_Dossiers.Count > 1) AGNobj02 = Get_AGNobj_fromAGN_par_dossier(AGN_fichier_selected, 1);
            if (AGN_fichier_selected.List_Dossiers.Count > 2) AGNobj03 = Get_AGNobj_fromAGN_par_dossier(AGN_fichier_selected, 2);
            if (AGN_fichier_selected.List_Dossiers.Count > 3) AGNobj04 = Get_AGNobj_fromAGN_par_dossier(AGN_fichier_selected, 3);
            AGN_Poly_initial1 = Mixage_AGN_par_couches(AGN_fichier_selected);
            AGN_Poly_intermed1 = (AGN_objet)AGN_Poly_initial1.Clone();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_initial1.Clone();
            AGN_valide = true;
            AGN_Poly_en_cours1 = RUNConversion_2AGNobj_avec_filtre_simple(AGN_Poly_initial1);
            if (AGNobj01.Folder != null) Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
            if (AGNobj02.Folder != null) Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
            if (AGNobj03.Folder != null) Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
            if (AGNobj04.Folder != null) Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
            Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);

        }

        /// <summary>
        /// Picking a folder rebuilds the file list from rep_en_cours, reloads the quick preview for
        /// whatever file selection remains, and then updates the counter label.
        /// </summary>
        private void chkListB_Dossier_Conv_SelectedIndexChanged(object sender, EventArgs e)
        {
            MAJ_fichiers_conv(rep_en_cours);
            MAJ_Aff_preview_Conv_rapide();
            lbl_nb_fichiers.Text = chkListB_Fichiers_Conv.CheckedItems.Count + " / " + chkListB_Fichiers_Conv.Items.Count + " Fichiers.";
        }
    }
}
