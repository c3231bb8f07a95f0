/*
 * Main window of a Windows Forms tool that manages AGN tile files across a set of working folders
 * under the program's start folder. The constructor subscribes this form's handlers to controls on
 * the child windows (preferences, two group windows, GUID list), so those windows drive work done
 * here. On load it first creates any missing folder, reads GUID name lists from optional Autogen
 * XML files, places and shows the status, preferences and first group windows, and fills the
 * folder and file views. The rep_* folder names are shared by all path building, both directly
 * under appPath and under appPath\work.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using AGN_zenreza_Tool;

namespace IxvaRex
{
    public partial class Form_principale : Form
    {
        #region Variables

        /// <summary>
        /// Shown both in the window title and in the about box's version label at load.
        /// </summary>
        private string _version = "2.12 beta";

        /// <summary>
        /// Base of every path built in this class; all folder names below are relative to it.
        /// </summary>
        public string appPath = Application.StartupPath.ToString();
        /// <summary>
        /// Each of the first four names is used both as a folder under appPath and as a folder
        /// under appPath\work holding a txt subfolder; testfirststart creates both forms.
        /// </summary>
        public string rep_dalle = "Groupes_Dalles";
        public string rep_merge = "Merge";
        public string rep_masque = "Masque";
        public string rep_convert = "Convert";
        /// <summary>
        /// Starts equal to rep_dalle and is what Form_principale_Load passes to MAJ_dossiers_conv
        /// and MAJ_fichiers_conv.
        /// </summary>
        public string rep_en_cours = "Groupes_Dalles";

        /// <summary>
        /// Child windows are created once with the main form, so their controls already exist when
        /// the constructor subscribes to their events.
        /// </summary>
        Form_preferences frm_pref = new Form_preferences();
        bool frm_pref_open = true;

        /// <summary>
        /// Both group windows share one type; which one raised an event is known only through the
        /// sender passed to the shared handlers.
        /// </summary>
        Form_Groupe_Pref frm_Groupe01 = new Form_Groupe_Pref();
        bool frm_Groupe_open_01 = true;

        Form_Groupe_Pref frm_Groupe02 = new Form_Groupe_Pref();
        bool frm_Groupe_open_02 = true;

        Form_pref_FS9 frm_prefFS9 = new Form_pref_FS9();

        Form_Groupe_Pref frm_Mixage = new Form_Groupe_Pref();

        Form_Apropos frm_about = new Form_Apropos();

        Form_GUID_list frm_guid_lst = new Form_GUID_list();

        /// <summary>
        /// Placed at load 15 pixels right of this window's right edge, top-aligned with it.
        /// </summary>
        Form_txtStatus frm_status = new Form_txtStatus();
               
        AGN_objet AGN_Poly_initial1 = new AGN_objet();
        AGN_objet AGN_Poly_intermed1 = new AGN_objet();
        AGN_objet AGN_Poly_en_cours1 = new AGN_objet();
        AGN_objet AGN_Poly_en_cours2 = new AGN_objet();
        AGN_objet AGN_Masque = new AGN_objet();
        AGN_objet AGNobj01 = new AGN_objet();
        AGN_objet AGNobj02 = new AGN_objet();
        AGN_objet AGNobj03 = new AGN_objet();
        AGN_objet AGNobj04 = new AGN_objet();

        List<AGN_info_mono> List_AGN_info_mono = new List<AGN_info_mono>();
        List<AGN_info_mono> List_AGN_info_mix = new List<AGN_info_mono>();

        List<AGN_par_dossier> list_AGN_par_dossier_mixage = new List<AGN_par_dossier>();
        List<AGN_par_dossier> list_AGN_par_dossier_chkBlist_mix = new List<AGN_par_dossier>();
        AGN_par_dossier AGN_fichier_selected = new AGN_par_dossier();

        List<AGN_par_dossier> list_Fichiers_AGN_en_cours = new List<AGN_par_dossier>();
        List<AGN_par_dossier> list_Fichiers_Communs_en_cours = new List<AGN_par_dossier>();

        /// <summary>
        /// The fonts and brushes are kept for the life of the form and reused for each drawing
        /// pass.
        /// </summary>
        Font _font = new System.Drawing.Font("Arial", 9, GraphicsUnit.Point);// for drawing on picbox
        Font _font2 = new System.Drawing.Font("Arial", 12, FontStyle.Bold, GraphicsUnit.Point);// for drawing on picbox
        SolidBrush mybrush = new SolidBrush(Color.Black); //for drawing on picbox
        SolidBrush mybrush_picb4 = new SolidBrush(Color.Black); //for drawing on picbox

        int slide_build_value = -1;
        int slide_veget_value = -1;

        #region picb1
        Point startingPoint1 = Point.Empty;
        Point movingPoint1 = Point.Empty;
        Point old_centre1 = new Point(0, 0);
        /// <summary>
        /// Width and resolution both start at the box's pixel size, 185 here, 606 and 621 for the
        /// other two boxes.
        /// </summary>
        int largeur_Pictb1 = 185;
        int resolution_Pictb1 = 185;
        #endregion

        #region picb2
        Point startingPoint2 = Point.Empty;
        Point movingPoint2 = Point.Empty;
        Point old_centre2 = new Point(0, 0);
        int largeur_Pictb2 = 606;
        int resolution_Pictb2 = 606;
        #endregion

        #region picb3
        Point startingPoint3 = Point.Empty;
        Point movingPoint3 = Point.Empty;
        Point old_centre3 = new Point(0, 0);
        int largeur_Pictb3 = 621;
        int resolution_Pictb3 = 621;
        #endregion

        GUID_color file_list_colorGUID = new GUID_color();

        /// <summary>
        /// The array has three slots, but each slot is null until a list is assigned to it.
        /// </summary>
        List<Autogen_GUID>[] list_Guid_en_cours = new List<Autogen_GUID>[3];
        /// <summary>
        /// Created in code and not added to any control collection here, so they only hold text.
        /// </summary>
        TextBox txtB_Guid_Nom_en_cours = new TextBox();
        TextBox txtB_Guid_Guid_en_cours = new TextBox();

        /// <summary>
        /// Padded with a space on each side so they can be joined between numbers in displayed
        /// text.
        /// </summary>
        string dico_Fichiers = " Fichiers ";
        string dico_Dossiers = " Dossiers ";

        List<string> list_fichiers_tga = new List<string>();

        /// <summary>
        /// Set up in Form_principale_Load so that images drawn with ia_tga come out partly
        /// transparent.
        /// </summary>
        ImageAttributes ia_tga = new ImageAttributes();
        ColorMatrix cm = new ColorMatrix();

        double cote_Long = 0.0146484375;
        double cote_Lat  = 0.0109863281;

        // State of the tile in edit, of the filters already applied and of a running job.
        bool AGN_valide = false;
        bool _annuller = false;
        bool _chkB_group_OK = false;
        bool _filtre_building_OK = false;
        bool _filtre_doublons_OK = false;
        bool _filtre_veget_applique = false;
        bool checked_file_all = false;
        bool checked_file_all_mix01 = false;
        bool checked_file_all_mix02 = false;
        bool fichier_rempl_guid_checked = false;
        bool frm_prefFS9_open = false;

        // Pan, mouse-over and zoom state and image of the three preview boxes.
        bool panning1, panning2, panning3;
        bool pictB_preview_in1, pictB_preview_in2, pictB_preview_in3;
        bool resize1, resize2, resize3;
        Bitmap bmp_picb1, bmp_picb2, bmp_picb3;
        int resolution;

        // GUID names read from the Autogen description files; empty while those files are absent.
        private List<Autogen_GUID> list_GenBuilding_Grouping = new List<Autogen_GUID>();
        private List<Autogen_GUID> list_GenBuilding_Region = new List<Autogen_GUID>();
        private List<Autogen_GUID> list_GenBuilding_Roof = new List<Autogen_GUID>();
        private List<Autogen_GUID> list_PolyBuilding_Extrusion = new List<Autogen_GUID>();
        private List<Autogen_GUID> list_PolyBuilding_Region = new List<Autogen_GUID>();
        private List<Autogen_GUID> list_Vegetaux_Grouping = new List<Autogen_GUID>();
        private List<Autogen_GUID> list_Vegetaux_Model = new List<Autogen_GUID>();
        private List<Autogen_GUID> list_Vegetaux_Region = new List<Autogen_GUID>();

        #endregion

        #region Methodes

        /// <summary>
        /// InitializeComponent must run first so this form's controls exist before any handler
        /// bound here can reach them.
        /// </summary>
        public Form_principale()
        {
            InitializeComponent();
            frm_pref.trkB_vegetation.MouseUp += new MouseEventHandler(trkB_vegetation_MouseUp);
            frm_pref.chkB_optimise_Masque.CheckedChanged += new EventHandler(chkB_optimise_Masque_CheckedChanged);
            // This checkbox gets two handlers, this one and the one added a few lines below; on
            // each change they run in subscription order, trkB_vegetation_MouseUp first.
            frm_pref.chkB_optimise_Veget.CheckedChanged += new EventHandler(trkB_vegetation_MouseUp);
            frm_pref.chkB_optimise_Building.CheckedChanged += new EventHandler(chkB_optimise_Building_CheckedChanged);
            frm_pref.trkB_Building.MouseUp += new MouseEventHandler(trkB_Building_MouseUp);
            frm_pref.chkB_optimise_Veget.CheckedChanged += new EventHandler(chkB_optimise_Veget_CheckedChanged);
            frm_pref.chkB_superpos_VegetOnBuilding.CheckedChanged += new EventHandler(chkB_superpos_VegetOnBuilding_CheckedChanged);
            frm_pref.chkB_GUID_Rempl.CheckedChanged += new EventHandler(chkB_GUID_Rempl_CheckedChanged);
            frm_pref.btn_preview.Click += new EventHandler(btn_preview_Click);
            frm_pref.btn_purge.Click += new EventHandler(btn_purge_Click);
            frm_pref.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frm_pref_FormClosing);
            frm_pref.rdB_out_FS9.CheckedChanged +=new EventHandler(rdB_out_FS9_CheckedChanged);
            frm_pref.chkB_fond_tga.Click +=new EventHandler(chkB_fond_tga_Click);

            // One handler serves all six checkboxes of both group windows, so it must tell apart
            // the checkbox and the window from the sender.
            frm_Groupe01.chkB_inclure_Polyvegetation.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe01.chkB_inclure_RectVegetation.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe01.chkB_inclure_GenBuilding.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe01.chkB_inclure_RowHouse.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe01.chkB_inclure_objects.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe01.chkB_inclure_PolyBuilding.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);

            frm_Groupe02.chkB_inclure_Polyvegetation.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe02.chkB_inclure_RectVegetation.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe02.chkB_inclure_GenBuilding.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe02.chkB_inclure_RowHouse.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe02.chkB_inclure_objects.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
            frm_Groupe02.chkB_inclure_PolyBuilding.CheckedChanged += new EventHandler(chkB_inclure_CheckedChanged);
                       
            frm_guid_lst.rdb_Grouping.CheckedChanged += new EventHandler(rdb_Grouping_CheckedChanged);
            frm_guid_lst.rdb_model.CheckedChanged += new EventHandler(rdb_model_CheckedChanged);
            frm_guid_lst.rdb_Region.CheckedChanged += new EventHandler(rdb_Region_CheckedChanged);
            frm_guid_lst.lstV_Guid.SelectedIndexChanged += new EventHandler(lstV_Guid_SelectedIndexChanged);

            // Only the two group windows and the preferences window have closing handlers bound
            // here.
            frm_Groupe01.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frm_Groupe01_FormClosing);
            frm_Groupe02.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frm_Groupe02_FormClosing);
        }

        /// <summary>
        /// testfirststart runs first so every folder read later in this method, such as tga,
        /// Autogenxml and rep_dalle, already exists.
        /// </summary>
        private void Form_principale_Load(object sender, EventArgs e)
        {
            testfirststart();

            #region Config
            
            this.Text = "AGN Merge Tool v" + _version;
            frm_about.lbl_version.Text = "v"+ _version;
            // The maximum size caps the window at 1024 by 780 pixels, and the width is then set to
            // that maximum.
            this.MaximumSize = new Size(1024, 780);
            this.Width = 1024;
            // Fills the GUID lists and default GUID fields before any child window is shown.
            Init_Guid_comboBox();
            // frm Fenêtre de status
            frm_status.Location = new Point(this.Location.X + this.Width + 15, this.Location.Y);
            // The location is computed from this form's current location, so the child windows
            // line up with wherever the main window sits at load.
            frm_status.Show();
                        
            frm_Groupe01.rdB_Auto.Checked = true;

            // frm préferences
            frm_pref.Location = new Point( this.Location.X + this.Width + 12, this.Location.Y);
            frm_pref.Show();

          // Placed 15 pixels below the preferences window, which relies on frm_pref having been
          // shown with its final height just before.
          frm_Groupe01.Location = new Point(this.Location.X + this.Width + 12, this.Location.Y + frm_pref.Height + 15);
            frm_Groupe01.Text = "Groupe 1";
            frm_Groupe01.Show();

            // frm Groupe 2
            frm_Groupe02.Text = "Groupe 2";

            // The second group window is given its title here but is not shown during load.
            Init_ToolTip();
            Init_TabPage();
            this.toolStripStatusLabel1.Text = "";

            lbl_poly_polyveget.Text = "";
            lbl_poly_rectveget.Text = "";
            lbl_poly_genBuild.Text = "";
            lbl_poly_rowhouse.Text = "";
            lbl_poly_libObject.Text = "";
            lbl_poly_polyBuild.Text = "";
            // Lists files ending in Su.tga in the tga folder; an empty folder gives an empty list.
            list_fichiers_tga = GetListFileFromDir(appPath+"\\tga", "*Su.tga");
            // Red, green and blue pass unchanged while alpha is scaled by 0.8, so a fully opaque
            // pixel (alpha 255) is drawn with alpha about 204.
            cm.Matrix00 = cm.Matrix11 = cm.Matrix22 = cm.Matrix44 = 1;
            cm.Matrix33 = 0.8F;
            ia_tga.SetColorMatrix(cm);
            // Placeholder images stay in the preview boxes until a tile is loaded.
            pictB_preview_finale.Image = IxvaRex.Properties.Resources.no_agn_big;
            pictB_preview_avant.Image = IxvaRex.Properties.Resources.no_agn_small;
            pictB_Masque.Image = IxvaRex.Properties.Resources.no_agn_small;
            pictB_preview_mix01.Image = IxvaRex.Properties.Resources.no_agn_small2;
            pictB_preview_mix02.Image = IxvaRex.Properties.Resources.no_agn_small2;
            pictB_preview_mix03.Image = IxvaRex.Properties.Resources.no_agn_small2;
            pictB_preview_mix04.Image = IxvaRex.Properties.Resources.no_agn_small2;
            MAJ_dossiers_conv(rep_en_cours);
            MAJ_fichiers_conv(rep_en_cours);

            // The colour configuration is optional; without the file, file_list_colorGUID keeps
            // its freshly constructed state.
            if (File.Exists(appPath + "\\work\\Guid_Color.cfg"))
            {
                file_list_colorGUID.FromFile(appPath + "\\work\\Guid_Color.cfg");
            }

            // Runs last, after the folders exist, so the checked list reflects the current
            // contents of rep_dalle.
            Init_ChkListBox_mix();
            #endregion
        }

        /// <summary>
        /// Creates the folder layout the rest of the form expects, skipping any folder already
        /// present.
        /// </summary>
        private void testfirststart()
        {
            string path = appPath + "\\" + rep_masque;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = appPath + "\\Autogenxml";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = appPath + "\\tga";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = appPath + "\\" + rep_dalle;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = appPath + "\\" + rep_merge;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = appPath + "\\" + rep_convert;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string path1 = appPath + "\\work\\";
            // path1 already ends with a separator, and CreateDirectory also builds any missing
            // parent folders, so work, the named folder and its txt subfolder appear in one call.
            if (!Directory.Exists(path1 + "\\" + rep_dalle + "\\txt"))
            {
                Directory.CreateDirectory(path1 + "\\" + rep_dalle + "\\txt");
            }

            if (!Directory.Exists(path1 + "\\" + rep_merge + "\\txt"))
            {
                Directory.CreateDirectory(path1 + "\\" + rep_merge + "\\txt");
            }

            if (!Directory.Exists(path1 + "\\" + rep_masque + "\\txt"))
            {
                Directory.CreateDirectory(path1 + "\\" + rep_masque + "\\txt");
            }

            if (!Directory.Exists(path1 + "\\" + rep_convert + "\\txt"))
            {
                Directory.CreateDirectory(path1 + "\\" + rep_convert + "\\txt");
            }
        }

        /// <summary>
        /// Initialise les Combobox de la fenêtre frm_guid_lst avec les GUID contenus dans AutogenDescriptions.xml, RoofDescriptions.xml et Extrusions.xml.
        /// </summary>
        private void Init_Guid_comboBox()
        {
            // AutogenDescriptions.xml
            string pathXml = appPath + "\\Autogenxml\\AutogenDescriptions.xml";
            // Each file is read only if present; a missing file leaves its lists at their initial
            // empty value.
            if (File.Exists(pathXml))
            {
                // Each list is first read with the bare element name and, if that yields nothing,
                // again with the name under Groups, so either XML layout is accepted.
                list_Vegetaux_Model = extract_Autogenxml(pathXml, "ModelEntry", "FriendlyName");
                if (list_Vegetaux_Model.Count == 0)
                    list_Vegetaux_Model = extract_Autogenxml(pathXml, "Groups.ModelEntry", "FriendlyName");

                list_Vegetaux_Grouping = extract_Autogenxml(pathXml, "Grouping", "FriendlyName");
                if (list_Vegetaux_Grouping.Count == 0)
                    list_Vegetaux_Grouping = extract_Autogenxml(pathXml, "Groups.Grouping", "FriendlyName");

                list_Vegetaux_Region = extract_Autogenxml(pathXml, "Regionalization", "FriendlyName");
                if (list_Vegetaux_Region.Count == 0)
                    list_Vegetaux_Region = extract_Autogenxml(pathXml, "Groups.Regionalization", "FriendlyName");
            }

            // RoofDescriptions.xml
            pathXml = appPath + "\\Autogenxml\\RoofDescriptions.xml";
            if (File.Exists(pathXml))
            {
                list_GenBuilding_Roof = extract_Autogenxml(pathXml, "RoofEntry", "FriendlyName");
                if (list_GenBuilding_Roof.Count == 0)
                    list_GenBuilding_Roof = extract_Autogenxml(pathXml, "Groups.RoofEntry", "FriendlyName");

                list_GenBuilding_Grouping = extract_Autogenxml(pathXml, "Grouping", "FriendlyName");
                if (list_GenBuilding_Grouping.Count == 0)
                    list_GenBuilding_Grouping = extract_Autogenxml(pathXml, "Groups.Grouping", "FriendlyName");

                list_GenBuilding_Region = extract_Autogenxml(pathXml, "Regionalization", "FriendlyName");
                if (list_GenBuilding_Region.Count == 0)
                    list_GenBuilding_Region = extract_Autogenxml(pathXml, "Groups.Regionalization", "FriendlyName");
            }

            // Extrusions.xml
            pathXml = appPath + "\\Autogenxml\\Extrusions.xml";
            if (File.Exists(pathXml))
            {                
                list_PolyBuilding_Extrusion = extract_Autogenxml(pathXml, "Extrusion", "FriendlyName");
                if (list_PolyBuilding_Extrusion.Count == 0)
                    list_PolyBuilding_Extrusion = extract_Autogenxml(pathXml, "Groups.Extrusion", "FriendlyName");
            }

            // pathXml still holds the Extrusions.xml path here, so the PolyBuilding region names
            // are read from that same file.
            if  (File.Exists(pathXml))
            {
                list_PolyBuilding_Region = extract_Autogenxml(pathXml, "Regionalization", "FriendlyName");
                if (list_PolyBuilding_Region.Count == 0)
                    list_PolyBuilding_Region = extract_Autogenxml(pathXml, "Groups.Regionalization", "FriendlyName");
            }

            // Par défaut
            txtB_Guid_GenericBuilding_Nom_Defaut.Text = "Roofs Gabled Row 1";
            // The default names and GUIDs are always written, whether or not any XML file was
            // found.
            txtB_Guid_GenericBuilding_guid_Defaut.Text = "{4a86ca2e-bc24-4c15-97a7-acdfcd231b7f}";
            txtB_Guid_PolyBuilding_Nom_Defaut.Text = "Flat Roof 3 Story Building";
            txtB_Guid_PolyBuilding_guid_Defaut.Text = "{99ee3fe6-544f-41fa-a6ce-88c786ece27f}";
            txtB_Guid_PolyVeget_Nom_Defaut.Text = "tb Chestnut1 16-29m Mature";
            txtB_Guid_PolyVeget_guid_Defaut.Text = "{8EF6A032-8AA8-48F0-80EA-90A16B3696DD}";
            txtB_Guid_RectVeget_Nom_Defaut.Text = "legacy autogen tree #1 (deciduous)";
            txtB_Guid_RectVeget_guid_Defaut.Text = "{089F4681-7B82-4333-B10B-2EDEF334A799}";
        }

        /// <summary>
        /// The flag a means 0 to go on and 2 to stop; with aff_message false no first dialog is
        /// shown and the deletion goes ahead directly.
        /// </summary>
        private void Purge(bool aff_message)
        {
            int a = 0;
            if (aff_message)
            {
                // Starting from 2 means any answer other than OK stops the purge, including
                // closing the box, which returns Cancel.
                a = 2;
                DialogResult result1 = MessageBox.Show("Attention cette action effacera tous les fichiers du dossier \"Work\"\r\net l'ensemble des fichiers .xml. Les fichiers AGN sont conservés.", "Message important", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                if (result1 == DialogResult.OK)
                {
                    a = 0;
                }
                if (result1 == DialogResult.Cancel)
                {
                    a = 2;
                }
            }
            
            if (a == 2) 
            {
                return; 
            }
            
            // Clears the four work folders and the xml files directly in rep_dalle; AGN files in
            // rep_dalle are not matched by the pattern.
            DeleteAllDir(appPath + "\\work\\" + rep_dalle);
            DeleteAllDir(appPath + "\\work\\" + rep_convert);
            DeleteAllDir(appPath + "\\work\\" + rep_merge);
            DeleteAllDir(appPath + "\\work\\" + rep_masque);
            DeleteFileInDir(appPath + "\\" + rep_dalle, "*.xml");
            
            // This second question is asked on every purge that gets this far, even when
            // aff_message is false, and only OK clears the Merge and Convert folders themselves.
            DialogResult result2 = MessageBox.Show("Voulez vous effacer le contenu des Dossiers: " + rep_merge + " et " + rep_convert + " ?", "Message important", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            if (result2 == DialogResult.OK)
            {
                DeleteAllDir(appPath + "\\" + rep_merge);
                DeleteAllDir(appPath + "\\" + rep_convert);
            }
        }

        /// <summary>
        /// Init la Checked listBox Avec les dossiers du dossier Dalle
        /// </summary>
        private void Init_ChkListBox_mix()
        {
            //Liste des dossiers du dossier Dalle
            List<string> mylist = ListNomDossier(appPath + "\\" + rep_dalle);
            // Cleared first so calling this again after folders change does not add duplicate
            // entries.
            chkListB_Dossier_Mixage01.Items.Clear();
            foreach (string value in mylist)
            {
                chkListB_Dossier_Mixage01.Items.Add(value);
            }
        }

        /// <summary>
        /// Needs at least three tab pages, in the order rep_dalle, rep_convert, rep_merge; fewer
        /// pages throw an out-of-range exception.
        /// </summary>
        private void Init_TabPage()
        {
            tabControl_Dossier.TabPages[0].Text = rep_dalle;
            tabControl_Dossier.TabPages[1].Text = rep_convert;
            tabControl_Dossier.TabPages[2].Text = rep_merge;
        }
        #endregion

    }
}
