/*
 * Loads the AGN scenery data of several folders, merges it layer by layer into one object, filters
 * it, and writes it as text that is then converted to AGN output. Mixage_AGN_par_couches loads
 * each folder with the inclusion settings of its group. It draws the layers in turn onto a preview
 * bitmap and concatenates their element lists onto a clone of the first layer. The filter
 * pipelines and RUNConversion share form state: AGN_Poly_en_cours1, AGN_Poly_initial1 and
 * AGN_Poly_intermed1, the _filtre_doublons_OK and _filtre_building_OK flags, and the _annuller
 * cancel flag. Each output step calls Write2txt before the txt2AGN conversion that reads the
 * resulting "an.txt" file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using AGN_zenreza_Tool;

namespace IxvaRex
{
    public partial class Form_principale : Form
    {
        // Mixage

        private  AGN_objet Mixage_AGN_par_couches(AGN_par_dossier AGN_par_dossier_en_cours)
        {
            // One loaded object per folder, in List_Dossiers order. Index 0 matters twice: it is
            // drawn first with nothing to compare against, and it is the base clone for the merge.
            // If List_Dossiers is empty, the list stays empty and list[0] below throws
            // ArgumentOutOfRangeException.
            List<AGN_objet> list = new List<AGN_objet>();
            Form_Groupe_Pref frm_Groupe = new Form_Groupe_Pref();
            // Both variables point at the same new form instance. Reassigning frm_Groupe later
            // only moves that reference, so frm_Groupe_defaut keeps pointing at the fresh form for
            // the reset at the top of each pass.
            Form_Groupe_Pref frm_Groupe_defaut = frm_Groupe;
            // Each folder takes the preference group whose checked list holds it. If it is in both
            // lists, group 02 wins because it is tested last. If it is in neither, it takes the
            // default form, as frm_Groupe is reset for each folder.
            for (int t1 = 0; t1 < AGN_par_dossier_en_cours.List_Dossiers.Count; t1++)
            {
                frm_Groupe = frm_Groupe_defaut;
                // The scan runs over Items, not CheckedItems, so a folder counts as a member of
                // the group whenever it is listed, whether or not its box is ticked.
                for (int gr1 = 0; gr1 < chkListB_Dossier_Mixage01.Items.Count; gr1++)
                {
                    // object.Equals gives value equality for types that override Equals; two
                    // strings with the same text therefore match.
                    if (object.Equals(chkListB_Dossier_Mixage01.Items[gr1], AGN_par_dossier_en_cours.List_Dossiers[t1]))
                    {
                        frm_Groupe = frm_Groupe01;
                    }
                }

                for (int gr2 = 0; gr2 < chkListB_Dossier_Mixage02.Items.Count; gr2++)
                {
                    if (object.Equals(chkListB_Dossier_Mixage02.Items[gr2], AGN_par_dossier_en_cours.List_Dossiers[t1]))
                    {
                        frm_Groupe = frm_Groupe02;
                    }
                }

                // Loads folder t1 and empties the element lists that the chosen group excludes.
                // The call also overwrites AGN_Poly_en_cours1 and AGN_Poly_initial1, so after the
                // loop they hold clones of the last folder only.
                AGN_objet AGNtemp = RUNConversion_2AGNobj_sans_filtre(AGN_par_dossier_en_cours, t1, frm_Groupe);

                list.Add(AGNtemp);
            }

            Color blanc = Color.FromArgb(255, 255, 255);
            Color noir = Color.FromArgb(0, 0, 0);
            Brush myBrush = new SolidBrush(noir);


            // int.Parse throws FormatException if the resolution box does not hold an integer. The
            // bitmap is one pixel larger than the resolution on each side, so indices 0 through
            // resolution are all valid; for example, 512 gives a 513 by 513 image.
            int resolution = int.Parse(frm_pref.txtB_resolution.Text);
            Bitmap preview = new Bitmap(resolution + 1, resolution + 1, PixelFormat.Format24bppRgb);
            Graphics myGraph = Graphics.FromImage(preview);
            // Starts from a white background, so only the lines drawn by the layers differ from
            // white.
            myGraph.Clear(blanc);
            // The first layer is drawn as is, without the Trie_OnBitmap pass that the later layers
            // get.
            preview = AddAGNLigne2bitmap(list[0], preview, true, false, true, true, false, true);
            for (int i = 1; i < list.Count; i++)
            {
                // Trie_OnBitmap gets the bitmap while it holds only the earlier layers, because
                // layer i is drawn onto it only on the next line. Swapping the two calls would let
                // the layer see its own lines. For three folders, layer 1 sees layer 0, and layer
                // 2 sees layers 0 and 1.
                list[i].Trie_OnBitmap(preview, resolution);
                // The same drawing flags are used for every layer, so the drawing itself does not
                // separate the layers on the preview.
                preview = AddAGNLigne2bitmap(list[i], preview, true, false, true, true, false, true);
            }

            AGN_objet listage_complet = new AGN_objet();
            // The object created on the line above is replaced at once. The merge result is based
            // on the clone of the first layer, so it takes that layer's other properties, such as
            // Location.
            listage_complet = (AGN_objet)list[0].Clone();
            for (int cp_agn = 1; cp_agn < list.Count; cp_agn++)
            {
                // AddRange appends after the existing entries, so the element order follows layer
                // order. For example, folders with 2, 3 and 1 generic buildings give 6 buildings:
                // first layer 0's, then layer 1's, then layer 2's.
                listage_complet.list_GenericBuilding.AddRange(list[cp_agn].list_GenericBuilding);
                listage_complet.list_LibraryObject.AddRange(list[cp_agn].list_LibraryObject);
                listage_complet.list_PolyBuilding.AddRange(list[cp_agn].list_PolyBuilding);
                listage_complet.list_PolyVegetation.AddRange(list[cp_agn].list_PolyVegetation);
                listage_complet.list_RectangularVegetation.AddRange(list[cp_agn].list_RectangularVegetation);
                listage_complet.list_RowHouse.AddRange(list[cp_agn].list_RowHouse);
            }

            return (listage_complet);
        }

        // RUN Conversion
        private AGN_objet Get_AGNobj_fromAGN_par_dossier(AGN_par_dossier AGN_par_dossier_en_cours, int index_dossier)
        {
            // Builds the path appPath\work\<Dossier_pal>\<folder>\txt and reads the file
            // "<Nom_Court>an.txt" there. The default GUIDs are taken from the text boxes through
            // GetGuid. Unlike RUNConversion_2AGNobj_sans_filtre, this path uses Dossier_pal rather
            // than rep_dalle, and no group settings are applied.
            string AGNlocation = appPath + @"\work\" + AGN_par_dossier_en_cours.Dossier_pal +  @"\" + AGN_par_dossier_en_cours.List_Dossiers[index_dossier] + @"\txt";
            AGN_objet AGN_obj = new AGN_objet(AGN_par_dossier_en_cours.Nom_Court + "an.txt", AGNlocation, AGN_par_dossier_en_cours.List_Dossiers[index_dossier], GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));
            return (AGN_obj);
        }

        /// <summary>
        /// Full mixing run: merge the layers, apply every enabled filter and replacement, then
        /// write the mixed AGN output. The calls must run in this order, because each step consumes
        /// the object returned by the one before.
        /// </summary>
        private void Mixage_AGN_filtre_complet_2AGN(AGN_par_dossier AGN_par_dossier_en_cours)
        {
            AGN_objet AGNtemp = new AGN_objet();
            AGNtemp = Mixage_AGN_par_couches(AGN_par_dossier_en_cours);
            AGNtemp = RUNConversion_2AGNobj_avec_filtre_complet(AGNtemp);
            AGNobj2AGN_mixage(AGNtemp);
        }

        private void AGNobj2AGN_mixage(AGN_objet AGNobj_final)
        {
            // Mixed output keeps its intermediate text under work\Mixage\txt and sends the final
            // result to the Mixage folder under appPath.
            string outputFolder_txt = appPath + @"\work\Mixage\txt";
            string outputFolder02 = appPath + @"\Mixage";
            // Each checked output format writes its own text variant into the same text folder
            // before the single conversion call below.
            if (frm_pref.rdB_out_FS9.Checked == true)
            {
                AGNobj_final.Write2txt(outputFolder_txt, "FS9");

            }

            if (frm_pref.rdB_out_FSX.Checked == true)
            {
                AGNobj_final.Write2txt(outputFolder_txt, "FSX");

            }
            // The input name comes from the Location of the merged object, which was taken from
            // the clone of the first layer. The conversion therefore reads the text file named
            // after that layer.
            txt2AGN_convert_chem(AGNobj_final.Location + "an.txt", outputFolder_txt, outputFolder02);
        }

        /// <summary>
        /// Preview of the mix. It uses the simple filter pipeline, so duplicate, building and FS9
        /// data steps are not applied, and it always displays with the settings of frm_Groupe01.
        /// </summary>
        private void AGNobj2pictb(AGN_par_dossier AGN_par_dossier_en_cours)
        {
            AGN_objet AGNtemp = new AGN_objet();
            AGNtemp = Mixage_AGN_par_couches(AGN_par_dossier_en_cours);
            AGNtemp = RUNConversion_2AGNobj_avec_filtre_simple(AGNtemp);
            Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGNtemp, frm_Groupe01);
        }

        /// <summary>
        /// Two modes. With no file checked, it reworks the object held in form state, reusing the
        /// duplicate and building results while they are still valid. Otherwise it loads, filters
        /// and converts each checked file on its own.
        /// </summary>
        private void RUNConversion(Form_Groupe_Pref frm_Groupe)
        {

            if (chkListB_Fichiers_Conv.CheckedItems.Count == 0) // cas filtre sur l'edition
            {
                // DoEvents lets the window process pending clicks, so a cancel can set _annuller;
                // the method then returns before doing any work.
                Application.DoEvents();
                if (_annuller == true) return;
                // Duplicate removal edits AGN_Poly_initial1 itself, then rebuilds the working copy
                // from it. Clearing _filtre_building_OK forces the building step below to run
                // again on the deduplicated data.
                if ((_filtre_doublons_OK == false) && (frm_pref.chkB_optimise_doublons.Checked == true))
                {
                    toolStripStatusLabel1.Text = "Supressions des doublons en cours...";
                    this.Refresh();
                    Filtrage_Doublons(AGN_Poly_initial1);
                    AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_initial1.Clone();
                    _filtre_doublons_OK = true;
                    _filtre_building_OK = false;
                }

                // The building step runs again if it has never run or if the slider value differs
                // from slide_build_value.
                if ((_filtre_building_OK == false) || (slide_build_value != frm_pref.trkB_Building.Value))
                {
                    toolStripStatusLabel1.Text = "Optimisations des Buildings en cours...";
                    this.Refresh();
                    // Restarts from the unfiltered building list of AGN_Poly_initial1, so repeated
                    // runs with a new slider value do not stack on earlier results. The new List
                    // copies the list, not its elements.
                    AGN_Poly_en_cours1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_initial1.list_GenericBuilding);

                    Filtrage_Building(AGN_Poly_en_cours1);

                    // Stores the building result in AGN_Poly_intermed1 as well.
                    AGN_Poly_intermed1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_en_cours1.list_GenericBuilding);
                    _filtre_building_OK = true;
                }


                toolStripStatusLabel1.Text = "Filtres: Masques, Vegetation, Superpositions...";
                this.Refresh();

                // These three filters run on every call, in place on AGN_Poly_en_cours1, and they
                // are not tied to the preference checkboxes as in the file mode.
                Filtrage_Masque(AGN_Poly_en_cours1);
                Filtrage_Veget(AGN_Poly_en_cours1);
                Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
                // The group exclusions and the replacements below act on the clone AGN_final, not
                // on AGN_Poly_en_cours1.
                AGN_objet AGN_final = (AGN_objet)AGN_Poly_en_cours1.Clone();
                if (frm_Groupe.chkB_inclure_Polyvegetation.Checked == false) AGN_final.list_PolyVegetation.Clear();
                if (frm_Groupe.chkB_inclure_RectVegetation.Checked == false) AGN_final.list_RectangularVegetation.Clear();
                if (frm_Groupe.chkB_inclure_GenBuilding.Checked == false) AGN_final.list_GenericBuilding.Clear();
                if (frm_Groupe.chkB_inclure_RowHouse.Checked == false) AGN_final.list_RowHouse.Clear();
                if (frm_Groupe.chkB_inclure_objects.Checked == false) AGN_final.list_LibraryObject.Clear();
                if (frm_Groupe.chkB_inclure_PolyBuilding.Checked == false) AGN_final.list_PolyBuilding.Clear();
                if (frm_pref.chkB_GUID_Rempl.Checked == true)
                {
                    toolStripStatusLabel1.Text = "Remplacement des GUID en cours...";
                    this.Refresh();
                    ReplaceGUID(AGN_final);
                }

                if (frm_pref.chkB_buildheight_manuel.Checked == true)
                {
                    toolStripStatusLabel1.Text = "BuildingHeight manuel...";
                    this.Refresh();
                    ReplaceBuildingHeight_Manuel(AGN_final);
                }
                // FS9 data replacement runs only for FS9 output, after the height step and before
                // the texture steps.
                if (frm_pref.rdB_out_FS9.Checked == true)
                {
                    Replace_FS9_Data(AGN_final);
                }
                if (frm_pref.chkB_GenBuildTexture_manuel.Checked == true)
                {
                    toolStripStatusLabel1.Text = "AGNGenericBuildingTexture manuel...";
                    this.Refresh();
                    ReplaceAGNGenericBuildingTexture_Manuel(AGN_final);
                }
                
                if (frm_pref.chkB_RowHouseTexture_manuel.Checked == true)
                {
                    toolStripStatusLabel1.Text = "AGNRowHouseTexture manuel...";
                    this.Refresh();
                    ReplaceAGNRowHouseTexture_Manuel(AGN_final);
                }
                MAJ_aff_preview_finale(AGN_final, frm_Groupe);

                // The text goes under work\<rep_convert>\<Folder>\txt. The final folder is created
                // if it is missing, because CreateDirectory is skipped only when the folder
                // already exists.
                string outputFolder_txt = appPath + @"\work\" + rep_convert + @"\" + AGN_Poly_en_cours1.Folder + @"\txt";
                string outputFolder99 = appPath + @"\" + rep_convert + @"\" + AGN_Poly_en_cours1.Folder;
                if (System.IO.Directory.Exists(outputFolder99) == false) { System.IO.Directory.CreateDirectory(outputFolder99); }

                if (frm_pref.rdB_out_FS9.Checked == true)
                {
                    AGN_final.Write2txt(outputFolder_txt, "FS9");
                    toolStripStatusLabel1.Text = string.Format("Ecriture du fichier AGN FS9 final dans: {0}  Dalle: {1}", AGN_final.Folder, AGN_final.Location);
                    this.Refresh();
                    // The conversion reads the "an.txt" file that Write2txt has just produced, so
                    // the write must come first.
                    txt2AGN_convert_FS9(AGN_final.Location + "an.txt", AGN_Poly_en_cours1.Folder);
                }

                if (frm_pref.rdB_out_FSX.Checked == true)
                {
                    AGN_final.Write2txt(outputFolder_txt, "FSX");
                    toolStripStatusLabel1.Text = string.Format("Ecriture du fichier AGN FSX final dans: {0}  Dalle: {1}", AGN_final.Folder, AGN_final.Location);
                    this.Refresh();
                    txt2AGN_convert_FSX(AGN_final.Location + "an.txt", AGN_Poly_en_cours1.Folder);
                }
            }
            else   //cas avec fichiers seuls
            {
                // The progress bar counts checked files, and it is advanced once per file before
                // that file is processed.
                toolStripProgressBar1.Maximum = chkListB_Fichiers_Conv.CheckedIndices.Count;
                toolStripProgressBar1.Value = 0;
                int cpt_ok_fsx = 0;
                int cpt_ok_fs9 = 0;
                int cpt_all = 0;
                // CheckedIndices are used as indices into list_Fichiers_AGN_en_cours, so that list
                // must stay in the same order as the checked list box.
                foreach (int current_index in chkListB_Fichiers_Conv.CheckedIndices)
                {
                    Application.DoEvents();
                    // A cancel returns in the middle of the loop, so the summary and the
                    // DeleteAllDir cleanup at the end do not run.
                    if (_annuller == true) return;
                    toolStripStatusLabel1.Text = string.Format("Traitement du fichier: {0} en cours...", list_Fichiers_AGN_en_cours[current_index].Nom_Court);
                    frm_status.textBox_status.Text += "Traitement du fichier: " + list_Fichiers_AGN_en_cours[current_index].Nom_Court + "\r\n";
                    toolStripProgressBar1.Value += 1;
                    this.Refresh();

                    // Only the first folder, List_Dossiers[0], of each file entry is read.
                    string fileAGN_txt = appPath + @"\work\" + rep_dalle + @"\" + list_Fichiers_AGN_en_cours[current_index].List_Dossiers[0] + @"\txt";
                    AGN_objet AGN_obj = new AGN_objet(list_Fichiers_AGN_en_cours[current_index].Nom_Court + "an.txt", fileAGN_txt, list_Fichiers_AGN_en_cours[current_index].List_Dossiers[0], GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));


                    if (frm_Groupe.chkB_inclure_Polyvegetation.Checked == false) AGN_obj.list_PolyVegetation.Clear();
                    if (frm_Groupe.chkB_inclure_RectVegetation.Checked == false) AGN_obj.list_RectangularVegetation.Clear();
                    if (frm_Groupe.chkB_inclure_GenBuilding.Checked == false) AGN_obj.list_GenericBuilding.Clear();
                    if (frm_Groupe.chkB_inclure_RowHouse.Checked == false) AGN_obj.list_RowHouse.Clear();
                    if (frm_Groupe.chkB_inclure_objects.Checked == false) AGN_obj.list_LibraryObject.Clear();
                    if (frm_Groupe.chkB_inclure_PolyBuilding.Checked == false) AGN_obj.list_PolyBuilding.Clear();

                    toolStripStatusLabel1.Text = "Applications des filtres en cours...";
                    frm_status.textBox_status.Text += "Applications des filtres...\r\n";
                    this.Refresh();
                    // The shared state receives copies taken after the group exclusions but before
                    // any filter.
                    AGN_Poly_en_cours1 = (AGN_objet)AGN_obj.Clone();
                    AGN_Poly_initial1 = (AGN_objet)AGN_obj.Clone();


                    // When the vegetation option is on, the vegetation filter runs both before and
                    // after the mask filter.
                    if (frm_pref.chkB_optimise_Veget.Checked == true) Filtrage_Veget(AGN_obj);
                    if (frm_pref.chkB_optimise_Masque.Checked == true) Filtrage_Masque(AGN_obj);
                    if (frm_pref.chkB_optimise_Veget.Checked == true) Filtrage_Veget(AGN_obj);
                    if (frm_pref.chkB_superpos_VegetOnBuilding.Checked == true) Filtrage_BuildingOnVeget(AGN_obj);
                    // In this mode, duplicate and building optimisation run after the mask and
                    // vegetation filters, whereas the edit mode runs them first.
                    if (frm_pref.chkB_optimise_doublons.Checked == true) Filtrage_Doublons(AGN_obj);
                    if (frm_pref.chkB_optimise_Building.Checked == true) Filtrage_Building(AGN_obj);

                    if (frm_pref.chkB_GUID_Rempl.Checked == true) ReplaceGUID(AGN_obj);

                    if (frm_pref.chkB_buildheight_manuel.Checked == true)
                    {
                        ReplaceBuildingHeight_Manuel(AGN_obj);
                    }
                    
                    if (frm_pref.chkB_GenBuildTexture_manuel.Checked == true)
                    {
                        toolStripStatusLabel1.Text = "AGNGenericBuildingTexture manuel...";
                        this.Refresh();
                        ReplaceAGNGenericBuildingTexture_Manuel(AGN_obj);
                    }

                    if (frm_pref.chkB_RowHouseTexture_manuel.Checked == true)
                    {
                        toolStripStatusLabel1.Text = "AGNRowHouseTexture manuel...";
                        this.Refresh();
                        ReplaceAGNRowHouseTexture_Manuel(AGN_obj);
                    }

                    string outputFolder_txt = appPath + @"\work\Convert\" + AGN_obj.Folder + @"\txt";

                    string outputFolder01 = appPath + @"\" + rep_convert + @"\" + AGN_obj.Folder;
                    if (System.IO.Directory.Exists(outputFolder01) == false) { System.IO.Directory.CreateDirectory(outputFolder01); }
                    MAJ_aff_preview_finale(AGN_obj, frm_Groupe);
                    // The text is written under work\Convert, whatever rep_convert holds; the
                    // conversion below reads it through AGN_obj.Location.
                    if (frm_pref.rdB_out_FS9.Checked == true) AGN_obj.Write2txt(appPath + @"\work\Convert\" + AGN_Poly_en_cours1.Folder + @"\txt\", "FS9");
                    if (frm_pref.rdB_out_FSX.Checked == true) AGN_obj.Write2txt(appPath + @"\work\Convert\" + AGN_Poly_en_cours1.Folder + @"\txt\", "FSX");
                    toolStripStatusLabel1.Text = string.Format("Ecriture du fichier: {0} en cours...", list_Fichiers_AGN_en_cours[current_index].Nom_Court);
                    this.Refresh();

                    if (frm_pref.rdB_out_FS9.Checked == true)
                    {
                        try
                        {
                            // Any exception from a conversion is caught: the failure is counted
                            // and the loop moves on to the next file. With both formats checked,
                            // one file can add to cpt_all twice.
                            txt2AGN_convert_FS9(AGN_obj.Location + "an.txt", AGN_obj.Folder);
                            cpt_ok_fs9++;
                        }
                        catch (Exception)
                        {
                            cpt_all++;
                        }
                    }

                    if (frm_pref.rdB_out_FSX.Checked == true)
                    {
                        try
                        {
                            txt2AGN_convert_FSX(AGN_obj.Location + "an.txt", AGN_obj.Folder);
                            cpt_ok_fsx++;
                        }
                        catch (Exception)
                        {
                            cpt_all++;
                        }
                    }
                }
                // Each summary line appears only when its count is above zero, so a run with no
                // failures prints no "non traités" line.
                frm_status.textBox_status.Text += "Conversion des fichiers AGN terminé:" + "\r\n";
                if (cpt_ok_fs9 > 0)
                {
                    frm_status.textBox_status.Text += "- Nombre de Fichiers FS9 crées: " + cpt_ok_fs9.ToString() + "\r\n";
                }

                if (cpt_ok_fsx > 0)
                {
                    frm_status.textBox_status.Text += "- Nombre de Fichiers FSX crées: " + cpt_ok_fsx.ToString() + "\r\n";
                }
                
                if (cpt_all > 0)
                {
                    frm_status.textBox_status.Text += "- Nombre de Fichiers non traités: " + cpt_all.ToString() + "\r\n";
                }
                
                // Deletes the work tree under rep_convert once all files are done.
                DeleteAllDir(appPath + @"\work\" + rep_convert);
                frm_status.textBox_status.Text += "\r\n";
                toolStripProgressBar1.Value = 0;
                this.Refresh();
            }
        }

        /// <summary>
        /// Loads one folder of the entry, empties the element lists that frm_Groupe excludes,
        /// resets the shared state to clones of the result, and returns it without any filtering.
        /// </summary>
        private AGN_objet RUNConversion_2AGNobj_sans_filtre(AGN_par_dossier AGN_par_dossier, int index_dossier, Form_Groupe_Pref frm_Groupe)
        {

            toolStripStatusLabel1.Text = string.Format("Traitement du fichier: {0}  en cours...", AGN_par_dossier.Nom_Court);
            this.Refresh();

            // Reads from work\<rep_dalle>\<folder>\txt, the file "<Nom_Court>an.txt".
            string fileAGN_txt = appPath + @"\work\" + rep_dalle + @"\" + AGN_par_dossier.List_Dossiers[index_dossier] + @"\txt";
            AGN_objet AGN_obj = new AGN_objet(AGN_par_dossier.Nom_Court + "an.txt", fileAGN_txt, AGN_par_dossier.List_Dossiers[index_dossier], GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));


            if (frm_Groupe.chkB_inclure_Polyvegetation.Checked == false) AGN_obj.list_PolyVegetation.Clear();
            if (frm_Groupe.chkB_inclure_RectVegetation.Checked == false) AGN_obj.list_RectangularVegetation.Clear();
            if (frm_Groupe.chkB_inclure_GenBuilding.Checked == false) AGN_obj.list_GenericBuilding.Clear();
            if (frm_Groupe.chkB_inclure_RowHouse.Checked == false) AGN_obj.list_RowHouse.Clear();
            if (frm_Groupe.chkB_inclure_objects.Checked == false) AGN_obj.list_LibraryObject.Clear();
            if (frm_Groupe.chkB_inclure_PolyBuilding.Checked == false) AGN_obj.list_PolyBuilding.Clear();

            // Each call overwrites the shared state, so in a mixing loop only the last folder
            // remains there.
            AGN_Poly_en_cours1 = (AGN_objet)AGN_obj.Clone();
            AGN_Poly_initial1 = (AGN_objet)AGN_obj.Clone();

            return AGN_obj;
        }

        /// <summary>
        /// Applies only the vegetation, mask and overlap filters and the enabled replacements. It
        /// works in place and returns the same reference that was passed in.
        /// </summary>
        private AGN_objet RUNConversion_2AGNobj_avec_filtre_simple(AGN_objet AGNobj_en_cours)
        {

            toolStripStatusLabel1.Text = string.Format("Traitement du fichier: {0}  en cours...", AGNobj_en_cours.Location);
            this.Refresh();

            // This assigns a reference, not a copy, so the filters below change the caller's
            // object.
            AGN_objet AGN_obj = AGNobj_en_cours;


            toolStripStatusLabel1.Text = "Applications des filtres en cours...";

            this.Refresh();
            // The shared state is set from clones taken before filtering, so it holds the
            // unfiltered input.
            AGN_Poly_en_cours1 = (AGN_objet)AGN_obj.Clone();
            AGN_Poly_initial1 = (AGN_objet)AGN_obj.Clone();


            if (frm_pref.chkB_optimise_Veget.Checked == true) Filtrage_Veget(AGN_obj);
            if (frm_pref.chkB_optimise_Masque.Checked == true) Filtrage_Masque(AGN_obj);
            if (frm_pref.chkB_optimise_Veget.Checked == true) Filtrage_Veget(AGN_obj);
            if (frm_pref.chkB_superpos_VegetOnBuilding.Checked == true) Filtrage_BuildingOnVeget(AGN_obj);


            if (frm_pref.chkB_GUID_Rempl.Checked == true) ReplaceGUID(AGN_obj);

            if (frm_pref.chkB_buildheight_manuel.Checked == true)
            {
                ReplaceBuildingHeight_Manuel(AGN_obj);
            }
            
            if (frm_pref.chkB_GenBuildTexture_manuel.Checked == true)
            {
                toolStripStatusLabel1.Text = "AGNGenericBuildingTexture manuel...";
                this.Refresh();
                ReplaceAGNGenericBuildingTexture_Manuel(AGN_obj);
            }

            if (frm_pref.chkB_RowHouseTexture_manuel.Checked == true)
            {
                toolStripStatusLabel1.Text = "AGNRowHouseTexture manuel...";
                this.Refresh();
                ReplaceAGNRowHouseTexture_Manuel(AGN_obj);
            }
            
            return AGN_obj;
        }

        /// <summary>
        /// Same steps as the simple pipeline, plus duplicate removal, building optimisation and,
        /// for FS9 output, the FS9 data replacement. It also works in place on the caller's object.
        /// </summary>
        private AGN_objet RUNConversion_2AGNobj_avec_filtre_complet(AGN_objet AGNobj_en_cours)
        {

            toolStripStatusLabel1.Text = string.Format("Traitement du fichier: {0}  en cours...", AGNobj_en_cours.Location);
            this.Refresh();
            
            AGN_objet AGN_obj = AGNobj_en_cours;


            toolStripStatusLabel1.Text = "Applications des filtres en cours...";

            this.Refresh();
            AGN_Poly_en_cours1 = (AGN_objet)AGN_obj.Clone();
            AGN_Poly_initial1 = (AGN_objet)AGN_obj.Clone();


            if (frm_pref.chkB_optimise_Veget.Checked == true) Filtrage_Veget(AGN_obj);
            if (frm_pref.chkB_optimise_Masque.Checked == true) Filtrage_Masque(AGN_obj);
            if (frm_pref.chkB_optimise_Veget.Checked == true) Filtrage_Veget(AGN_obj);
            if (frm_pref.chkB_superpos_VegetOnBuilding.Checked == true) Filtrage_BuildingOnVeget(AGN_obj);
            if (frm_pref.chkB_optimise_doublons.Checked == true) Filtrage_Doublons(AGN_obj);
            if (frm_pref.chkB_optimise_Building.Checked == true) Filtrage_Building(AGN_obj);

            if (frm_pref.chkB_GUID_Rempl.Checked == true) ReplaceGUID(AGN_obj);

            if (frm_pref.chkB_buildheight_manuel.Checked == true)
            {
                ReplaceBuildingHeight_Manuel(AGN_obj);
            }
            if (frm_pref.rdB_out_FS9.Checked == true)
            {
                Replace_FS9_Data(AGN_obj);
            }
            if (frm_pref.chkB_GenBuildTexture_manuel.Checked == true)
            {
                toolStripStatusLabel1.Text = "AGNGenericBuildingTexture manuel...";
                this.Refresh();
                ReplaceAGNGenericBuildingTexture_Manuel( AGN_obj);
            }

            if (frm_pref.chkB_RowHouseTexture_manuel.Checked == true)
            {
                toolStripStatusLabel1.Text = "AGNRowHouseTexture manuel...";
                this.Refresh();
                ReplaceAGNRowHouseTexture_Manuel(AGN_obj);
            }
            return AGN_obj;
        }

        /// <summary>
        /// Joins the prefix and the four height boxes with single spaces; for example, 1, 2, 3 and
        /// 4 give "AGNBuildingHeight 1 2 3 4". The box text is used as typed.
        /// </summary>
        private string Get_BuildingHeight_Manuel()
        {
            string s1 = "AGNBuildingHeight " + frm_pref.txtB_buildH_1.Text + " " + frm_pref.txtB_buildH_2.Text + " " + frm_pref.txtB_buildH_3.Text + " " + frm_pref.txtB_buildH_4.Text;
            return s1;
        }

        /// <summary>
        /// Returns the text between the first "{" and the first "}"; for example, "x{abc}y" gives
        /// "abc". Without a "{", index1 is -1, so the result is everything before "}". Without a
        /// "}", or with "}" before "{", the length is negative and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetGuid(string stg_en_cours)
        {
            string s1;

            s1 = stg_en_cours;

            int index1 = s1.IndexOf("{", 0);
            int index2 = s1.IndexOf("}", 0);
            string result = s1.Substring(index1 + 1, index2 - index1 - 1);

            return result;
        }
    }
}
