using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IxvaRex
{
    public partial class Form_principale
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_principale));
            this.tabCtrl_principale = new System.Windows.Forms.TabControl();
            this.tabPage_Conversion = new System.Windows.Forms.TabPage();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.chkListB_Dossier_Conv = new System.Windows.Forms.CheckedListBox();
            this.tabControl_Dossier = new System.Windows.Forms.TabControl();
            this.tabPage_principal = new System.Windows.Forms.TabPage();
            this.tabPage_convert = new System.Windows.Forms.TabPage();
            this.tabPage_mix = new System.Windows.Forms.TabPage();
            this.btn_Guid_List = new System.Windows.Forms.Button();
            this.btn_export_kml_map = new System.Windows.Forms.Button();
            this.lbl_coord_dalle_conv = new System.Windows.Forms.Label();
            this.bnt_Groupe_pref = new System.Windows.Forms.Button();
            this.lbl_poly_global = new System.Windows.Forms.Label();
            this.lbl_poly_rowhouse = new System.Windows.Forms.Label();
            this.lbl_poly_libObject = new System.Windows.Forms.Label();
            this.lbl_poly_polyBuild = new System.Windows.Forms.Label();
            this.lbl_poly_genBuild = new System.Windows.Forms.Label();
            this.lbl_poly_rectveget = new System.Windows.Forms.Label();
            this.lbl_poly_polyveget = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.lbl_nb_fichiers = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.btn_dossier_checkAll = new System.Windows.Forms.Button();
            this.btn_fichier_checkAll = new System.Windows.Forms.Button();
            this.btn_dossier_checkNone = new System.Windows.Forms.Button();
            this.btn_fichier_checkNone = new System.Windows.Forms.Button();
            this.btn_Convert_auto = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictB_preview_finale = new System.Windows.Forms.PictureBox();
            this.ckkB_active_fond = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictB_preview_avant = new System.Windows.Forms.PictureBox();
            this.lbl_masque = new System.Windows.Forms.Label();
            this.lbl_brut = new System.Windows.Forms.Label();
            this.lbl_preview_finale = new System.Windows.Forms.Label();
            this.lbl_fichiers_conv = new System.Windows.Forms.Label();
            this.lbl_dossiers_conv = new System.Windows.Forms.Label();
            this.pictB_Masque = new System.Windows.Forms.PictureBox();
            this.chkListB_Fichiers_Conv = new System.Windows.Forms.CheckedListBox();
            this.tabPage_mixage = new System.Windows.Forms.TabPage();
            this.lbl_nb_fichiers_mix = new System.Windows.Forms.Label();
            this.rdB_jointure = new System.Windows.Forms.RadioButton();
            this.rdB_rassembler = new System.Windows.Forms.RadioButton();
            this.panel6 = new System.Windows.Forms.Panel();
            this.pictB_previewmixage = new System.Windows.Forms.PictureBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.pictB_preview_mix04 = new System.Windows.Forms.PictureBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pictB_preview_mix03 = new System.Windows.Forms.PictureBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pictB_preview_mix02 = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictB_preview_mix01 = new System.Windows.Forms.PictureBox();
            this.label32 = new System.Windows.Forms.Label();
            this.btn_mixage = new System.Windows.Forms.Button();
            this.btn_check_all_mix = new System.Windows.Forms.Button();
            this.btn_check_none_mix = new System.Windows.Forms.Button();
            this.label31 = new System.Windows.Forms.Label();
            this.chkListB_Fichiers_Mixage = new System.Windows.Forms.CheckedListBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.btn_mix_dossier_checkall_02 = new System.Windows.Forms.Button();
            this.btn_mix_dossier_checkall_01 = new System.Windows.Forms.Button();
            this.btn_mix_dossier_checkNone_02 = new System.Windows.Forms.Button();
            this.btn_mix_dossier_checkNone_01 = new System.Windows.Forms.Button();
            this.bnt_mixage_2to1 = new System.Windows.Forms.Button();
            this.bnt_mixage_1to2 = new System.Windows.Forms.Button();
            this.btn_mix_dossier_param_02 = new System.Windows.Forms.Button();
            this.btn_mix_dossier_param_01 = new System.Windows.Forms.Button();
            this.chkListB_Dossier_Mixage02 = new System.Windows.Forms.CheckedListBox();
            this.chkListB_Dossier_Mixage01 = new System.Windows.Forms.CheckedListBox();
            this.tabPage_Guid = new System.Windows.Forms.TabPage();
            this.tabCtrl_GUID = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btn_Guid_GenericBuilding_dest_03 = new System.Windows.Forms.Button();
            this.btn_Guid_GenericBuilding_source_03 = new System.Windows.Forms.Button();
            this.txtB_Guid_GenericBuilding_Guid_dest_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Guid_source_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_dest_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_source_03 = new System.Windows.Forms.TextBox();
            this.btn_Guid_GenericBuilding_dest_04 = new System.Windows.Forms.Button();
            this.btn_Guid_GenericBuilding_source_04 = new System.Windows.Forms.Button();
            this.txtB_Guid_GenericBuilding_Guid_dest_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Guid_source_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_dest_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_source_04 = new System.Windows.Forms.TextBox();
            this.btn_Guid_GenericBuilding_dest_02 = new System.Windows.Forms.Button();
            this.btn_Guid_GenericBuilding_source_02 = new System.Windows.Forms.Button();
            this.txtB_Guid_GenericBuilding_Guid_dest_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Guid_source_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_dest_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_source_02 = new System.Windows.Forms.TextBox();
            this.btn_Guid_GenericBuilding_dest_01 = new System.Windows.Forms.Button();
            this.btn_Guid_GenericBuilding_source_01 = new System.Windows.Forms.Button();
            this.btn_Guid_GenericBuilding_Defaut = new System.Windows.Forms.Button();
            this.txtB_Guid_GenericBuilding_Guid_dest_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Guid_source_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_guid_Defaut = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_dest_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_source_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_GenericBuilding_Nom_Defaut = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbl_building_defaut = new System.Windows.Forms.Label();
            this.chkB_building_rempl_01 = new System.Windows.Forms.CheckBox();
            this.chkB_building_rempl_Defaut = new System.Windows.Forms.CheckBox();
            this.chkB_building_rempl_02 = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkB_building_rempl_03 = new System.Windows.Forms.CheckBox();
            this.chkB_building_rempl_04 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btn_Guid_PolyBuilding_dest_03 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyBuilding_source_03 = new System.Windows.Forms.Button();
            this.txtB_Guid_PolyBuilding_Guid_dest_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Guid_source_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_dest_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_source_03 = new System.Windows.Forms.TextBox();
            this.btn_Guid_PolyBuilding_dest_04 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyBuilding_source_04 = new System.Windows.Forms.Button();
            this.txtB_Guid_PolyBuilding_Guid_dest_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Guid_source_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_dest_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_source_04 = new System.Windows.Forms.TextBox();
            this.btn_Guid_PolyBuilding_dest_02 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyBuilding_source_02 = new System.Windows.Forms.Button();
            this.txtB_Guid_PolyBuilding_Guid_dest_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Guid_source_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_dest_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_source_02 = new System.Windows.Forms.TextBox();
            this.btn_Guid_PolyBuilding_dest_01 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyBuilding_source_01 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyBuilding_Defaut = new System.Windows.Forms.Button();
            this.txtB_Guid_PolyBuilding_Guid_dest_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Guid_source_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_guid_Defaut = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_dest_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_source_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyBuilding_Nom_Defaut = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.lbl_PolyBuilding_defaut = new System.Windows.Forms.Label();
            this.chkB_PolyBuilding_rempl_01 = new System.Windows.Forms.CheckBox();
            this.chkB_PolyBuilding_rempl_Defaut = new System.Windows.Forms.CheckBox();
            this.chkB_PolyBuilding_rempl_02 = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.chkB_PolyBuilding_rempl_03 = new System.Windows.Forms.CheckBox();
            this.chkB_PolyBuilding_rempl_04 = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btn_Guid_PolyVeget_dest_03 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyVeget_source_03 = new System.Windows.Forms.Button();
            this.txtB_Guid_PolyVeget_Guid_dest_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Guid_source_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_dest_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_source_03 = new System.Windows.Forms.TextBox();
            this.btn_Guid_PolyVeget_dest_04 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyVeget_source_04 = new System.Windows.Forms.Button();
            this.txtB_Guid_PolyVeget_Guid_dest_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Guid_source_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_dest_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_source_04 = new System.Windows.Forms.TextBox();
            this.btn_Guid_PolyVeget_dest_02 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyVeget_source_02 = new System.Windows.Forms.Button();
            this.txtB_Guid_PolyVeget_Guid_dest_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Guid_source_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_dest_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_source_02 = new System.Windows.Forms.TextBox();
            this.btn_Guid_PolyVeget_dest_01 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyVeget_source_01 = new System.Windows.Forms.Button();
            this.btn_Guid_PolyVeget_Defaut = new System.Windows.Forms.Button();
            this.txtB_Guid_PolyVeget_Guid_dest_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Guid_source_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_guid_Defaut = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_dest_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_source_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_PolyVeget_Nom_Defaut = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lbl_PolyVeget_defaut = new System.Windows.Forms.Label();
            this.chkB_PolyVeget_rempl_01 = new System.Windows.Forms.CheckBox();
            this.chkB_PolyVeget_rempl_Defaut = new System.Windows.Forms.CheckBox();
            this.chkB_PolyVeget_rempl_02 = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkB_PolyVeget_rempl_03 = new System.Windows.Forms.CheckBox();
            this.chkB_PolyVeget_rempl_04 = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btn_Guid_RectVeget_dest_03 = new System.Windows.Forms.Button();
            this.btn_Guid_RectVeget_source_03 = new System.Windows.Forms.Button();
            this.txtB_Guid_RectVeget_Guid_dest_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Guid_source_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_dest_03 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_source_03 = new System.Windows.Forms.TextBox();
            this.btn_Guid_RectVeget_dest_04 = new System.Windows.Forms.Button();
            this.btn_Guid_RectVeget_source_04 = new System.Windows.Forms.Button();
            this.txtB_Guid_RectVeget_Guid_dest_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Guid_source_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_dest_04 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_source_04 = new System.Windows.Forms.TextBox();
            this.btn_Guid_RectVeget_dest_02 = new System.Windows.Forms.Button();
            this.btn_Guid_RectVeget_source_02 = new System.Windows.Forms.Button();
            this.txtB_Guid_RectVeget_Guid_dest_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Guid_source_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_dest_02 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_source_02 = new System.Windows.Forms.TextBox();
            this.btn_Guid_RectVeget_dest_01 = new System.Windows.Forms.Button();
            this.btn_Guid_RectVeget_source_01 = new System.Windows.Forms.Button();
            this.btn_Guid_RectVeget_Defaut = new System.Windows.Forms.Button();
            this.txtB_Guid_RectVeget_Guid_dest_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Guid_source_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_guid_Defaut = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_dest_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_source_01 = new System.Windows.Forms.TextBox();
            this.txtB_Guid_RectVeget_Nom_Defaut = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lbl_RectVeget_defaut = new System.Windows.Forms.Label();
            this.chkB_RectVeget_rempl_01 = new System.Windows.Forms.CheckBox();
            this.chkB_RectVeget_rempl_Defaut = new System.Windows.Forms.CheckBox();
            this.chkB_RectVeget_rempl_02 = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.chkB_RectVeget_rempl_03 = new System.Windows.Forms.CheckBox();
            this.chkB_RectVeget_rempl_04 = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.chkB_Fichier_Rempl = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btn_about = new System.Windows.Forms.Button();
            this.btn_parametres = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.btn_parametres_FS9 = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.tabCtrl_principale.SuspendLayout();
            this.tabPage_Conversion.SuspendLayout();
            this.tabControl_Dossier.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_finale)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_avant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_Masque)).BeginInit();
            this.tabPage_mixage.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_previewmixage)).BeginInit();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_mix04)).BeginInit();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_mix03)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_mix02)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_mix01)).BeginInit();
            this.tabPage_Guid.SuspendLayout();
            this.tabCtrl_GUID.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl_principale
            // 
            this.tabCtrl_principale.Controls.Add(this.tabPage_Conversion);
            this.tabCtrl_principale.Controls.Add(this.tabPage_mixage);
            this.tabCtrl_principale.Controls.Add(this.tabPage_Guid);
            this.tabCtrl_principale.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabCtrl_principale.Location = new System.Drawing.Point(8, 11);
            this.tabCtrl_principale.Name = "tabCtrl_principale";
            this.tabCtrl_principale.SelectedIndex = 0;
            this.tabCtrl_principale.Size = new System.Drawing.Size(1000, 706);
            this.tabCtrl_principale.TabIndex = 0;
            this.tabCtrl_principale.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_principale_SelectedIndexChanged);
            this.tabCtrl_principale.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabCtrl_principale_KeyDown);
            // 
            // tabPage_Conversion
            // 
            this.tabPage_Conversion.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_Conversion.Controls.Add(this.button2);
            this.tabPage_Conversion.Controls.Add(this.button1);
            this.tabPage_Conversion.Controls.Add(this.chkListB_Dossier_Conv);
            this.tabPage_Conversion.Controls.Add(this.tabControl_Dossier);
            this.tabPage_Conversion.Controls.Add(this.btn_Guid_List);
            this.tabPage_Conversion.Controls.Add(this.btn_export_kml_map);
            this.tabPage_Conversion.Controls.Add(this.lbl_coord_dalle_conv);
            this.tabPage_Conversion.Controls.Add(this.bnt_Groupe_pref);
            this.tabPage_Conversion.Controls.Add(this.lbl_poly_global);
            this.tabPage_Conversion.Controls.Add(this.lbl_poly_rowhouse);
            this.tabPage_Conversion.Controls.Add(this.lbl_poly_libObject);
            this.tabPage_Conversion.Controls.Add(this.lbl_poly_polyBuild);
            this.tabPage_Conversion.Controls.Add(this.lbl_poly_genBuild);
            this.tabPage_Conversion.Controls.Add(this.lbl_poly_rectveget);
            this.tabPage_Conversion.Controls.Add(this.lbl_poly_polyveget);
            this.tabPage_Conversion.Controls.Add(this.label28);
            this.tabPage_Conversion.Controls.Add(this.label27);
            this.tabPage_Conversion.Controls.Add(this.lbl_nb_fichiers);
            this.tabPage_Conversion.Controls.Add(this.label26);
            this.tabPage_Conversion.Controls.Add(this.label25);
            this.tabPage_Conversion.Controls.Add(this.label24);
            this.tabPage_Conversion.Controls.Add(this.label23);
            this.tabPage_Conversion.Controls.Add(this.btn_dossier_checkAll);
            this.tabPage_Conversion.Controls.Add(this.btn_fichier_checkAll);
            this.tabPage_Conversion.Controls.Add(this.btn_dossier_checkNone);
            this.tabPage_Conversion.Controls.Add(this.btn_fichier_checkNone);
            this.tabPage_Conversion.Controls.Add(this.btn_Convert_auto);
            this.tabPage_Conversion.Controls.Add(this.panel2);
            this.tabPage_Conversion.Controls.Add(this.panel1);
            this.tabPage_Conversion.Controls.Add(this.lbl_masque);
            this.tabPage_Conversion.Controls.Add(this.lbl_brut);
            this.tabPage_Conversion.Controls.Add(this.lbl_preview_finale);
            this.tabPage_Conversion.Controls.Add(this.lbl_fichiers_conv);
            this.tabPage_Conversion.Controls.Add(this.lbl_dossiers_conv);
            this.tabPage_Conversion.Controls.Add(this.pictB_Masque);
            this.tabPage_Conversion.Controls.Add(this.chkListB_Fichiers_Conv);
            this.tabPage_Conversion.Location = new System.Drawing.Point(4, 23);
            this.tabPage_Conversion.Name = "tabPage_Conversion";
            this.tabPage_Conversion.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Conversion.Size = new System.Drawing.Size(992, 679);
            this.tabPage_Conversion.TabIndex = 0;
            this.tabPage_Conversion.Text = "Conversion & Optimisation";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(17, 648);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(41, 19);
            this.button2.TabIndex = 23;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(100, 648);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(45, 20);
            this.button1.TabIndex = 22;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // chkListB_Dossier_Conv
            // 
            this.chkListB_Dossier_Conv.CheckOnClick = true;
            this.chkListB_Dossier_Conv.FormattingEnabled = true;
            this.chkListB_Dossier_Conv.Location = new System.Drawing.Point(6, 61);
            this.chkListB_Dossier_Conv.Name = "chkListB_Dossier_Conv";
            this.chkListB_Dossier_Conv.Size = new System.Drawing.Size(161, 124);
            this.chkListB_Dossier_Conv.TabIndex = 0;
            this.chkListB_Dossier_Conv.SelectedIndexChanged += new System.EventHandler(this.chkListB_Dossier_Conv_SelectedIndexChanged);
            this.chkListB_Dossier_Conv.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkListB_Dossier_Conv_MouseDown);
            // 
            // tabControl_Dossier
            // 
            this.tabControl_Dossier.Controls.Add(this.tabPage_principal);
            this.tabControl_Dossier.Controls.Add(this.tabPage_convert);
            this.tabControl_Dossier.Controls.Add(this.tabPage_mix);
            this.tabControl_Dossier.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl_Dossier.Location = new System.Drawing.Point(6, 39);
            this.tabControl_Dossier.Margin = new System.Windows.Forms.Padding(2);
            this.tabControl_Dossier.Name = "tabControl_Dossier";
            this.tabControl_Dossier.Padding = new System.Drawing.Point(5, 4);
            this.tabControl_Dossier.SelectedIndex = 0;
            this.tabControl_Dossier.ShowToolTips = true;
            this.tabControl_Dossier.Size = new System.Drawing.Size(161, 26);
            this.tabControl_Dossier.TabIndex = 21;
            this.tabControl_Dossier.SelectedIndexChanged += new System.EventHandler(this.tabControl_Dossier_SelectedIndexChanged);
            // 
            // tabPage_principal
            // 
            this.tabPage_principal.Location = new System.Drawing.Point(4, 23);
            this.tabPage_principal.Name = "tabPage_principal";
            this.tabPage_principal.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_principal.Size = new System.Drawing.Size(153, 0);
            this.tabPage_principal.TabIndex = 0;
            this.tabPage_principal.Text = "Groupe Dalles";
            this.tabPage_principal.UseVisualStyleBackColor = true;
            // 
            // tabPage_convert
            // 
            this.tabPage_convert.Location = new System.Drawing.Point(4, 23);
            this.tabPage_convert.Name = "tabPage_convert";
            this.tabPage_convert.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_convert.Size = new System.Drawing.Size(153, 0);
            this.tabPage_convert.TabIndex = 1;
            this.tabPage_convert.Text = "Convert";
            this.tabPage_convert.UseVisualStyleBackColor = true;
            // 
            // tabPage_mix
            // 
            this.tabPage_mix.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.tabPage_mix.Location = new System.Drawing.Point(4, 23);
            this.tabPage_mix.Name = "tabPage_mix";
            this.tabPage_mix.Size = new System.Drawing.Size(153, 0);
            this.tabPage_mix.TabIndex = 2;
            this.tabPage_mix.Text = "Mixage";
            this.tabPage_mix.UseVisualStyleBackColor = true;
            // 
            // btn_Guid_List
            // 
            this.btn_Guid_List.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Guid_List.Location = new System.Drawing.Point(177, 489);
            this.btn_Guid_List.Name = "btn_Guid_List";
            this.btn_Guid_List.Size = new System.Drawing.Size(81, 32);
            this.btn_Guid_List.TabIndex = 20;
            this.btn_Guid_List.Text = "GUID List";
            this.btn_Guid_List.UseVisualStyleBackColor = true;
            this.btn_Guid_List.Click += new System.EventHandler(this.button3_Click);
            // 
            // btn_export_kml_map
            // 
            this.btn_export_kml_map.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_export_kml_map.Location = new System.Drawing.Point(274, 489);
            this.btn_export_kml_map.Name = "btn_export_kml_map";
            this.btn_export_kml_map.Size = new System.Drawing.Size(88, 32);
            this.btn_export_kml_map.TabIndex = 19;
            this.btn_export_kml_map.Text = "Export Kml";
            this.btn_export_kml_map.UseVisualStyleBackColor = true;
            this.btn_export_kml_map.Click += new System.EventHandler(this.btn_export_kml_map_Click);
            this.btn_export_kml_map.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_export_kml_map_MouseDown);
            // 
            // lbl_coord_dalle_conv
            // 
            this.lbl_coord_dalle_conv.AutoSize = true;
            this.lbl_coord_dalle_conv.Location = new System.Drawing.Point(446, 655);
            this.lbl_coord_dalle_conv.Name = "lbl_coord_dalle_conv";
            this.lbl_coord_dalle_conv.Size = new System.Drawing.Size(0, 14);
            this.lbl_coord_dalle_conv.TabIndex = 18;
            this.lbl_coord_dalle_conv.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bnt_Groupe_pref
            // 
            this.bnt_Groupe_pref.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnt_Groupe_pref.BackgroundImage")));
            this.bnt_Groupe_pref.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bnt_Groupe_pref.Location = new System.Drawing.Point(145, 200);
            this.bnt_Groupe_pref.Name = "bnt_Groupe_pref";
            this.bnt_Groupe_pref.Size = new System.Drawing.Size(21, 23);
            this.bnt_Groupe_pref.TabIndex = 17;
            this.bnt_Groupe_pref.UseVisualStyleBackColor = true;
            this.bnt_Groupe_pref.Click += new System.EventHandler(this.button4_Click);
            // 
            // lbl_poly_global
            // 
            this.lbl_poly_global.AutoSize = true;
            this.lbl_poly_global.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_poly_global.Location = new System.Drawing.Point(179, 537);
            this.lbl_poly_global.Name = "lbl_poly_global";
            this.lbl_poly_global.Size = new System.Drawing.Size(130, 15);
            this.lbl_poly_global.TabIndex = 14;
            this.lbl_poly_global.Text = "Nombre total de Poly: ";
            // 
            // lbl_poly_rowhouse
            // 
            this.lbl_poly_rowhouse.AutoSize = true;
            this.lbl_poly_rowhouse.Location = new System.Drawing.Point(265, 602);
            this.lbl_poly_rowhouse.Name = "lbl_poly_rowhouse";
            this.lbl_poly_rowhouse.Size = new System.Drawing.Size(41, 14);
            this.lbl_poly_rowhouse.TabIndex = 13;
            this.lbl_poly_rowhouse.Text = "label29";
            // 
            // lbl_poly_libObject
            // 
            this.lbl_poly_libObject.AutoSize = true;
            this.lbl_poly_libObject.Location = new System.Drawing.Point(265, 617);
            this.lbl_poly_libObject.Name = "lbl_poly_libObject";
            this.lbl_poly_libObject.Size = new System.Drawing.Size(41, 14);
            this.lbl_poly_libObject.TabIndex = 13;
            this.lbl_poly_libObject.Text = "label29";
            // 
            // lbl_poly_polyBuild
            // 
            this.lbl_poly_polyBuild.AutoSize = true;
            this.lbl_poly_polyBuild.Location = new System.Drawing.Point(265, 634);
            this.lbl_poly_polyBuild.Name = "lbl_poly_polyBuild";
            this.lbl_poly_polyBuild.Size = new System.Drawing.Size(41, 14);
            this.lbl_poly_polyBuild.TabIndex = 13;
            this.lbl_poly_polyBuild.Text = "label29";
            // 
            // lbl_poly_genBuild
            // 
            this.lbl_poly_genBuild.AutoSize = true;
            this.lbl_poly_genBuild.Location = new System.Drawing.Point(265, 587);
            this.lbl_poly_genBuild.Name = "lbl_poly_genBuild";
            this.lbl_poly_genBuild.Size = new System.Drawing.Size(41, 14);
            this.lbl_poly_genBuild.TabIndex = 13;
            this.lbl_poly_genBuild.Text = "label29";
            // 
            // lbl_poly_rectveget
            // 
            this.lbl_poly_rectveget.AutoSize = true;
            this.lbl_poly_rectveget.Location = new System.Drawing.Point(265, 572);
            this.lbl_poly_rectveget.Name = "lbl_poly_rectveget";
            this.lbl_poly_rectveget.Size = new System.Drawing.Size(41, 14);
            this.lbl_poly_rectveget.TabIndex = 13;
            this.lbl_poly_rectveget.Text = "label29";
            // 
            // lbl_poly_polyveget
            // 
            this.lbl_poly_polyveget.AutoSize = true;
            this.lbl_poly_polyveget.Location = new System.Drawing.Point(265, 557);
            this.lbl_poly_polyveget.Name = "lbl_poly_polyveget";
            this.lbl_poly_polyveget.Size = new System.Drawing.Size(41, 14);
            this.lbl_poly_polyveget.TabIndex = 13;
            this.lbl_poly_polyveget.Text = "label29";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(179, 602);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(61, 14);
            this.label28.TabIndex = 12;
            this.label28.Text = "RowHouse";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(179, 617);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(75, 14);
            this.label27.TabIndex = 12;
            this.label27.Text = "Library Object";
            // 
            // lbl_nb_fichiers
            // 
            this.lbl_nb_fichiers.AutoSize = true;
            this.lbl_nb_fichiers.Location = new System.Drawing.Point(9, 632);
            this.lbl_nb_fichiers.Name = "lbl_nb_fichiers";
            this.lbl_nb_fichiers.Size = new System.Drawing.Size(0, 14);
            this.lbl_nb_fichiers.TabIndex = 12;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(179, 634);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(64, 14);
            this.label26.TabIndex = 12;
            this.label26.Text = "PolyBuilding";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(179, 587);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(82, 14);
            this.label25.TabIndex = 12;
            this.label25.Text = "GenericBuilding";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(179, 572);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(80, 14);
            this.label24.TabIndex = 12;
            this.label24.Text = "RectVegetation";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(179, 557);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(78, 14);
            this.label23.TabIndex = 12;
            this.label23.Text = "PolyVegetation";
            // 
            // btn_dossier_checkAll
            // 
            this.btn_dossier_checkAll.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_dossier_checkAll.Location = new System.Drawing.Point(129, 15);
            this.btn_dossier_checkAll.Name = "btn_dossier_checkAll";
            this.btn_dossier_checkAll.Size = new System.Drawing.Size(18, 23);
            this.btn_dossier_checkAll.TabIndex = 11;
            this.btn_dossier_checkAll.Text = "\uF050";
            this.btn_dossier_checkAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_dossier_checkAll.UseVisualStyleBackColor = true;
            this.btn_dossier_checkAll.Click += new System.EventHandler(this.btn_dossier_checkAll_Click);
            // 
            // btn_fichier_checkAll
            // 
            this.btn_fichier_checkAll.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_fichier_checkAll.Location = new System.Drawing.Point(109, 200);
            this.btn_fichier_checkAll.Name = "btn_fichier_checkAll";
            this.btn_fichier_checkAll.Size = new System.Drawing.Size(18, 23);
            this.btn_fichier_checkAll.TabIndex = 11;
            this.btn_fichier_checkAll.Text = "\uF050";
            this.btn_fichier_checkAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_fichier_checkAll.UseVisualStyleBackColor = true;
            this.btn_fichier_checkAll.Click += new System.EventHandler(this.btn_fichier_checkAll_Click);
            // 
            // btn_dossier_checkNone
            // 
            this.btn_dossier_checkNone.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_dossier_checkNone.Location = new System.Drawing.Point(147, 15);
            this.btn_dossier_checkNone.Name = "btn_dossier_checkNone";
            this.btn_dossier_checkNone.Size = new System.Drawing.Size(18, 23);
            this.btn_dossier_checkNone.TabIndex = 11;
            this.btn_dossier_checkNone.Text = "\uF04F";
            this.btn_dossier_checkNone.UseVisualStyleBackColor = true;
            this.btn_dossier_checkNone.Click += new System.EventHandler(this.btn_dossier_checkNone_Click);
            // 
            // btn_fichier_checkNone
            // 
            this.btn_fichier_checkNone.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_fichier_checkNone.Location = new System.Drawing.Point(127, 200);
            this.btn_fichier_checkNone.Name = "btn_fichier_checkNone";
            this.btn_fichier_checkNone.Size = new System.Drawing.Size(18, 23);
            this.btn_fichier_checkNone.TabIndex = 11;
            this.btn_fichier_checkNone.Text = "\uF04F";
            this.btn_fichier_checkNone.UseVisualStyleBackColor = true;
            this.btn_fichier_checkNone.Click += new System.EventHandler(this.btn_fichier_checkNone_Click);
            // 
            // btn_Convert_auto
            // 
            this.btn_Convert_auto.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Convert_auto.Location = new System.Drawing.Point(177, 442);
            this.btn_Convert_auto.Name = "btn_Convert_auto";
            this.btn_Convert_auto.Size = new System.Drawing.Size(185, 42);
            this.btn_Convert_auto.TabIndex = 10;
            this.btn_Convert_auto.Text = "Conversion";
            this.btn_Convert_auto.UseVisualStyleBackColor = true;
            this.btn_Convert_auto.Click += new System.EventHandler(this.Convert_auto_Click);
            this.btn_Convert_auto.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_Convert_auto_MouseDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pictB_preview_finale);
            this.panel2.Controls.Add(this.ckkB_active_fond);
            this.panel2.Location = new System.Drawing.Point(373, 42);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(606, 606);
            this.panel2.TabIndex = 8;
            // 
            // pictB_preview_finale
            // 
            this.pictB_preview_finale.BackColor = System.Drawing.Color.White;
            this.pictB_preview_finale.Image = ((System.Drawing.Image)(resources.GetObject("pictB_preview_finale.Image")));
            this.pictB_preview_finale.Location = new System.Drawing.Point(0, 0);
            this.pictB_preview_finale.MinimumSize = new System.Drawing.Size(606, 606);
            this.pictB_preview_finale.Name = "pictB_preview_finale";
            this.pictB_preview_finale.Size = new System.Drawing.Size(606, 606);
            this.pictB_preview_finale.TabIndex = 3;
            this.pictB_preview_finale.TabStop = false;
            this.pictB_preview_finale.Click += new System.EventHandler(this.pictB_preview_finale_Click);
            this.pictB_preview_finale.Paint += new System.Windows.Forms.PaintEventHandler(this.pictB_preview_finale_Paint);
            this.pictB_preview_finale.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictB_preview_finale_MouseDown);
            this.pictB_preview_finale.MouseEnter += new System.EventHandler(this.pictB_preview_finale_MouseEnter);
            this.pictB_preview_finale.MouseLeave += new System.EventHandler(this.pictB_preview_finale_MouseLeave);
            this.pictB_preview_finale.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictB_preview_finale_MouseMove);
            this.pictB_preview_finale.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictB_preview_finale_MouseUp);
            this.pictB_preview_finale.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pictB_preview_finale_MouseWheel);
            // 
            // ckkB_active_fond
            // 
            this.ckkB_active_fond.AutoSize = true;
            this.ckkB_active_fond.Location = new System.Drawing.Point(76, 64);
            this.ckkB_active_fond.Name = "ckkB_active_fond";
            this.ckkB_active_fond.Size = new System.Drawing.Size(113, 18);
            this.ckkB_active_fond.TabIndex = 5;
            this.ckkB_active_fond.Text = "Activer Fond AGN";
            this.ckkB_active_fond.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictB_preview_avant);
            this.panel1.Location = new System.Drawing.Point(177, 42);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(185, 185);
            this.panel1.TabIndex = 7;
            // 
            // pictB_preview_avant
            // 
            this.pictB_preview_avant.BackColor = System.Drawing.Color.White;
            this.pictB_preview_avant.Location = new System.Drawing.Point(0, 0);
            this.pictB_preview_avant.MinimumSize = new System.Drawing.Size(185, 185);
            this.pictB_preview_avant.Name = "pictB_preview_avant";
            this.pictB_preview_avant.Size = new System.Drawing.Size(185, 185);
            this.pictB_preview_avant.TabIndex = 2;
            this.pictB_preview_avant.TabStop = false;
            this.pictB_preview_avant.Click += new System.EventHandler(this.pictB_preview_avant_Click);
            this.pictB_preview_avant.Paint += new System.Windows.Forms.PaintEventHandler(this.pictB_preview_avant_Paint);
            this.pictB_preview_avant.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictB_preview_avant_MouseDown);
            this.pictB_preview_avant.MouseEnter += new System.EventHandler(this.pictB_preview_avant_MouseEnter);
            this.pictB_preview_avant.MouseLeave += new System.EventHandler(this.pictB_preview_avant_MouseLeave);
            this.pictB_preview_avant.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictB_preview_avant_MouseMove);
            this.pictB_preview_avant.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictB_preview_avant_MouseUp);
            this.pictB_preview_avant.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pictB_preview_avant_MouseWheel);
            // 
            // lbl_masque
            // 
            this.lbl_masque.AutoSize = true;
            this.lbl_masque.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_masque.Location = new System.Drawing.Point(174, 230);
            this.lbl_masque.Name = "lbl_masque";
            this.lbl_masque.Size = new System.Drawing.Size(83, 15);
            this.lbl_masque.TabIndex = 6;
            this.lbl_masque.Text = "Dalle Masque";
            // 
            // lbl_brut
            // 
            this.lbl_brut.AutoSize = true;
            this.lbl_brut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_brut.Location = new System.Drawing.Point(179, 18);
            this.lbl_brut.Name = "lbl_brut";
            this.lbl_brut.Size = new System.Drawing.Size(79, 15);
            this.lbl_brut.TabIndex = 6;
            this.lbl_brut.Text = "Preview brut";
            // 
            // lbl_preview_finale
            // 
            this.lbl_preview_finale.AutoSize = true;
            this.lbl_preview_finale.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_preview_finale.Location = new System.Drawing.Point(370, 18);
            this.lbl_preview_finale.Name = "lbl_preview_finale";
            this.lbl_preview_finale.Size = new System.Drawing.Size(145, 15);
            this.lbl_preview_finale.TabIndex = 6;
            this.lbl_preview_finale.Text = "Preview Dalle AGN finale";
            // 
            // lbl_fichiers_conv
            // 
            this.lbl_fichiers_conv.AutoSize = true;
            this.lbl_fichiers_conv.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_fichiers_conv.Location = new System.Drawing.Point(6, 202);
            this.lbl_fichiers_conv.Name = "lbl_fichiers_conv";
            this.lbl_fichiers_conv.Size = new System.Drawing.Size(52, 15);
            this.lbl_fichiers_conv.TabIndex = 6;
            this.lbl_fichiers_conv.Text = "Fichiers";
            // 
            // lbl_dossiers_conv
            // 
            this.lbl_dossiers_conv.AutoSize = true;
            this.lbl_dossiers_conv.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_dossiers_conv.Location = new System.Drawing.Point(6, 18);
            this.lbl_dossiers_conv.Name = "lbl_dossiers_conv";
            this.lbl_dossiers_conv.Size = new System.Drawing.Size(85, 15);
            this.lbl_dossiers_conv.TabIndex = 6;
            this.lbl_dossiers_conv.Text = "Dossiers AGN";
            // 
            // pictB_Masque
            // 
            this.pictB_Masque.BackColor = System.Drawing.Color.White;
            this.pictB_Masque.Location = new System.Drawing.Point(177, 249);
            this.pictB_Masque.Name = "pictB_Masque";
            this.pictB_Masque.Size = new System.Drawing.Size(185, 185);
            this.pictB_Masque.TabIndex = 3;
            this.pictB_Masque.TabStop = false;
            // 
            // chkListB_Fichiers_Conv
            // 
            this.chkListB_Fichiers_Conv.FormattingEnabled = true;
            this.chkListB_Fichiers_Conv.Location = new System.Drawing.Point(5, 230);
            this.chkListB_Fichiers_Conv.Name = "chkListB_Fichiers_Conv";
            this.chkListB_Fichiers_Conv.Size = new System.Drawing.Size(161, 394);
            this.chkListB_Fichiers_Conv.TabIndex = 1;
            this.chkListB_Fichiers_Conv.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkListB_Fichiers_Conv_ItemCheck);
            this.chkListB_Fichiers_Conv.SelectedIndexChanged += new System.EventHandler(this.chkListB_Fichiers_Conv_SelectedIndexChanged);
            // 
            // tabPage_mixage
            // 
            this.tabPage_mixage.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_mixage.Controls.Add(this.lbl_nb_fichiers_mix);
            this.tabPage_mixage.Controls.Add(this.rdB_jointure);
            this.tabPage_mixage.Controls.Add(this.rdB_rassembler);
            this.tabPage_mixage.Controls.Add(this.panel6);
            this.tabPage_mixage.Controls.Add(this.panel7);
            this.tabPage_mixage.Controls.Add(this.panel5);
            this.tabPage_mixage.Controls.Add(this.panel4);
            this.tabPage_mixage.Controls.Add(this.panel3);
            this.tabPage_mixage.Controls.Add(this.label32);
            this.tabPage_mixage.Controls.Add(this.btn_mixage);
            this.tabPage_mixage.Controls.Add(this.btn_check_all_mix);
            this.tabPage_mixage.Controls.Add(this.btn_check_none_mix);
            this.tabPage_mixage.Controls.Add(this.label31);
            this.tabPage_mixage.Controls.Add(this.chkListB_Fichiers_Mixage);
            this.tabPage_mixage.Controls.Add(this.label30);
            this.tabPage_mixage.Controls.Add(this.label29);
            this.tabPage_mixage.Controls.Add(this.btn_mix_dossier_checkall_02);
            this.tabPage_mixage.Controls.Add(this.btn_mix_dossier_checkall_01);
            this.tabPage_mixage.Controls.Add(this.btn_mix_dossier_checkNone_02);
            this.tabPage_mixage.Controls.Add(this.btn_mix_dossier_checkNone_01);
            this.tabPage_mixage.Controls.Add(this.bnt_mixage_2to1);
            this.tabPage_mixage.Controls.Add(this.bnt_mixage_1to2);
            this.tabPage_mixage.Controls.Add(this.btn_mix_dossier_param_02);
            this.tabPage_mixage.Controls.Add(this.btn_mix_dossier_param_01);
            this.tabPage_mixage.Controls.Add(this.chkListB_Dossier_Mixage02);
            this.tabPage_mixage.Controls.Add(this.chkListB_Dossier_Mixage01);
            this.tabPage_mixage.Location = new System.Drawing.Point(4, 23);
            this.tabPage_mixage.Name = "tabPage_mixage";
            this.tabPage_mixage.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_mixage.Size = new System.Drawing.Size(992, 679);
            this.tabPage_mixage.TabIndex = 1;
            this.tabPage_mixage.Text = "Mixage & Jointure";
            // 
            // lbl_nb_fichiers_mix
            // 
            this.lbl_nb_fichiers_mix.AutoSize = true;
            this.lbl_nb_fichiers_mix.Location = new System.Drawing.Point(18, 641);
            this.lbl_nb_fichiers_mix.Name = "lbl_nb_fichiers_mix";
            this.lbl_nb_fichiers_mix.Size = new System.Drawing.Size(0, 14);
            this.lbl_nb_fichiers_mix.TabIndex = 27;
            // 
            // rdB_jointure
            // 
            this.rdB_jointure.AutoSize = true;
            this.rdB_jointure.Checked = true;
            this.rdB_jointure.Location = new System.Drawing.Point(729, 10);
            this.rdB_jointure.Name = "rdB_jointure";
            this.rdB_jointure.Size = new System.Drawing.Size(93, 18);
            this.rdB_jointure.TabIndex = 26;
            this.rdB_jointure.TabStop = true;
            this.rdB_jointure.Text = "Créer Jointure";
            this.rdB_jointure.UseVisualStyleBackColor = true;
            // 
            // rdB_rassembler
            // 
            this.rdB_rassembler.AutoSize = true;
            this.rdB_rassembler.Location = new System.Drawing.Point(630, 10);
            this.rdB_rassembler.Name = "rdB_rassembler";
            this.rdB_rassembler.Size = new System.Drawing.Size(82, 18);
            this.rdB_rassembler.TabIndex = 26;
            this.rdB_rassembler.Text = "Rassembler";
            this.rdB_rassembler.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.pictB_previewmixage);
            this.panel6.Location = new System.Drawing.Point(352, 39);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(621, 621);
            this.panel6.TabIndex = 25;
            // 
            // pictB_previewmixage
            // 
            this.pictB_previewmixage.BackColor = System.Drawing.Color.White;
            this.pictB_previewmixage.Image = ((System.Drawing.Image)(resources.GetObject("pictB_previewmixage.Image")));
            this.pictB_previewmixage.Location = new System.Drawing.Point(0, 0);
            this.pictB_previewmixage.MinimumSize = new System.Drawing.Size(621, 621);
            this.pictB_previewmixage.Name = "pictB_previewmixage";
            this.pictB_previewmixage.Size = new System.Drawing.Size(621, 621);
            this.pictB_previewmixage.TabIndex = 3;
            this.pictB_previewmixage.TabStop = false;
            this.pictB_previewmixage.Click += new System.EventHandler(this.pictB_previewmixage_Click);
            this.pictB_previewmixage.Paint += new System.Windows.Forms.PaintEventHandler(this.pictB_previewmixage_Paint);
            this.pictB_previewmixage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictB_previewmixage_MouseDown);
            this.pictB_previewmixage.MouseEnter += new System.EventHandler(this.pictB_previewmixage_MouseEnter);
            this.pictB_previewmixage.MouseLeave += new System.EventHandler(this.pictB_previewmixage_MouseLeave);
            this.pictB_previewmixage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictB_previewmixage_MouseMove);
            this.pictB_previewmixage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictB_previewmixage_MouseUp);
            this.pictB_previewmixage.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pictB_previewmixage_MouseWheel);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.pictB_preview_mix04);
            this.panel7.Location = new System.Drawing.Point(189, 513);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(145, 145);
            this.panel7.TabIndex = 24;
            // 
            // pictB_preview_mix04
            // 
            this.pictB_preview_mix04.BackColor = System.Drawing.Color.White;
            this.pictB_preview_mix04.Image = global::IxvaRex.Properties.Resources.no_agn_small2;
            this.pictB_preview_mix04.Location = new System.Drawing.Point(0, 0);
            this.pictB_preview_mix04.MinimumSize = new System.Drawing.Size(145, 145);
            this.pictB_preview_mix04.Name = "pictB_preview_mix04";
            this.pictB_preview_mix04.Size = new System.Drawing.Size(145, 145);
            this.pictB_preview_mix04.TabIndex = 2;
            this.pictB_preview_mix04.TabStop = false;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.pictB_preview_mix03);
            this.panel5.Location = new System.Drawing.Point(189, 355);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(145, 145);
            this.panel5.TabIndex = 24;
            // 
            // pictB_preview_mix03
            // 
            this.pictB_preview_mix03.BackColor = System.Drawing.Color.White;
            this.pictB_preview_mix03.Image = global::IxvaRex.Properties.Resources.no_agn_small2;
            this.pictB_preview_mix03.Location = new System.Drawing.Point(0, 0);
            this.pictB_preview_mix03.MinimumSize = new System.Drawing.Size(145, 145);
            this.pictB_preview_mix03.Name = "pictB_preview_mix03";
            this.pictB_preview_mix03.Size = new System.Drawing.Size(145, 145);
            this.pictB_preview_mix03.TabIndex = 2;
            this.pictB_preview_mix03.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pictB_preview_mix02);
            this.panel4.Location = new System.Drawing.Point(189, 197);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(145, 145);
            this.panel4.TabIndex = 24;
            // 
            // pictB_preview_mix02
            // 
            this.pictB_preview_mix02.BackColor = System.Drawing.Color.White;
            this.pictB_preview_mix02.Image = global::IxvaRex.Properties.Resources.no_agn_small2;
            this.pictB_preview_mix02.Location = new System.Drawing.Point(0, 0);
            this.pictB_preview_mix02.MinimumSize = new System.Drawing.Size(145, 145);
            this.pictB_preview_mix02.Name = "pictB_preview_mix02";
            this.pictB_preview_mix02.Size = new System.Drawing.Size(145, 145);
            this.pictB_preview_mix02.TabIndex = 2;
            this.pictB_preview_mix02.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pictB_preview_mix01);
            this.panel3.Location = new System.Drawing.Point(189, 39);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(145, 145);
            this.panel3.TabIndex = 24;
            // 
            // pictB_preview_mix01
            // 
            this.pictB_preview_mix01.BackColor = System.Drawing.Color.White;
            this.pictB_preview_mix01.Image = global::IxvaRex.Properties.Resources.no_agn_small2;
            this.pictB_preview_mix01.Location = new System.Drawing.Point(0, 0);
            this.pictB_preview_mix01.MinimumSize = new System.Drawing.Size(145, 145);
            this.pictB_preview_mix01.Name = "pictB_preview_mix01";
            this.pictB_preview_mix01.Size = new System.Drawing.Size(145, 145);
            this.pictB_preview_mix01.TabIndex = 2;
            this.pictB_preview_mix01.TabStop = false;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.Location = new System.Drawing.Point(357, 16);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(145, 15);
            this.label32.TabIndex = 22;
            this.label32.Text = "Preview Dalle AGN finale";
            // 
            // btn_mixage
            // 
            this.btn_mixage.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_mixage.Location = new System.Drawing.Point(848, 3);
            this.btn_mixage.Name = "btn_mixage";
            this.btn_mixage.Size = new System.Drawing.Size(125, 32);
            this.btn_mixage.TabIndex = 20;
            this.btn_mixage.Text = "Mixage";
            this.btn_mixage.UseVisualStyleBackColor = true;
            this.btn_mixage.Click += new System.EventHandler(this.btn_mixage_Click);
            this.btn_mixage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_mixage_MouseDown);
            // 
            // btn_check_all_mix
            // 
            this.btn_check_all_mix.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_check_all_mix.Location = new System.Drawing.Point(123, 331);
            this.btn_check_all_mix.Name = "btn_check_all_mix";
            this.btn_check_all_mix.Size = new System.Drawing.Size(18, 23);
            this.btn_check_all_mix.TabIndex = 18;
            this.btn_check_all_mix.Text = "\uF050";
            this.btn_check_all_mix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_check_all_mix.UseVisualStyleBackColor = true;
            this.btn_check_all_mix.Click += new System.EventHandler(this.btn_check_all_mix_Click);
            // 
            // btn_check_none_mix
            // 
            this.btn_check_none_mix.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_check_none_mix.Location = new System.Drawing.Point(141, 331);
            this.btn_check_none_mix.Name = "btn_check_none_mix";
            this.btn_check_none_mix.Size = new System.Drawing.Size(18, 23);
            this.btn_check_none_mix.TabIndex = 17;
            this.btn_check_none_mix.Text = "\uF04F";
            this.btn_check_none_mix.UseVisualStyleBackColor = true;
            this.btn_check_none_mix.Click += new System.EventHandler(this.btn_check_none_mix_Click);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label31.Location = new System.Drawing.Point(11, 333);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(113, 15);
            this.label31.TabIndex = 16;
            this.label31.Text = "Fichiers Communs";
            // 
            // chkListB_Fichiers_Mixage
            // 
            this.chkListB_Fichiers_Mixage.FormattingEnabled = true;
            this.chkListB_Fichiers_Mixage.Location = new System.Drawing.Point(14, 356);
            this.chkListB_Fichiers_Mixage.Name = "chkListB_Fichiers_Mixage";
            this.chkListB_Fichiers_Mixage.Size = new System.Drawing.Size(144, 274);
            this.chkListB_Fichiers_Mixage.TabIndex = 15;
            this.chkListB_Fichiers_Mixage.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkListB_Fichiers_Mixage_ItemCheck);
            this.chkListB_Fichiers_Mixage.SelectedIndexChanged += new System.EventHandler(this.chkListB_Fichiers_Mixage_SelectedIndexChanged);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.Location = new System.Drawing.Point(11, 191);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(58, 15);
            this.label30.TabIndex = 14;
            this.label30.Text = "Groupe 2";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.Location = new System.Drawing.Point(11, 18);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(58, 15);
            this.label29.TabIndex = 14;
            this.label29.Text = "Groupe 1";
            // 
            // btn_mix_dossier_checkall_02
            // 
            this.btn_mix_dossier_checkall_02.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_mix_dossier_checkall_02.Location = new System.Drawing.Point(99, 184);
            this.btn_mix_dossier_checkall_02.Name = "btn_mix_dossier_checkall_02";
            this.btn_mix_dossier_checkall_02.Size = new System.Drawing.Size(18, 23);
            this.btn_mix_dossier_checkall_02.TabIndex = 13;
            this.btn_mix_dossier_checkall_02.Text = "\uF050";
            this.btn_mix_dossier_checkall_02.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_mix_dossier_checkall_02.UseVisualStyleBackColor = true;
            this.btn_mix_dossier_checkall_02.Click += new System.EventHandler(this.btn_mix_dossier_checkall_02_Click);
            // 
            // btn_mix_dossier_checkall_01
            // 
            this.btn_mix_dossier_checkall_01.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_mix_dossier_checkall_01.Location = new System.Drawing.Point(101, 14);
            this.btn_mix_dossier_checkall_01.Name = "btn_mix_dossier_checkall_01";
            this.btn_mix_dossier_checkall_01.Size = new System.Drawing.Size(18, 23);
            this.btn_mix_dossier_checkall_01.TabIndex = 13;
            this.btn_mix_dossier_checkall_01.Text = "\uF050";
            this.btn_mix_dossier_checkall_01.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_mix_dossier_checkall_01.UseVisualStyleBackColor = true;
            this.btn_mix_dossier_checkall_01.Click += new System.EventHandler(this.btn_mix_dossier_checkall_01_Click);
            // 
            // btn_mix_dossier_checkNone_02
            // 
            this.btn_mix_dossier_checkNone_02.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_mix_dossier_checkNone_02.Location = new System.Drawing.Point(118, 184);
            this.btn_mix_dossier_checkNone_02.Name = "btn_mix_dossier_checkNone_02";
            this.btn_mix_dossier_checkNone_02.Size = new System.Drawing.Size(18, 23);
            this.btn_mix_dossier_checkNone_02.TabIndex = 12;
            this.btn_mix_dossier_checkNone_02.Text = "\uF04F";
            this.btn_mix_dossier_checkNone_02.UseVisualStyleBackColor = true;
            this.btn_mix_dossier_checkNone_02.Click += new System.EventHandler(this.btn_mix_dossier_checkNone_02_Click);
            // 
            // btn_mix_dossier_checkNone_01
            // 
            this.btn_mix_dossier_checkNone_01.Font = new System.Drawing.Font("Wingdings 2", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_mix_dossier_checkNone_01.Location = new System.Drawing.Point(120, 14);
            this.btn_mix_dossier_checkNone_01.Name = "btn_mix_dossier_checkNone_01";
            this.btn_mix_dossier_checkNone_01.Size = new System.Drawing.Size(18, 23);
            this.btn_mix_dossier_checkNone_01.TabIndex = 12;
            this.btn_mix_dossier_checkNone_01.Text = "\uF04F";
            this.btn_mix_dossier_checkNone_01.UseVisualStyleBackColor = true;
            this.btn_mix_dossier_checkNone_01.Click += new System.EventHandler(this.btn_mix_dossier_checkNone_01_Click);
            // 
            // bnt_mixage_2to1
            // 
            this.bnt_mixage_2to1.Font = new System.Drawing.Font("Wingdings 3", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.bnt_mixage_2to1.Location = new System.Drawing.Point(44, 155);
            this.bnt_mixage_2to1.Name = "bnt_mixage_2to1";
            this.bnt_mixage_2to1.Size = new System.Drawing.Size(25, 29);
            this.bnt_mixage_2to1.TabIndex = 2;
            this.bnt_mixage_2to1.Text = "\uF0C7";
            this.bnt_mixage_2to1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bnt_mixage_2to1.UseVisualStyleBackColor = true;
            this.bnt_mixage_2to1.Click += new System.EventHandler(this.bnt_mixage_2to1_Click);
            // 
            // bnt_mixage_1to2
            // 
            this.bnt_mixage_1to2.Font = new System.Drawing.Font("Wingdings 3", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.bnt_mixage_1to2.Location = new System.Drawing.Point(13, 155);
            this.bnt_mixage_1to2.Name = "bnt_mixage_1to2";
            this.bnt_mixage_1to2.Size = new System.Drawing.Size(25, 29);
            this.bnt_mixage_1to2.TabIndex = 2;
            this.bnt_mixage_1to2.Text = "\uF0C8";
            this.bnt_mixage_1to2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bnt_mixage_1to2.UseVisualStyleBackColor = true;
            this.bnt_mixage_1to2.Click += new System.EventHandler(this.bnt_mixage_1to2_Click);
            // 
            // btn_mix_dossier_param_02
            // 
            this.btn_mix_dossier_param_02.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_mix_dossier_param_02.BackgroundImage")));
            this.btn_mix_dossier_param_02.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_mix_dossier_param_02.Location = new System.Drawing.Point(136, 184);
            this.btn_mix_dossier_param_02.Name = "btn_mix_dossier_param_02";
            this.btn_mix_dossier_param_02.Size = new System.Drawing.Size(21, 23);
            this.btn_mix_dossier_param_02.TabIndex = 3;
            this.btn_mix_dossier_param_02.UseVisualStyleBackColor = true;
            this.btn_mix_dossier_param_02.Click += new System.EventHandler(this.btn_mix_dossier_param_02_Click);
            // 
            // btn_mix_dossier_param_01
            // 
            this.btn_mix_dossier_param_01.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_mix_dossier_param_01.BackgroundImage")));
            this.btn_mix_dossier_param_01.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_mix_dossier_param_01.Location = new System.Drawing.Point(138, 14);
            this.btn_mix_dossier_param_01.Name = "btn_mix_dossier_param_01";
            this.btn_mix_dossier_param_01.Size = new System.Drawing.Size(21, 23);
            this.btn_mix_dossier_param_01.TabIndex = 3;
            this.btn_mix_dossier_param_01.UseVisualStyleBackColor = true;
            this.btn_mix_dossier_param_01.Click += new System.EventHandler(this.btn_mix_dossier_param_01_Click);
            // 
            // chkListB_Dossier_Mixage02
            // 
            this.chkListB_Dossier_Mixage02.CheckOnClick = true;
            this.chkListB_Dossier_Mixage02.FormattingEnabled = true;
            this.chkListB_Dossier_Mixage02.Location = new System.Drawing.Point(14, 209);
            this.chkListB_Dossier_Mixage02.Name = "chkListB_Dossier_Mixage02";
            this.chkListB_Dossier_Mixage02.Size = new System.Drawing.Size(144, 109);
            this.chkListB_Dossier_Mixage02.TabIndex = 1;
            this.chkListB_Dossier_Mixage02.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkListB_Dossier_Mixage02_ItemCheck);
            this.chkListB_Dossier_Mixage02.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chkListB_Dossier_Mixage02_MouseUp);
            // 
            // chkListB_Dossier_Mixage01
            // 
            this.chkListB_Dossier_Mixage01.CheckOnClick = true;
            this.chkListB_Dossier_Mixage01.FormattingEnabled = true;
            this.chkListB_Dossier_Mixage01.Location = new System.Drawing.Point(14, 39);
            this.chkListB_Dossier_Mixage01.Name = "chkListB_Dossier_Mixage01";
            this.chkListB_Dossier_Mixage01.Size = new System.Drawing.Size(145, 109);
            this.chkListB_Dossier_Mixage01.TabIndex = 1;
            this.chkListB_Dossier_Mixage01.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkListB_Dossier_Mixage01_ItemCheck);
            this.chkListB_Dossier_Mixage01.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chkListB_Dossier_Mixage01_MouseUp);
            // 
            // tabPage_Guid
            // 
            this.tabPage_Guid.AutoScroll = true;
            this.tabPage_Guid.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_Guid.Controls.Add(this.tabCtrl_GUID);
            this.tabPage_Guid.Controls.Add(this.chkB_Fichier_Rempl);
            this.tabPage_Guid.Location = new System.Drawing.Point(4, 23);
            this.tabPage_Guid.Name = "tabPage_Guid";
            this.tabPage_Guid.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Guid.Size = new System.Drawing.Size(992, 679);
            this.tabPage_Guid.TabIndex = 2;
            this.tabPage_Guid.Text = "Configuration GUID";
            // 
            // tabCtrl_GUID
            // 
            this.tabCtrl_GUID.Controls.Add(this.tabPage1);
            this.tabCtrl_GUID.Controls.Add(this.tabPage4);
            this.tabCtrl_GUID.Controls.Add(this.tabPage2);
            this.tabCtrl_GUID.Controls.Add(this.tabPage3);
            this.tabCtrl_GUID.Location = new System.Drawing.Point(108, 14);
            this.tabCtrl_GUID.Name = "tabCtrl_GUID";
            this.tabCtrl_GUID.SelectedIndex = 0;
            this.tabCtrl_GUID.Size = new System.Drawing.Size(730, 620);
            this.tabCtrl_GUID.TabIndex = 13;
            this.tabCtrl_GUID.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_PolyBuilding_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_dest_03);
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_source_03);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Guid_dest_03);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Guid_source_03);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_dest_03);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_source_03);
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_dest_04);
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_source_04);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Guid_dest_04);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Guid_source_04);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_dest_04);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_source_04);
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_dest_02);
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_source_02);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Guid_dest_02);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Guid_source_02);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_dest_02);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_source_02);
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_dest_01);
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_source_01);
            this.tabPage1.Controls.Add(this.btn_Guid_GenericBuilding_Defaut);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Guid_dest_01);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Guid_source_01);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_guid_Defaut);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_dest_01);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_source_01);
            this.tabPage1.Controls.Add(this.txtB_Guid_GenericBuilding_Nom_Defaut);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.lbl_building_defaut);
            this.tabPage1.Controls.Add(this.chkB_building_rempl_01);
            this.tabPage1.Controls.Add(this.chkB_building_rempl_Defaut);
            this.tabPage1.Controls.Add(this.chkB_building_rempl_02);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.chkB_building_rempl_03);
            this.tabPage1.Controls.Add(this.chkB_building_rempl_04);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(722, 593);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Generic Building";
            // 
            // btn_Guid_GenericBuilding_dest_03
            // 
            this.btn_Guid_GenericBuilding_dest_03.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_dest_03.Location = new System.Drawing.Point(667, 309);
            this.btn_Guid_GenericBuilding_dest_03.Name = "btn_Guid_GenericBuilding_dest_03";
            this.btn_Guid_GenericBuilding_dest_03.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_dest_03.TabIndex = 36;
            this.btn_Guid_GenericBuilding_dest_03.Text = "\uF071";
            this.btn_Guid_GenericBuilding_dest_03.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_dest_03.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_dest_03_Click);
            // 
            // btn_Guid_GenericBuilding_source_03
            // 
            this.btn_Guid_GenericBuilding_source_03.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_source_03.Location = new System.Drawing.Point(667, 250);
            this.btn_Guid_GenericBuilding_source_03.Name = "btn_Guid_GenericBuilding_source_03";
            this.btn_Guid_GenericBuilding_source_03.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_source_03.TabIndex = 37;
            this.btn_Guid_GenericBuilding_source_03.Text = "\uF071";
            this.btn_Guid_GenericBuilding_source_03.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_source_03.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_source_03_Click);
            // 
            // txtB_Guid_GenericBuilding_Guid_dest_03
            // 
            this.txtB_Guid_GenericBuilding_Guid_dest_03.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_Guid_dest_03.Location = new System.Drawing.Point(420, 332);
            this.txtB_Guid_GenericBuilding_Guid_dest_03.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Guid_dest_03.Name = "txtB_Guid_GenericBuilding_Guid_dest_03";
            this.txtB_Guid_GenericBuilding_Guid_dest_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Guid_dest_03.TabIndex = 35;
            this.txtB_Guid_GenericBuilding_Guid_dest_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Guid_source_03
            // 
            this.txtB_Guid_GenericBuilding_Guid_source_03.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_Guid_source_03.Location = new System.Drawing.Point(420, 272);
            this.txtB_Guid_GenericBuilding_Guid_source_03.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Guid_source_03.Name = "txtB_Guid_GenericBuilding_Guid_source_03";
            this.txtB_Guid_GenericBuilding_Guid_source_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Guid_source_03.TabIndex = 32;
            this.txtB_Guid_GenericBuilding_Guid_source_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_dest_03
            // 
            this.txtB_Guid_GenericBuilding_Nom_dest_03.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_dest_03.Location = new System.Drawing.Point(420, 309);
            this.txtB_Guid_GenericBuilding_Nom_dest_03.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_dest_03.Name = "txtB_Guid_GenericBuilding_Nom_dest_03";
            this.txtB_Guid_GenericBuilding_Nom_dest_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_dest_03.TabIndex = 33;
            this.txtB_Guid_GenericBuilding_Nom_dest_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_source_03
            // 
            this.txtB_Guid_GenericBuilding_Nom_source_03.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_source_03.Location = new System.Drawing.Point(420, 250);
            this.txtB_Guid_GenericBuilding_Nom_source_03.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_source_03.Name = "txtB_Guid_GenericBuilding_Nom_source_03";
            this.txtB_Guid_GenericBuilding_Nom_source_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_source_03.TabIndex = 34;
            this.txtB_Guid_GenericBuilding_Nom_source_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_GenericBuilding_dest_04
            // 
            this.btn_Guid_GenericBuilding_dest_04.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_dest_04.Location = new System.Drawing.Point(667, 479);
            this.btn_Guid_GenericBuilding_dest_04.Name = "btn_Guid_GenericBuilding_dest_04";
            this.btn_Guid_GenericBuilding_dest_04.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_dest_04.TabIndex = 30;
            this.btn_Guid_GenericBuilding_dest_04.Text = "\uF071";
            this.btn_Guid_GenericBuilding_dest_04.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_dest_04.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_dest_04_Click);
            // 
            // btn_Guid_GenericBuilding_source_04
            // 
            this.btn_Guid_GenericBuilding_source_04.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_source_04.Location = new System.Drawing.Point(667, 420);
            this.btn_Guid_GenericBuilding_source_04.Name = "btn_Guid_GenericBuilding_source_04";
            this.btn_Guid_GenericBuilding_source_04.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_source_04.TabIndex = 31;
            this.btn_Guid_GenericBuilding_source_04.Text = "\uF071";
            this.btn_Guid_GenericBuilding_source_04.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_source_04.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_source_04_Click);
            // 
            // txtB_Guid_GenericBuilding_Guid_dest_04
            // 
            this.txtB_Guid_GenericBuilding_Guid_dest_04.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_Guid_dest_04.Location = new System.Drawing.Point(420, 502);
            this.txtB_Guid_GenericBuilding_Guid_dest_04.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Guid_dest_04.Name = "txtB_Guid_GenericBuilding_Guid_dest_04";
            this.txtB_Guid_GenericBuilding_Guid_dest_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Guid_dest_04.TabIndex = 29;
            this.txtB_Guid_GenericBuilding_Guid_dest_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Guid_source_04
            // 
            this.txtB_Guid_GenericBuilding_Guid_source_04.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_Guid_source_04.Location = new System.Drawing.Point(420, 443);
            this.txtB_Guid_GenericBuilding_Guid_source_04.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Guid_source_04.Name = "txtB_Guid_GenericBuilding_Guid_source_04";
            this.txtB_Guid_GenericBuilding_Guid_source_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Guid_source_04.TabIndex = 26;
            this.txtB_Guid_GenericBuilding_Guid_source_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_dest_04
            // 
            this.txtB_Guid_GenericBuilding_Nom_dest_04.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_dest_04.Location = new System.Drawing.Point(420, 479);
            this.txtB_Guid_GenericBuilding_Nom_dest_04.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_dest_04.Name = "txtB_Guid_GenericBuilding_Nom_dest_04";
            this.txtB_Guid_GenericBuilding_Nom_dest_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_dest_04.TabIndex = 27;
            this.txtB_Guid_GenericBuilding_Nom_dest_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_source_04
            // 
            this.txtB_Guid_GenericBuilding_Nom_source_04.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_source_04.Location = new System.Drawing.Point(420, 420);
            this.txtB_Guid_GenericBuilding_Nom_source_04.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_source_04.Name = "txtB_Guid_GenericBuilding_Nom_source_04";
            this.txtB_Guid_GenericBuilding_Nom_source_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_source_04.TabIndex = 28;
            this.txtB_Guid_GenericBuilding_Nom_source_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_GenericBuilding_dest_02
            // 
            this.btn_Guid_GenericBuilding_dest_02.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_dest_02.Location = new System.Drawing.Point(303, 477);
            this.btn_Guid_GenericBuilding_dest_02.Name = "btn_Guid_GenericBuilding_dest_02";
            this.btn_Guid_GenericBuilding_dest_02.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_dest_02.TabIndex = 24;
            this.btn_Guid_GenericBuilding_dest_02.Text = "\uF071";
            this.btn_Guid_GenericBuilding_dest_02.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_dest_02.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_dest_02_Click);
            // 
            // btn_Guid_GenericBuilding_source_02
            // 
            this.btn_Guid_GenericBuilding_source_02.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_source_02.Location = new System.Drawing.Point(303, 418);
            this.btn_Guid_GenericBuilding_source_02.Name = "btn_Guid_GenericBuilding_source_02";
            this.btn_Guid_GenericBuilding_source_02.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_source_02.TabIndex = 25;
            this.btn_Guid_GenericBuilding_source_02.Text = "\uF071";
            this.btn_Guid_GenericBuilding_source_02.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_source_02.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_source_02_Click);
            // 
            // txtB_Guid_GenericBuilding_Guid_dest_02
            // 
            this.txtB_Guid_GenericBuilding_Guid_dest_02.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_Guid_dest_02.Location = new System.Drawing.Point(56, 500);
            this.txtB_Guid_GenericBuilding_Guid_dest_02.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Guid_dest_02.Name = "txtB_Guid_GenericBuilding_Guid_dest_02";
            this.txtB_Guid_GenericBuilding_Guid_dest_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Guid_dest_02.TabIndex = 23;
            this.txtB_Guid_GenericBuilding_Guid_dest_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Guid_source_02
            // 
            this.txtB_Guid_GenericBuilding_Guid_source_02.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_Guid_source_02.Location = new System.Drawing.Point(56, 440);
            this.txtB_Guid_GenericBuilding_Guid_source_02.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Guid_source_02.Name = "txtB_Guid_GenericBuilding_Guid_source_02";
            this.txtB_Guid_GenericBuilding_Guid_source_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Guid_source_02.TabIndex = 20;
            this.txtB_Guid_GenericBuilding_Guid_source_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_dest_02
            // 
            this.txtB_Guid_GenericBuilding_Nom_dest_02.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_dest_02.Location = new System.Drawing.Point(56, 477);
            this.txtB_Guid_GenericBuilding_Nom_dest_02.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_dest_02.Name = "txtB_Guid_GenericBuilding_Nom_dest_02";
            this.txtB_Guid_GenericBuilding_Nom_dest_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_dest_02.TabIndex = 21;
            this.txtB_Guid_GenericBuilding_Nom_dest_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_source_02
            // 
            this.txtB_Guid_GenericBuilding_Nom_source_02.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_source_02.Location = new System.Drawing.Point(56, 418);
            this.txtB_Guid_GenericBuilding_Nom_source_02.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_source_02.Name = "txtB_Guid_GenericBuilding_Nom_source_02";
            this.txtB_Guid_GenericBuilding_Nom_source_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_source_02.TabIndex = 22;
            this.txtB_Guid_GenericBuilding_Nom_source_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_GenericBuilding_dest_01
            // 
            this.btn_Guid_GenericBuilding_dest_01.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_dest_01.Location = new System.Drawing.Point(303, 309);
            this.btn_Guid_GenericBuilding_dest_01.Name = "btn_Guid_GenericBuilding_dest_01";
            this.btn_Guid_GenericBuilding_dest_01.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_dest_01.TabIndex = 13;
            this.btn_Guid_GenericBuilding_dest_01.Text = "\uF071";
            this.btn_Guid_GenericBuilding_dest_01.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_dest_01.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_dest_01_Click);
            // 
            // btn_Guid_GenericBuilding_source_01
            // 
            this.btn_Guid_GenericBuilding_source_01.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_source_01.Location = new System.Drawing.Point(303, 250);
            this.btn_Guid_GenericBuilding_source_01.Name = "btn_Guid_GenericBuilding_source_01";
            this.btn_Guid_GenericBuilding_source_01.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_source_01.TabIndex = 13;
            this.btn_Guid_GenericBuilding_source_01.Text = "\uF071";
            this.btn_Guid_GenericBuilding_source_01.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_source_01.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_source_01_Click);
            // 
            // btn_Guid_GenericBuilding_Defaut
            // 
            this.btn_Guid_GenericBuilding_Defaut.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_GenericBuilding_Defaut.Location = new System.Drawing.Point(487, 92);
            this.btn_Guid_GenericBuilding_Defaut.Name = "btn_Guid_GenericBuilding_Defaut";
            this.btn_Guid_GenericBuilding_Defaut.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_GenericBuilding_Defaut.TabIndex = 13;
            this.btn_Guid_GenericBuilding_Defaut.Text = "\uF071";
            this.btn_Guid_GenericBuilding_Defaut.UseVisualStyleBackColor = true;
            this.btn_Guid_GenericBuilding_Defaut.Click += new System.EventHandler(this.btn_Guid_GenericBuilding_Defaut_Click);
            // 
            // txtB_Guid_GenericBuilding_Guid_dest_01
            // 
            this.txtB_Guid_GenericBuilding_Guid_dest_01.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_Guid_dest_01.Location = new System.Drawing.Point(56, 332);
            this.txtB_Guid_GenericBuilding_Guid_dest_01.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Guid_dest_01.Name = "txtB_Guid_GenericBuilding_Guid_dest_01";
            this.txtB_Guid_GenericBuilding_Guid_dest_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Guid_dest_01.TabIndex = 12;
            this.txtB_Guid_GenericBuilding_Guid_dest_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Guid_source_01
            // 
            this.txtB_Guid_GenericBuilding_Guid_source_01.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_Guid_source_01.Location = new System.Drawing.Point(56, 272);
            this.txtB_Guid_GenericBuilding_Guid_source_01.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Guid_source_01.Name = "txtB_Guid_GenericBuilding_Guid_source_01";
            this.txtB_Guid_GenericBuilding_Guid_source_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Guid_source_01.TabIndex = 12;
            this.txtB_Guid_GenericBuilding_Guid_source_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_guid_Defaut
            // 
            this.txtB_Guid_GenericBuilding_guid_Defaut.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_GenericBuilding_guid_Defaut.Location = new System.Drawing.Point(240, 114);
            this.txtB_Guid_GenericBuilding_guid_Defaut.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_guid_Defaut.Name = "txtB_Guid_GenericBuilding_guid_Defaut";
            this.txtB_Guid_GenericBuilding_guid_Defaut.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_guid_Defaut.TabIndex = 12;
            this.txtB_Guid_GenericBuilding_guid_Defaut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_dest_01
            // 
            this.txtB_Guid_GenericBuilding_Nom_dest_01.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_dest_01.Location = new System.Drawing.Point(56, 309);
            this.txtB_Guid_GenericBuilding_Nom_dest_01.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_dest_01.Name = "txtB_Guid_GenericBuilding_Nom_dest_01";
            this.txtB_Guid_GenericBuilding_Nom_dest_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_dest_01.TabIndex = 12;
            this.txtB_Guid_GenericBuilding_Nom_dest_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_source_01
            // 
            this.txtB_Guid_GenericBuilding_Nom_source_01.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_source_01.Location = new System.Drawing.Point(56, 250);
            this.txtB_Guid_GenericBuilding_Nom_source_01.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_source_01.Name = "txtB_Guid_GenericBuilding_Nom_source_01";
            this.txtB_Guid_GenericBuilding_Nom_source_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_source_01.TabIndex = 12;
            this.txtB_Guid_GenericBuilding_Nom_source_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_GenericBuilding_Nom_Defaut
            // 
            this.txtB_Guid_GenericBuilding_Nom_Defaut.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_GenericBuilding_Nom_Defaut.Location = new System.Drawing.Point(240, 92);
            this.txtB_Guid_GenericBuilding_Nom_Defaut.MaxLength = 60;
            this.txtB_Guid_GenericBuilding_Nom_Defaut.Name = "txtB_Guid_GenericBuilding_Nom_Defaut";
            this.txtB_Guid_GenericBuilding_Nom_Defaut.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_GenericBuilding_Nom_Defaut.TabIndex = 12;
            this.txtB_Guid_GenericBuilding_Nom_Defaut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(388, 481);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(26, 15);
            this.label4.TabIndex = 11;
            this.label4.Text = "par";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(388, 307);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(26, 15);
            this.label3.TabIndex = 11;
            this.label3.Text = "par";
            // 
            // lbl_building_defaut
            // 
            this.lbl_building_defaut.AutoSize = true;
            this.lbl_building_defaut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_building_defaut.Location = new System.Drawing.Point(237, 64);
            this.lbl_building_defaut.Name = "lbl_building_defaut";
            this.lbl_building_defaut.Size = new System.Drawing.Size(66, 15);
            this.lbl_building_defaut.TabIndex = 9;
            this.lbl_building_defaut.Text = "Par defaut";
            // 
            // chkB_building_rempl_01
            // 
            this.chkB_building_rempl_01.AutoSize = true;
            this.chkB_building_rempl_01.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_building_rempl_01.Location = new System.Drawing.Point(56, 223);
            this.chkB_building_rempl_01.Name = "chkB_building_rempl_01";
            this.chkB_building_rempl_01.Size = new System.Drawing.Size(88, 19);
            this.chkB_building_rempl_01.TabIndex = 10;
            this.chkB_building_rempl_01.Text = "Remplacer";
            this.chkB_building_rempl_01.UseVisualStyleBackColor = true;
            // 
            // chkB_building_rempl_Defaut
            // 
            this.chkB_building_rempl_Defaut.AutoSize = true;
            this.chkB_building_rempl_Defaut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_building_rempl_Defaut.Location = new System.Drawing.Point(240, 142);
            this.chkB_building_rempl_Defaut.Name = "chkB_building_rempl_Defaut";
            this.chkB_building_rempl_Defaut.Size = new System.Drawing.Size(88, 19);
            this.chkB_building_rempl_Defaut.TabIndex = 10;
            this.chkB_building_rempl_Defaut.Text = "Remplacer";
            this.chkB_building_rempl_Defaut.UseVisualStyleBackColor = true;
            // 
            // chkB_building_rempl_02
            // 
            this.chkB_building_rempl_02.AutoSize = true;
            this.chkB_building_rempl_02.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_building_rempl_02.Location = new System.Drawing.Point(56, 391);
            this.chkB_building_rempl_02.Name = "chkB_building_rempl_02";
            this.chkB_building_rempl_02.Size = new System.Drawing.Size(88, 19);
            this.chkB_building_rempl_02.TabIndex = 10;
            this.chkB_building_rempl_02.Text = "Remplacer";
            this.chkB_building_rempl_02.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(24, 477);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 15);
            this.label2.TabIndex = 11;
            this.label2.Text = "par";
            // 
            // chkB_building_rempl_03
            // 
            this.chkB_building_rempl_03.AutoSize = true;
            this.chkB_building_rempl_03.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_building_rempl_03.Location = new System.Drawing.Point(420, 223);
            this.chkB_building_rempl_03.Name = "chkB_building_rempl_03";
            this.chkB_building_rempl_03.Size = new System.Drawing.Size(88, 19);
            this.chkB_building_rempl_03.TabIndex = 10;
            this.chkB_building_rempl_03.Text = "Remplacer";
            this.chkB_building_rempl_03.UseVisualStyleBackColor = true;
            // 
            // chkB_building_rempl_04
            // 
            this.chkB_building_rempl_04.AutoSize = true;
            this.chkB_building_rempl_04.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_building_rempl_04.Location = new System.Drawing.Point(420, 391);
            this.chkB_building_rempl_04.Name = "chkB_building_rempl_04";
            this.chkB_building_rempl_04.Size = new System.Drawing.Size(88, 19);
            this.chkB_building_rempl_04.TabIndex = 10;
            this.chkB_building_rempl_04.Text = "Remplacer";
            this.chkB_building_rempl_04.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(24, 307);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 15);
            this.label1.TabIndex = 11;
            this.label1.Text = "par";
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_dest_03);
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_source_03);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Guid_dest_03);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Guid_source_03);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_dest_03);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_source_03);
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_dest_04);
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_source_04);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Guid_dest_04);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Guid_source_04);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_dest_04);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_source_04);
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_dest_02);
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_source_02);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Guid_dest_02);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Guid_source_02);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_dest_02);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_source_02);
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_dest_01);
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_source_01);
            this.tabPage4.Controls.Add(this.btn_Guid_PolyBuilding_Defaut);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Guid_dest_01);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Guid_source_01);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_guid_Defaut);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_dest_01);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_source_01);
            this.tabPage4.Controls.Add(this.txtB_Guid_PolyBuilding_Nom_Defaut);
            this.tabPage4.Controls.Add(this.label5);
            this.tabPage4.Controls.Add(this.label11);
            this.tabPage4.Controls.Add(this.lbl_PolyBuilding_defaut);
            this.tabPage4.Controls.Add(this.chkB_PolyBuilding_rempl_01);
            this.tabPage4.Controls.Add(this.chkB_PolyBuilding_rempl_Defaut);
            this.tabPage4.Controls.Add(this.chkB_PolyBuilding_rempl_02);
            this.tabPage4.Controls.Add(this.label17);
            this.tabPage4.Controls.Add(this.chkB_PolyBuilding_rempl_03);
            this.tabPage4.Controls.Add(this.chkB_PolyBuilding_rempl_04);
            this.tabPage4.Controls.Add(this.label18);
            this.tabPage4.Location = new System.Drawing.Point(4, 23);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(722, 593);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Poly Building";
            // 
            // btn_Guid_PolyBuilding_dest_03
            // 
            this.btn_Guid_PolyBuilding_dest_03.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_dest_03.Location = new System.Drawing.Point(667, 309);
            this.btn_Guid_PolyBuilding_dest_03.Name = "btn_Guid_PolyBuilding_dest_03";
            this.btn_Guid_PolyBuilding_dest_03.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_dest_03.TabIndex = 110;
            this.btn_Guid_PolyBuilding_dest_03.Text = "\uF071";
            this.btn_Guid_PolyBuilding_dest_03.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_dest_03.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_dest_03_Click);
            // 
            // btn_Guid_PolyBuilding_source_03
            // 
            this.btn_Guid_PolyBuilding_source_03.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_source_03.Location = new System.Drawing.Point(667, 250);
            this.btn_Guid_PolyBuilding_source_03.Name = "btn_Guid_PolyBuilding_source_03";
            this.btn_Guid_PolyBuilding_source_03.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_source_03.TabIndex = 111;
            this.btn_Guid_PolyBuilding_source_03.Text = "\uF071";
            this.btn_Guid_PolyBuilding_source_03.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_source_03.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_source_03_Click);
            // 
            // txtB_Guid_PolyBuilding_Guid_dest_03
            // 
            this.txtB_Guid_PolyBuilding_Guid_dest_03.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_Guid_dest_03.Location = new System.Drawing.Point(420, 332);
            this.txtB_Guid_PolyBuilding_Guid_dest_03.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Guid_dest_03.Name = "txtB_Guid_PolyBuilding_Guid_dest_03";
            this.txtB_Guid_PolyBuilding_Guid_dest_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Guid_dest_03.TabIndex = 109;
            this.txtB_Guid_PolyBuilding_Guid_dest_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Guid_source_03
            // 
            this.txtB_Guid_PolyBuilding_Guid_source_03.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_Guid_source_03.Location = new System.Drawing.Point(420, 272);
            this.txtB_Guid_PolyBuilding_Guid_source_03.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Guid_source_03.Name = "txtB_Guid_PolyBuilding_Guid_source_03";
            this.txtB_Guid_PolyBuilding_Guid_source_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Guid_source_03.TabIndex = 106;
            this.txtB_Guid_PolyBuilding_Guid_source_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_dest_03
            // 
            this.txtB_Guid_PolyBuilding_Nom_dest_03.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_dest_03.Location = new System.Drawing.Point(420, 309);
            this.txtB_Guid_PolyBuilding_Nom_dest_03.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_dest_03.Name = "txtB_Guid_PolyBuilding_Nom_dest_03";
            this.txtB_Guid_PolyBuilding_Nom_dest_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_dest_03.TabIndex = 107;
            this.txtB_Guid_PolyBuilding_Nom_dest_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_source_03
            // 
            this.txtB_Guid_PolyBuilding_Nom_source_03.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_source_03.Location = new System.Drawing.Point(420, 250);
            this.txtB_Guid_PolyBuilding_Nom_source_03.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_source_03.Name = "txtB_Guid_PolyBuilding_Nom_source_03";
            this.txtB_Guid_PolyBuilding_Nom_source_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_source_03.TabIndex = 108;
            this.txtB_Guid_PolyBuilding_Nom_source_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_PolyBuilding_dest_04
            // 
            this.btn_Guid_PolyBuilding_dest_04.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_dest_04.Location = new System.Drawing.Point(667, 479);
            this.btn_Guid_PolyBuilding_dest_04.Name = "btn_Guid_PolyBuilding_dest_04";
            this.btn_Guid_PolyBuilding_dest_04.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_dest_04.TabIndex = 104;
            this.btn_Guid_PolyBuilding_dest_04.Text = "\uF071";
            this.btn_Guid_PolyBuilding_dest_04.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_dest_04.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_dest_04_Click);
            // 
            // btn_Guid_PolyBuilding_source_04
            // 
            this.btn_Guid_PolyBuilding_source_04.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_source_04.Location = new System.Drawing.Point(667, 420);
            this.btn_Guid_PolyBuilding_source_04.Name = "btn_Guid_PolyBuilding_source_04";
            this.btn_Guid_PolyBuilding_source_04.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_source_04.TabIndex = 105;
            this.btn_Guid_PolyBuilding_source_04.Text = "\uF071";
            this.btn_Guid_PolyBuilding_source_04.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_source_04.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_source_04_Click);
            // 
            // txtB_Guid_PolyBuilding_Guid_dest_04
            // 
            this.txtB_Guid_PolyBuilding_Guid_dest_04.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_Guid_dest_04.Location = new System.Drawing.Point(420, 502);
            this.txtB_Guid_PolyBuilding_Guid_dest_04.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Guid_dest_04.Name = "txtB_Guid_PolyBuilding_Guid_dest_04";
            this.txtB_Guid_PolyBuilding_Guid_dest_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Guid_dest_04.TabIndex = 103;
            this.txtB_Guid_PolyBuilding_Guid_dest_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Guid_source_04
            // 
            this.txtB_Guid_PolyBuilding_Guid_source_04.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_Guid_source_04.Location = new System.Drawing.Point(420, 443);
            this.txtB_Guid_PolyBuilding_Guid_source_04.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Guid_source_04.Name = "txtB_Guid_PolyBuilding_Guid_source_04";
            this.txtB_Guid_PolyBuilding_Guid_source_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Guid_source_04.TabIndex = 100;
            this.txtB_Guid_PolyBuilding_Guid_source_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_dest_04
            // 
            this.txtB_Guid_PolyBuilding_Nom_dest_04.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_dest_04.Location = new System.Drawing.Point(420, 479);
            this.txtB_Guid_PolyBuilding_Nom_dest_04.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_dest_04.Name = "txtB_Guid_PolyBuilding_Nom_dest_04";
            this.txtB_Guid_PolyBuilding_Nom_dest_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_dest_04.TabIndex = 101;
            this.txtB_Guid_PolyBuilding_Nom_dest_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_source_04
            // 
            this.txtB_Guid_PolyBuilding_Nom_source_04.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_source_04.Location = new System.Drawing.Point(420, 420);
            this.txtB_Guid_PolyBuilding_Nom_source_04.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_source_04.Name = "txtB_Guid_PolyBuilding_Nom_source_04";
            this.txtB_Guid_PolyBuilding_Nom_source_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_source_04.TabIndex = 102;
            this.txtB_Guid_PolyBuilding_Nom_source_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_PolyBuilding_dest_02
            // 
            this.btn_Guid_PolyBuilding_dest_02.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_dest_02.Location = new System.Drawing.Point(303, 477);
            this.btn_Guid_PolyBuilding_dest_02.Name = "btn_Guid_PolyBuilding_dest_02";
            this.btn_Guid_PolyBuilding_dest_02.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_dest_02.TabIndex = 98;
            this.btn_Guid_PolyBuilding_dest_02.Text = "\uF071";
            this.btn_Guid_PolyBuilding_dest_02.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_dest_02.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_dest_02_Click);
            // 
            // btn_Guid_PolyBuilding_source_02
            // 
            this.btn_Guid_PolyBuilding_source_02.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_source_02.Location = new System.Drawing.Point(303, 418);
            this.btn_Guid_PolyBuilding_source_02.Name = "btn_Guid_PolyBuilding_source_02";
            this.btn_Guid_PolyBuilding_source_02.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_source_02.TabIndex = 99;
            this.btn_Guid_PolyBuilding_source_02.Text = "\uF071";
            this.btn_Guid_PolyBuilding_source_02.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_source_02.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_source_02_Click);
            // 
            // txtB_Guid_PolyBuilding_Guid_dest_02
            // 
            this.txtB_Guid_PolyBuilding_Guid_dest_02.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_Guid_dest_02.Location = new System.Drawing.Point(56, 500);
            this.txtB_Guid_PolyBuilding_Guid_dest_02.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Guid_dest_02.Name = "txtB_Guid_PolyBuilding_Guid_dest_02";
            this.txtB_Guid_PolyBuilding_Guid_dest_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Guid_dest_02.TabIndex = 97;
            this.txtB_Guid_PolyBuilding_Guid_dest_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Guid_source_02
            // 
            this.txtB_Guid_PolyBuilding_Guid_source_02.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_Guid_source_02.Location = new System.Drawing.Point(56, 440);
            this.txtB_Guid_PolyBuilding_Guid_source_02.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Guid_source_02.Name = "txtB_Guid_PolyBuilding_Guid_source_02";
            this.txtB_Guid_PolyBuilding_Guid_source_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Guid_source_02.TabIndex = 94;
            this.txtB_Guid_PolyBuilding_Guid_source_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_dest_02
            // 
            this.txtB_Guid_PolyBuilding_Nom_dest_02.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_dest_02.Location = new System.Drawing.Point(56, 477);
            this.txtB_Guid_PolyBuilding_Nom_dest_02.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_dest_02.Name = "txtB_Guid_PolyBuilding_Nom_dest_02";
            this.txtB_Guid_PolyBuilding_Nom_dest_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_dest_02.TabIndex = 95;
            this.txtB_Guid_PolyBuilding_Nom_dest_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_source_02
            // 
            this.txtB_Guid_PolyBuilding_Nom_source_02.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_source_02.Location = new System.Drawing.Point(56, 418);
            this.txtB_Guid_PolyBuilding_Nom_source_02.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_source_02.Name = "txtB_Guid_PolyBuilding_Nom_source_02";
            this.txtB_Guid_PolyBuilding_Nom_source_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_source_02.TabIndex = 96;
            this.txtB_Guid_PolyBuilding_Nom_source_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_PolyBuilding_dest_01
            // 
            this.btn_Guid_PolyBuilding_dest_01.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_dest_01.Location = new System.Drawing.Point(303, 309);
            this.btn_Guid_PolyBuilding_dest_01.Name = "btn_Guid_PolyBuilding_dest_01";
            this.btn_Guid_PolyBuilding_dest_01.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_dest_01.TabIndex = 93;
            this.btn_Guid_PolyBuilding_dest_01.Text = "\uF071";
            this.btn_Guid_PolyBuilding_dest_01.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_dest_01.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_dest_01_Click);
            // 
            // btn_Guid_PolyBuilding_source_01
            // 
            this.btn_Guid_PolyBuilding_source_01.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_source_01.Location = new System.Drawing.Point(303, 250);
            this.btn_Guid_PolyBuilding_source_01.Name = "btn_Guid_PolyBuilding_source_01";
            this.btn_Guid_PolyBuilding_source_01.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_source_01.TabIndex = 91;
            this.btn_Guid_PolyBuilding_source_01.Text = "\uF071";
            this.btn_Guid_PolyBuilding_source_01.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_source_01.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_source_01_Click);
            // 
            // btn_Guid_PolyBuilding_Defaut
            // 
            this.btn_Guid_PolyBuilding_Defaut.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyBuilding_Defaut.Location = new System.Drawing.Point(487, 92);
            this.btn_Guid_PolyBuilding_Defaut.Name = "btn_Guid_PolyBuilding_Defaut";
            this.btn_Guid_PolyBuilding_Defaut.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyBuilding_Defaut.TabIndex = 92;
            this.btn_Guid_PolyBuilding_Defaut.Text = "\uF071";
            this.btn_Guid_PolyBuilding_Defaut.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyBuilding_Defaut.Click += new System.EventHandler(this.btn_Guid_PolyBuilding_Defaut_Click);
            // 
            // txtB_Guid_PolyBuilding_Guid_dest_01
            // 
            this.txtB_Guid_PolyBuilding_Guid_dest_01.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_Guid_dest_01.Location = new System.Drawing.Point(56, 332);
            this.txtB_Guid_PolyBuilding_Guid_dest_01.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Guid_dest_01.Name = "txtB_Guid_PolyBuilding_Guid_dest_01";
            this.txtB_Guid_PolyBuilding_Guid_dest_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Guid_dest_01.TabIndex = 87;
            this.txtB_Guid_PolyBuilding_Guid_dest_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Guid_source_01
            // 
            this.txtB_Guid_PolyBuilding_Guid_source_01.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_Guid_source_01.Location = new System.Drawing.Point(56, 272);
            this.txtB_Guid_PolyBuilding_Guid_source_01.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Guid_source_01.Name = "txtB_Guid_PolyBuilding_Guid_source_01";
            this.txtB_Guid_PolyBuilding_Guid_source_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Guid_source_01.TabIndex = 86;
            this.txtB_Guid_PolyBuilding_Guid_source_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_guid_Defaut
            // 
            this.txtB_Guid_PolyBuilding_guid_Defaut.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyBuilding_guid_Defaut.Location = new System.Drawing.Point(240, 114);
            this.txtB_Guid_PolyBuilding_guid_Defaut.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_guid_Defaut.Name = "txtB_Guid_PolyBuilding_guid_Defaut";
            this.txtB_Guid_PolyBuilding_guid_Defaut.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_guid_Defaut.TabIndex = 85;
            this.txtB_Guid_PolyBuilding_guid_Defaut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_dest_01
            // 
            this.txtB_Guid_PolyBuilding_Nom_dest_01.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_dest_01.Location = new System.Drawing.Point(56, 309);
            this.txtB_Guid_PolyBuilding_Nom_dest_01.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_dest_01.Name = "txtB_Guid_PolyBuilding_Nom_dest_01";
            this.txtB_Guid_PolyBuilding_Nom_dest_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_dest_01.TabIndex = 90;
            this.txtB_Guid_PolyBuilding_Nom_dest_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_source_01
            // 
            this.txtB_Guid_PolyBuilding_Nom_source_01.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_source_01.Location = new System.Drawing.Point(56, 250);
            this.txtB_Guid_PolyBuilding_Nom_source_01.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_source_01.Name = "txtB_Guid_PolyBuilding_Nom_source_01";
            this.txtB_Guid_PolyBuilding_Nom_source_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_source_01.TabIndex = 89;
            this.txtB_Guid_PolyBuilding_Nom_source_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyBuilding_Nom_Defaut
            // 
            this.txtB_Guid_PolyBuilding_Nom_Defaut.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyBuilding_Nom_Defaut.Location = new System.Drawing.Point(240, 92);
            this.txtB_Guid_PolyBuilding_Nom_Defaut.MaxLength = 60;
            this.txtB_Guid_PolyBuilding_Nom_Defaut.Name = "txtB_Guid_PolyBuilding_Nom_Defaut";
            this.txtB_Guid_PolyBuilding_Nom_Defaut.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyBuilding_Nom_Defaut.TabIndex = 88;
            this.txtB_Guid_PolyBuilding_Nom_Defaut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(388, 481);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(26, 15);
            this.label5.TabIndex = 81;
            this.label5.Text = "par";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(388, 307);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(26, 15);
            this.label11.TabIndex = 82;
            this.label11.Text = "par";
            // 
            // lbl_PolyBuilding_defaut
            // 
            this.lbl_PolyBuilding_defaut.AutoSize = true;
            this.lbl_PolyBuilding_defaut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_PolyBuilding_defaut.Location = new System.Drawing.Point(237, 64);
            this.lbl_PolyBuilding_defaut.Name = "lbl_PolyBuilding_defaut";
            this.lbl_PolyBuilding_defaut.Size = new System.Drawing.Size(66, 15);
            this.lbl_PolyBuilding_defaut.TabIndex = 75;
            this.lbl_PolyBuilding_defaut.Text = "Par defaut";
            // 
            // chkB_PolyBuilding_rempl_01
            // 
            this.chkB_PolyBuilding_rempl_01.AutoSize = true;
            this.chkB_PolyBuilding_rempl_01.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyBuilding_rempl_01.Location = new System.Drawing.Point(56, 223);
            this.chkB_PolyBuilding_rempl_01.Name = "chkB_PolyBuilding_rempl_01";
            this.chkB_PolyBuilding_rempl_01.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyBuilding_rempl_01.TabIndex = 78;
            this.chkB_PolyBuilding_rempl_01.Text = "Remplacer";
            this.chkB_PolyBuilding_rempl_01.UseVisualStyleBackColor = true;
            // 
            // chkB_PolyBuilding_rempl_Defaut
            // 
            this.chkB_PolyBuilding_rempl_Defaut.AutoSize = true;
            this.chkB_PolyBuilding_rempl_Defaut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyBuilding_rempl_Defaut.Location = new System.Drawing.Point(240, 142);
            this.chkB_PolyBuilding_rempl_Defaut.Name = "chkB_PolyBuilding_rempl_Defaut";
            this.chkB_PolyBuilding_rempl_Defaut.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyBuilding_rempl_Defaut.TabIndex = 77;
            this.chkB_PolyBuilding_rempl_Defaut.Text = "Remplacer";
            this.chkB_PolyBuilding_rempl_Defaut.UseVisualStyleBackColor = true;
            // 
            // chkB_PolyBuilding_rempl_02
            // 
            this.chkB_PolyBuilding_rempl_02.AutoSize = true;
            this.chkB_PolyBuilding_rempl_02.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyBuilding_rempl_02.Location = new System.Drawing.Point(56, 391);
            this.chkB_PolyBuilding_rempl_02.Name = "chkB_PolyBuilding_rempl_02";
            this.chkB_PolyBuilding_rempl_02.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyBuilding_rempl_02.TabIndex = 76;
            this.chkB_PolyBuilding_rempl_02.Text = "Remplacer";
            this.chkB_PolyBuilding_rempl_02.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.Location = new System.Drawing.Point(24, 477);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(26, 15);
            this.label17.TabIndex = 84;
            this.label17.Text = "par";
            // 
            // chkB_PolyBuilding_rempl_03
            // 
            this.chkB_PolyBuilding_rempl_03.AutoSize = true;
            this.chkB_PolyBuilding_rempl_03.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyBuilding_rempl_03.Location = new System.Drawing.Point(420, 223);
            this.chkB_PolyBuilding_rempl_03.Name = "chkB_PolyBuilding_rempl_03";
            this.chkB_PolyBuilding_rempl_03.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyBuilding_rempl_03.TabIndex = 80;
            this.chkB_PolyBuilding_rempl_03.Text = "Remplacer";
            this.chkB_PolyBuilding_rempl_03.UseVisualStyleBackColor = true;
            // 
            // chkB_PolyBuilding_rempl_04
            // 
            this.chkB_PolyBuilding_rempl_04.AutoSize = true;
            this.chkB_PolyBuilding_rempl_04.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyBuilding_rempl_04.Location = new System.Drawing.Point(420, 391);
            this.chkB_PolyBuilding_rempl_04.Name = "chkB_PolyBuilding_rempl_04";
            this.chkB_PolyBuilding_rempl_04.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyBuilding_rempl_04.TabIndex = 79;
            this.chkB_PolyBuilding_rempl_04.Text = "Remplacer";
            this.chkB_PolyBuilding_rempl_04.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(24, 307);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(26, 15);
            this.label18.TabIndex = 83;
            this.label18.Text = "par";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_dest_03);
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_source_03);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Guid_dest_03);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Guid_source_03);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_dest_03);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_source_03);
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_dest_04);
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_source_04);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Guid_dest_04);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Guid_source_04);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_dest_04);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_source_04);
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_dest_02);
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_source_02);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Guid_dest_02);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Guid_source_02);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_dest_02);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_source_02);
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_dest_01);
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_source_01);
            this.tabPage2.Controls.Add(this.btn_Guid_PolyVeget_Defaut);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Guid_dest_01);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Guid_source_01);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_guid_Defaut);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_dest_01);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_source_01);
            this.tabPage2.Controls.Add(this.txtB_Guid_PolyVeget_Nom_Defaut);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.lbl_PolyVeget_defaut);
            this.tabPage2.Controls.Add(this.chkB_PolyVeget_rempl_01);
            this.tabPage2.Controls.Add(this.chkB_PolyVeget_rempl_Defaut);
            this.tabPage2.Controls.Add(this.chkB_PolyVeget_rempl_02);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.chkB_PolyVeget_rempl_03);
            this.tabPage2.Controls.Add(this.chkB_PolyVeget_rempl_04);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Location = new System.Drawing.Point(4, 23);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(722, 593);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Poly Vegetation";
            // 
            // btn_Guid_PolyVeget_dest_03
            // 
            this.btn_Guid_PolyVeget_dest_03.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_dest_03.Location = new System.Drawing.Point(667, 309);
            this.btn_Guid_PolyVeget_dest_03.Name = "btn_Guid_PolyVeget_dest_03";
            this.btn_Guid_PolyVeget_dest_03.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_dest_03.TabIndex = 110;
            this.btn_Guid_PolyVeget_dest_03.Text = "\uF071";
            this.btn_Guid_PolyVeget_dest_03.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_dest_03.Click += new System.EventHandler(this.btn_Guid_PolyVeget_dest_03_Click);
            // 
            // btn_Guid_PolyVeget_source_03
            // 
            this.btn_Guid_PolyVeget_source_03.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_source_03.Location = new System.Drawing.Point(667, 250);
            this.btn_Guid_PolyVeget_source_03.Name = "btn_Guid_PolyVeget_source_03";
            this.btn_Guid_PolyVeget_source_03.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_source_03.TabIndex = 111;
            this.btn_Guid_PolyVeget_source_03.Text = "\uF071";
            this.btn_Guid_PolyVeget_source_03.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_source_03.Click += new System.EventHandler(this.btn_Guid_PolyVeget_source_03_Click);
            // 
            // txtB_Guid_PolyVeget_Guid_dest_03
            // 
            this.txtB_Guid_PolyVeget_Guid_dest_03.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_Guid_dest_03.Location = new System.Drawing.Point(420, 332);
            this.txtB_Guid_PolyVeget_Guid_dest_03.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Guid_dest_03.Name = "txtB_Guid_PolyVeget_Guid_dest_03";
            this.txtB_Guid_PolyVeget_Guid_dest_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Guid_dest_03.TabIndex = 109;
            this.txtB_Guid_PolyVeget_Guid_dest_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Guid_source_03
            // 
            this.txtB_Guid_PolyVeget_Guid_source_03.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_Guid_source_03.Location = new System.Drawing.Point(420, 272);
            this.txtB_Guid_PolyVeget_Guid_source_03.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Guid_source_03.Name = "txtB_Guid_PolyVeget_Guid_source_03";
            this.txtB_Guid_PolyVeget_Guid_source_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Guid_source_03.TabIndex = 106;
            this.txtB_Guid_PolyVeget_Guid_source_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_dest_03
            // 
            this.txtB_Guid_PolyVeget_Nom_dest_03.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_dest_03.Location = new System.Drawing.Point(420, 309);
            this.txtB_Guid_PolyVeget_Nom_dest_03.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_dest_03.Name = "txtB_Guid_PolyVeget_Nom_dest_03";
            this.txtB_Guid_PolyVeget_Nom_dest_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_dest_03.TabIndex = 107;
            this.txtB_Guid_PolyVeget_Nom_dest_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_source_03
            // 
            this.txtB_Guid_PolyVeget_Nom_source_03.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_source_03.Location = new System.Drawing.Point(420, 250);
            this.txtB_Guid_PolyVeget_Nom_source_03.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_source_03.Name = "txtB_Guid_PolyVeget_Nom_source_03";
            this.txtB_Guid_PolyVeget_Nom_source_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_source_03.TabIndex = 108;
            this.txtB_Guid_PolyVeget_Nom_source_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_PolyVeget_dest_04
            // 
            this.btn_Guid_PolyVeget_dest_04.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_dest_04.Location = new System.Drawing.Point(667, 479);
            this.btn_Guid_PolyVeget_dest_04.Name = "btn_Guid_PolyVeget_dest_04";
            this.btn_Guid_PolyVeget_dest_04.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_dest_04.TabIndex = 104;
            this.btn_Guid_PolyVeget_dest_04.Text = "\uF071";
            this.btn_Guid_PolyVeget_dest_04.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_dest_04.Click += new System.EventHandler(this.btn_Guid_PolyVeget_dest_04_Click);
            // 
            // btn_Guid_PolyVeget_source_04
            // 
            this.btn_Guid_PolyVeget_source_04.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_source_04.Location = new System.Drawing.Point(667, 420);
            this.btn_Guid_PolyVeget_source_04.Name = "btn_Guid_PolyVeget_source_04";
            this.btn_Guid_PolyVeget_source_04.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_source_04.TabIndex = 105;
            this.btn_Guid_PolyVeget_source_04.Text = "\uF071";
            this.btn_Guid_PolyVeget_source_04.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_source_04.Click += new System.EventHandler(this.btn_Guid_PolyVeget_source_04_Click);
            // 
            // txtB_Guid_PolyVeget_Guid_dest_04
            // 
            this.txtB_Guid_PolyVeget_Guid_dest_04.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_Guid_dest_04.Location = new System.Drawing.Point(420, 502);
            this.txtB_Guid_PolyVeget_Guid_dest_04.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Guid_dest_04.Name = "txtB_Guid_PolyVeget_Guid_dest_04";
            this.txtB_Guid_PolyVeget_Guid_dest_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Guid_dest_04.TabIndex = 103;
            this.txtB_Guid_PolyVeget_Guid_dest_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Guid_source_04
            // 
            this.txtB_Guid_PolyVeget_Guid_source_04.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_Guid_source_04.Location = new System.Drawing.Point(420, 443);
            this.txtB_Guid_PolyVeget_Guid_source_04.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Guid_source_04.Name = "txtB_Guid_PolyVeget_Guid_source_04";
            this.txtB_Guid_PolyVeget_Guid_source_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Guid_source_04.TabIndex = 100;
            this.txtB_Guid_PolyVeget_Guid_source_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_dest_04
            // 
            this.txtB_Guid_PolyVeget_Nom_dest_04.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_dest_04.Location = new System.Drawing.Point(420, 479);
            this.txtB_Guid_PolyVeget_Nom_dest_04.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_dest_04.Name = "txtB_Guid_PolyVeget_Nom_dest_04";
            this.txtB_Guid_PolyVeget_Nom_dest_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_dest_04.TabIndex = 101;
            this.txtB_Guid_PolyVeget_Nom_dest_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_source_04
            // 
            this.txtB_Guid_PolyVeget_Nom_source_04.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_source_04.Location = new System.Drawing.Point(420, 420);
            this.txtB_Guid_PolyVeget_Nom_source_04.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_source_04.Name = "txtB_Guid_PolyVeget_Nom_source_04";
            this.txtB_Guid_PolyVeget_Nom_source_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_source_04.TabIndex = 102;
            this.txtB_Guid_PolyVeget_Nom_source_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_PolyVeget_dest_02
            // 
            this.btn_Guid_PolyVeget_dest_02.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_dest_02.Location = new System.Drawing.Point(303, 477);
            this.btn_Guid_PolyVeget_dest_02.Name = "btn_Guid_PolyVeget_dest_02";
            this.btn_Guid_PolyVeget_dest_02.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_dest_02.TabIndex = 98;
            this.btn_Guid_PolyVeget_dest_02.Text = "\uF071";
            this.btn_Guid_PolyVeget_dest_02.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_dest_02.Click += new System.EventHandler(this.btn_Guid_PolyVeget_dest_02_Click);
            // 
            // btn_Guid_PolyVeget_source_02
            // 
            this.btn_Guid_PolyVeget_source_02.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_source_02.Location = new System.Drawing.Point(303, 418);
            this.btn_Guid_PolyVeget_source_02.Name = "btn_Guid_PolyVeget_source_02";
            this.btn_Guid_PolyVeget_source_02.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_source_02.TabIndex = 99;
            this.btn_Guid_PolyVeget_source_02.Text = "\uF071";
            this.btn_Guid_PolyVeget_source_02.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_source_02.Click += new System.EventHandler(this.btn_Guid_PolyVeget_source_02_Click);
            // 
            // txtB_Guid_PolyVeget_Guid_dest_02
            // 
            this.txtB_Guid_PolyVeget_Guid_dest_02.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_Guid_dest_02.Location = new System.Drawing.Point(56, 500);
            this.txtB_Guid_PolyVeget_Guid_dest_02.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Guid_dest_02.Name = "txtB_Guid_PolyVeget_Guid_dest_02";
            this.txtB_Guid_PolyVeget_Guid_dest_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Guid_dest_02.TabIndex = 97;
            this.txtB_Guid_PolyVeget_Guid_dest_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Guid_source_02
            // 
            this.txtB_Guid_PolyVeget_Guid_source_02.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_Guid_source_02.Location = new System.Drawing.Point(56, 440);
            this.txtB_Guid_PolyVeget_Guid_source_02.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Guid_source_02.Name = "txtB_Guid_PolyVeget_Guid_source_02";
            this.txtB_Guid_PolyVeget_Guid_source_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Guid_source_02.TabIndex = 94;
            this.txtB_Guid_PolyVeget_Guid_source_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_dest_02
            // 
            this.txtB_Guid_PolyVeget_Nom_dest_02.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_dest_02.Location = new System.Drawing.Point(56, 477);
            this.txtB_Guid_PolyVeget_Nom_dest_02.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_dest_02.Name = "txtB_Guid_PolyVeget_Nom_dest_02";
            this.txtB_Guid_PolyVeget_Nom_dest_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_dest_02.TabIndex = 95;
            this.txtB_Guid_PolyVeget_Nom_dest_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_source_02
            // 
            this.txtB_Guid_PolyVeget_Nom_source_02.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_source_02.Location = new System.Drawing.Point(56, 418);
            this.txtB_Guid_PolyVeget_Nom_source_02.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_source_02.Name = "txtB_Guid_PolyVeget_Nom_source_02";
            this.txtB_Guid_PolyVeget_Nom_source_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_source_02.TabIndex = 96;
            this.txtB_Guid_PolyVeget_Nom_source_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_PolyVeget_dest_01
            // 
            this.btn_Guid_PolyVeget_dest_01.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_dest_01.Location = new System.Drawing.Point(303, 309);
            this.btn_Guid_PolyVeget_dest_01.Name = "btn_Guid_PolyVeget_dest_01";
            this.btn_Guid_PolyVeget_dest_01.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_dest_01.TabIndex = 93;
            this.btn_Guid_PolyVeget_dest_01.Text = "\uF071";
            this.btn_Guid_PolyVeget_dest_01.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_dest_01.Click += new System.EventHandler(this.btn_Guid_PolyVeget_dest_01_Click);
            // 
            // btn_Guid_PolyVeget_source_01
            // 
            this.btn_Guid_PolyVeget_source_01.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_source_01.Location = new System.Drawing.Point(303, 250);
            this.btn_Guid_PolyVeget_source_01.Name = "btn_Guid_PolyVeget_source_01";
            this.btn_Guid_PolyVeget_source_01.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_source_01.TabIndex = 91;
            this.btn_Guid_PolyVeget_source_01.Text = "\uF071";
            this.btn_Guid_PolyVeget_source_01.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_source_01.Click += new System.EventHandler(this.btn_Guid_PolyVeget_source_01_Click);
            // 
            // btn_Guid_PolyVeget_Defaut
            // 
            this.btn_Guid_PolyVeget_Defaut.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_PolyVeget_Defaut.Location = new System.Drawing.Point(487, 92);
            this.btn_Guid_PolyVeget_Defaut.Name = "btn_Guid_PolyVeget_Defaut";
            this.btn_Guid_PolyVeget_Defaut.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_PolyVeget_Defaut.TabIndex = 92;
            this.btn_Guid_PolyVeget_Defaut.Text = "\uF071";
            this.btn_Guid_PolyVeget_Defaut.UseVisualStyleBackColor = true;
            this.btn_Guid_PolyVeget_Defaut.Click += new System.EventHandler(this.btn_Guid_PolyVeget_Defaut_Click);
            // 
            // txtB_Guid_PolyVeget_Guid_dest_01
            // 
            this.txtB_Guid_PolyVeget_Guid_dest_01.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_Guid_dest_01.Location = new System.Drawing.Point(56, 332);
            this.txtB_Guid_PolyVeget_Guid_dest_01.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Guid_dest_01.Name = "txtB_Guid_PolyVeget_Guid_dest_01";
            this.txtB_Guid_PolyVeget_Guid_dest_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Guid_dest_01.TabIndex = 87;
            this.txtB_Guid_PolyVeget_Guid_dest_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Guid_source_01
            // 
            this.txtB_Guid_PolyVeget_Guid_source_01.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_Guid_source_01.Location = new System.Drawing.Point(56, 272);
            this.txtB_Guid_PolyVeget_Guid_source_01.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Guid_source_01.Name = "txtB_Guid_PolyVeget_Guid_source_01";
            this.txtB_Guid_PolyVeget_Guid_source_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Guid_source_01.TabIndex = 86;
            this.txtB_Guid_PolyVeget_Guid_source_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_guid_Defaut
            // 
            this.txtB_Guid_PolyVeget_guid_Defaut.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_PolyVeget_guid_Defaut.Location = new System.Drawing.Point(240, 114);
            this.txtB_Guid_PolyVeget_guid_Defaut.MaxLength = 60;
            this.txtB_Guid_PolyVeget_guid_Defaut.Name = "txtB_Guid_PolyVeget_guid_Defaut";
            this.txtB_Guid_PolyVeget_guid_Defaut.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_guid_Defaut.TabIndex = 85;
            this.txtB_Guid_PolyVeget_guid_Defaut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_dest_01
            // 
            this.txtB_Guid_PolyVeget_Nom_dest_01.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_dest_01.Location = new System.Drawing.Point(56, 309);
            this.txtB_Guid_PolyVeget_Nom_dest_01.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_dest_01.Name = "txtB_Guid_PolyVeget_Nom_dest_01";
            this.txtB_Guid_PolyVeget_Nom_dest_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_dest_01.TabIndex = 90;
            this.txtB_Guid_PolyVeget_Nom_dest_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_source_01
            // 
            this.txtB_Guid_PolyVeget_Nom_source_01.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_source_01.Location = new System.Drawing.Point(56, 250);
            this.txtB_Guid_PolyVeget_Nom_source_01.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_source_01.Name = "txtB_Guid_PolyVeget_Nom_source_01";
            this.txtB_Guid_PolyVeget_Nom_source_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_source_01.TabIndex = 89;
            this.txtB_Guid_PolyVeget_Nom_source_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_PolyVeget_Nom_Defaut
            // 
            this.txtB_Guid_PolyVeget_Nom_Defaut.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_PolyVeget_Nom_Defaut.Location = new System.Drawing.Point(240, 92);
            this.txtB_Guid_PolyVeget_Nom_Defaut.MaxLength = 60;
            this.txtB_Guid_PolyVeget_Nom_Defaut.Name = "txtB_Guid_PolyVeget_Nom_Defaut";
            this.txtB_Guid_PolyVeget_Nom_Defaut.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_PolyVeget_Nom_Defaut.TabIndex = 88;
            this.txtB_Guid_PolyVeget_Nom_Defaut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(388, 481);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(26, 15);
            this.label6.TabIndex = 81;
            this.label6.Text = "par";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(388, 307);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(26, 15);
            this.label7.TabIndex = 82;
            this.label7.Text = "par";
            // 
            // lbl_PolyVeget_defaut
            // 
            this.lbl_PolyVeget_defaut.AutoSize = true;
            this.lbl_PolyVeget_defaut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_PolyVeget_defaut.Location = new System.Drawing.Point(237, 64);
            this.lbl_PolyVeget_defaut.Name = "lbl_PolyVeget_defaut";
            this.lbl_PolyVeget_defaut.Size = new System.Drawing.Size(66, 15);
            this.lbl_PolyVeget_defaut.TabIndex = 75;
            this.lbl_PolyVeget_defaut.Text = "Par defaut";
            // 
            // chkB_PolyVeget_rempl_01
            // 
            this.chkB_PolyVeget_rempl_01.AutoSize = true;
            this.chkB_PolyVeget_rempl_01.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyVeget_rempl_01.Location = new System.Drawing.Point(56, 223);
            this.chkB_PolyVeget_rempl_01.Name = "chkB_PolyVeget_rempl_01";
            this.chkB_PolyVeget_rempl_01.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyVeget_rempl_01.TabIndex = 78;
            this.chkB_PolyVeget_rempl_01.Text = "Remplacer";
            this.chkB_PolyVeget_rempl_01.UseVisualStyleBackColor = true;
            // 
            // chkB_PolyVeget_rempl_Defaut
            // 
            this.chkB_PolyVeget_rempl_Defaut.AutoSize = true;
            this.chkB_PolyVeget_rempl_Defaut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyVeget_rempl_Defaut.Location = new System.Drawing.Point(240, 142);
            this.chkB_PolyVeget_rempl_Defaut.Name = "chkB_PolyVeget_rempl_Defaut";
            this.chkB_PolyVeget_rempl_Defaut.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyVeget_rempl_Defaut.TabIndex = 77;
            this.chkB_PolyVeget_rempl_Defaut.Text = "Remplacer";
            this.chkB_PolyVeget_rempl_Defaut.UseVisualStyleBackColor = true;
            // 
            // chkB_PolyVeget_rempl_02
            // 
            this.chkB_PolyVeget_rempl_02.AutoSize = true;
            this.chkB_PolyVeget_rempl_02.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyVeget_rempl_02.Location = new System.Drawing.Point(56, 391);
            this.chkB_PolyVeget_rempl_02.Name = "chkB_PolyVeget_rempl_02";
            this.chkB_PolyVeget_rempl_02.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyVeget_rempl_02.TabIndex = 76;
            this.chkB_PolyVeget_rempl_02.Text = "Remplacer";
            this.chkB_PolyVeget_rempl_02.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(24, 477);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(26, 15);
            this.label8.TabIndex = 84;
            this.label8.Text = "par";
            // 
            // chkB_PolyVeget_rempl_03
            // 
            this.chkB_PolyVeget_rempl_03.AutoSize = true;
            this.chkB_PolyVeget_rempl_03.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyVeget_rempl_03.Location = new System.Drawing.Point(420, 223);
            this.chkB_PolyVeget_rempl_03.Name = "chkB_PolyVeget_rempl_03";
            this.chkB_PolyVeget_rempl_03.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyVeget_rempl_03.TabIndex = 80;
            this.chkB_PolyVeget_rempl_03.Text = "Remplacer";
            this.chkB_PolyVeget_rempl_03.UseVisualStyleBackColor = true;
            // 
            // chkB_PolyVeget_rempl_04
            // 
            this.chkB_PolyVeget_rempl_04.AutoSize = true;
            this.chkB_PolyVeget_rempl_04.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_PolyVeget_rempl_04.Location = new System.Drawing.Point(420, 391);
            this.chkB_PolyVeget_rempl_04.Name = "chkB_PolyVeget_rempl_04";
            this.chkB_PolyVeget_rempl_04.Size = new System.Drawing.Size(88, 19);
            this.chkB_PolyVeget_rempl_04.TabIndex = 79;
            this.chkB_PolyVeget_rempl_04.Text = "Remplacer";
            this.chkB_PolyVeget_rempl_04.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(24, 307);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(26, 15);
            this.label9.TabIndex = 83;
            this.label9.Text = "par";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_dest_03);
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_source_03);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Guid_dest_03);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Guid_source_03);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_dest_03);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_source_03);
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_dest_04);
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_source_04);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Guid_dest_04);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Guid_source_04);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_dest_04);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_source_04);
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_dest_02);
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_source_02);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Guid_dest_02);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Guid_source_02);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_dest_02);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_source_02);
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_dest_01);
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_source_01);
            this.tabPage3.Controls.Add(this.btn_Guid_RectVeget_Defaut);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Guid_dest_01);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Guid_source_01);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_guid_Defaut);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_dest_01);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_source_01);
            this.tabPage3.Controls.Add(this.txtB_Guid_RectVeget_Nom_Defaut);
            this.tabPage3.Controls.Add(this.label10);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Controls.Add(this.lbl_RectVeget_defaut);
            this.tabPage3.Controls.Add(this.chkB_RectVeget_rempl_01);
            this.tabPage3.Controls.Add(this.chkB_RectVeget_rempl_Defaut);
            this.tabPage3.Controls.Add(this.chkB_RectVeget_rempl_02);
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.chkB_RectVeget_rempl_03);
            this.tabPage3.Controls.Add(this.chkB_RectVeget_rempl_04);
            this.tabPage3.Controls.Add(this.label14);
            this.tabPage3.Location = new System.Drawing.Point(4, 23);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(722, 593);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Rectangular Vegetation";
            // 
            // btn_Guid_RectVeget_dest_03
            // 
            this.btn_Guid_RectVeget_dest_03.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_dest_03.Location = new System.Drawing.Point(667, 309);
            this.btn_Guid_RectVeget_dest_03.Name = "btn_Guid_RectVeget_dest_03";
            this.btn_Guid_RectVeget_dest_03.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_dest_03.TabIndex = 110;
            this.btn_Guid_RectVeget_dest_03.Text = "\uF071";
            this.btn_Guid_RectVeget_dest_03.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_dest_03.Click += new System.EventHandler(this.btn_Guid_RectVeget_dest_03_Click);
            // 
            // btn_Guid_RectVeget_source_03
            // 
            this.btn_Guid_RectVeget_source_03.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_source_03.Location = new System.Drawing.Point(667, 250);
            this.btn_Guid_RectVeget_source_03.Name = "btn_Guid_RectVeget_source_03";
            this.btn_Guid_RectVeget_source_03.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_source_03.TabIndex = 111;
            this.btn_Guid_RectVeget_source_03.Text = "\uF071";
            this.btn_Guid_RectVeget_source_03.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_source_03.Click += new System.EventHandler(this.btn_Guid_RectVeget_source_03_Click);
            // 
            // txtB_Guid_RectVeget_Guid_dest_03
            // 
            this.txtB_Guid_RectVeget_Guid_dest_03.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_Guid_dest_03.Location = new System.Drawing.Point(420, 332);
            this.txtB_Guid_RectVeget_Guid_dest_03.MaxLength = 60;
            this.txtB_Guid_RectVeget_Guid_dest_03.Name = "txtB_Guid_RectVeget_Guid_dest_03";
            this.txtB_Guid_RectVeget_Guid_dest_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Guid_dest_03.TabIndex = 109;
            this.txtB_Guid_RectVeget_Guid_dest_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Guid_source_03
            // 
            this.txtB_Guid_RectVeget_Guid_source_03.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_Guid_source_03.Location = new System.Drawing.Point(420, 272);
            this.txtB_Guid_RectVeget_Guid_source_03.MaxLength = 60;
            this.txtB_Guid_RectVeget_Guid_source_03.Name = "txtB_Guid_RectVeget_Guid_source_03";
            this.txtB_Guid_RectVeget_Guid_source_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Guid_source_03.TabIndex = 106;
            this.txtB_Guid_RectVeget_Guid_source_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_dest_03
            // 
            this.txtB_Guid_RectVeget_Nom_dest_03.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_dest_03.Location = new System.Drawing.Point(420, 309);
            this.txtB_Guid_RectVeget_Nom_dest_03.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_dest_03.Name = "txtB_Guid_RectVeget_Nom_dest_03";
            this.txtB_Guid_RectVeget_Nom_dest_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_dest_03.TabIndex = 107;
            this.txtB_Guid_RectVeget_Nom_dest_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_source_03
            // 
            this.txtB_Guid_RectVeget_Nom_source_03.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_source_03.Location = new System.Drawing.Point(420, 250);
            this.txtB_Guid_RectVeget_Nom_source_03.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_source_03.Name = "txtB_Guid_RectVeget_Nom_source_03";
            this.txtB_Guid_RectVeget_Nom_source_03.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_source_03.TabIndex = 108;
            this.txtB_Guid_RectVeget_Nom_source_03.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_RectVeget_dest_04
            // 
            this.btn_Guid_RectVeget_dest_04.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_dest_04.Location = new System.Drawing.Point(667, 479);
            this.btn_Guid_RectVeget_dest_04.Name = "btn_Guid_RectVeget_dest_04";
            this.btn_Guid_RectVeget_dest_04.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_dest_04.TabIndex = 104;
            this.btn_Guid_RectVeget_dest_04.Text = "\uF071";
            this.btn_Guid_RectVeget_dest_04.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_dest_04.Click += new System.EventHandler(this.btn_Guid_RectVeget_dest_04_Click);
            // 
            // btn_Guid_RectVeget_source_04
            // 
            this.btn_Guid_RectVeget_source_04.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_source_04.Location = new System.Drawing.Point(667, 420);
            this.btn_Guid_RectVeget_source_04.Name = "btn_Guid_RectVeget_source_04";
            this.btn_Guid_RectVeget_source_04.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_source_04.TabIndex = 105;
            this.btn_Guid_RectVeget_source_04.Text = "\uF071";
            this.btn_Guid_RectVeget_source_04.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_source_04.Click += new System.EventHandler(this.btn_Guid_RectVeget_source_04_Click);
            // 
            // txtB_Guid_RectVeget_Guid_dest_04
            // 
            this.txtB_Guid_RectVeget_Guid_dest_04.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_Guid_dest_04.Location = new System.Drawing.Point(420, 502);
            this.txtB_Guid_RectVeget_Guid_dest_04.MaxLength = 60;
            this.txtB_Guid_RectVeget_Guid_dest_04.Name = "txtB_Guid_RectVeget_Guid_dest_04";
            this.txtB_Guid_RectVeget_Guid_dest_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Guid_dest_04.TabIndex = 103;
            this.txtB_Guid_RectVeget_Guid_dest_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Guid_source_04
            // 
            this.txtB_Guid_RectVeget_Guid_source_04.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_Guid_source_04.Location = new System.Drawing.Point(420, 443);
            this.txtB_Guid_RectVeget_Guid_source_04.MaxLength = 60;
            this.txtB_Guid_RectVeget_Guid_source_04.Name = "txtB_Guid_RectVeget_Guid_source_04";
            this.txtB_Guid_RectVeget_Guid_source_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Guid_source_04.TabIndex = 100;
            this.txtB_Guid_RectVeget_Guid_source_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_dest_04
            // 
            this.txtB_Guid_RectVeget_Nom_dest_04.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_dest_04.Location = new System.Drawing.Point(420, 479);
            this.txtB_Guid_RectVeget_Nom_dest_04.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_dest_04.Name = "txtB_Guid_RectVeget_Nom_dest_04";
            this.txtB_Guid_RectVeget_Nom_dest_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_dest_04.TabIndex = 101;
            this.txtB_Guid_RectVeget_Nom_dest_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_source_04
            // 
            this.txtB_Guid_RectVeget_Nom_source_04.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_source_04.Location = new System.Drawing.Point(420, 420);
            this.txtB_Guid_RectVeget_Nom_source_04.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_source_04.Name = "txtB_Guid_RectVeget_Nom_source_04";
            this.txtB_Guid_RectVeget_Nom_source_04.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_source_04.TabIndex = 102;
            this.txtB_Guid_RectVeget_Nom_source_04.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_RectVeget_dest_02
            // 
            this.btn_Guid_RectVeget_dest_02.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_dest_02.Location = new System.Drawing.Point(303, 477);
            this.btn_Guid_RectVeget_dest_02.Name = "btn_Guid_RectVeget_dest_02";
            this.btn_Guid_RectVeget_dest_02.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_dest_02.TabIndex = 98;
            this.btn_Guid_RectVeget_dest_02.Text = "\uF071";
            this.btn_Guid_RectVeget_dest_02.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_dest_02.Click += new System.EventHandler(this.btn_Guid_RectVeget_dest_02_Click);
            // 
            // btn_Guid_RectVeget_source_02
            // 
            this.btn_Guid_RectVeget_source_02.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_source_02.Location = new System.Drawing.Point(303, 418);
            this.btn_Guid_RectVeget_source_02.Name = "btn_Guid_RectVeget_source_02";
            this.btn_Guid_RectVeget_source_02.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_source_02.TabIndex = 99;
            this.btn_Guid_RectVeget_source_02.Text = "\uF071";
            this.btn_Guid_RectVeget_source_02.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_source_02.Click += new System.EventHandler(this.btn_Guid_RectVeget_source_02_Click);
            // 
            // txtB_Guid_RectVeget_Guid_dest_02
            // 
            this.txtB_Guid_RectVeget_Guid_dest_02.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_Guid_dest_02.Location = new System.Drawing.Point(56, 500);
            this.txtB_Guid_RectVeget_Guid_dest_02.MaxLength = 60;
            this.txtB_Guid_RectVeget_Guid_dest_02.Name = "txtB_Guid_RectVeget_Guid_dest_02";
            this.txtB_Guid_RectVeget_Guid_dest_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Guid_dest_02.TabIndex = 97;
            this.txtB_Guid_RectVeget_Guid_dest_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Guid_source_02
            // 
            this.txtB_Guid_RectVeget_Guid_source_02.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_Guid_source_02.Location = new System.Drawing.Point(56, 440);
            this.txtB_Guid_RectVeget_Guid_source_02.MaxLength = 60;
            this.txtB_Guid_RectVeget_Guid_source_02.Name = "txtB_Guid_RectVeget_Guid_source_02";
            this.txtB_Guid_RectVeget_Guid_source_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Guid_source_02.TabIndex = 94;
            this.txtB_Guid_RectVeget_Guid_source_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_dest_02
            // 
            this.txtB_Guid_RectVeget_Nom_dest_02.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_dest_02.Location = new System.Drawing.Point(56, 477);
            this.txtB_Guid_RectVeget_Nom_dest_02.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_dest_02.Name = "txtB_Guid_RectVeget_Nom_dest_02";
            this.txtB_Guid_RectVeget_Nom_dest_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_dest_02.TabIndex = 95;
            this.txtB_Guid_RectVeget_Nom_dest_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_source_02
            // 
            this.txtB_Guid_RectVeget_Nom_source_02.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_source_02.Location = new System.Drawing.Point(56, 418);
            this.txtB_Guid_RectVeget_Nom_source_02.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_source_02.Name = "txtB_Guid_RectVeget_Nom_source_02";
            this.txtB_Guid_RectVeget_Nom_source_02.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_source_02.TabIndex = 96;
            this.txtB_Guid_RectVeget_Nom_source_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btn_Guid_RectVeget_dest_01
            // 
            this.btn_Guid_RectVeget_dest_01.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_dest_01.Location = new System.Drawing.Point(303, 309);
            this.btn_Guid_RectVeget_dest_01.Name = "btn_Guid_RectVeget_dest_01";
            this.btn_Guid_RectVeget_dest_01.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_dest_01.TabIndex = 93;
            this.btn_Guid_RectVeget_dest_01.Text = "\uF071";
            this.btn_Guid_RectVeget_dest_01.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_dest_01.Click += new System.EventHandler(this.btn_Guid_RectVeget_dest_01_Click);
            // 
            // btn_Guid_RectVeget_source_01
            // 
            this.btn_Guid_RectVeget_source_01.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_source_01.Location = new System.Drawing.Point(303, 250);
            this.btn_Guid_RectVeget_source_01.Name = "btn_Guid_RectVeget_source_01";
            this.btn_Guid_RectVeget_source_01.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_source_01.TabIndex = 91;
            this.btn_Guid_RectVeget_source_01.Text = "\uF071";
            this.btn_Guid_RectVeget_source_01.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_source_01.Click += new System.EventHandler(this.btn_Guid_RectVeget_source_01_Click);
            // 
            // btn_Guid_RectVeget_Defaut
            // 
            this.btn_Guid_RectVeget_Defaut.Font = new System.Drawing.Font("Wingdings 3", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btn_Guid_RectVeget_Defaut.Location = new System.Drawing.Point(487, 92);
            this.btn_Guid_RectVeget_Defaut.Name = "btn_Guid_RectVeget_Defaut";
            this.btn_Guid_RectVeget_Defaut.Size = new System.Drawing.Size(20, 44);
            this.btn_Guid_RectVeget_Defaut.TabIndex = 92;
            this.btn_Guid_RectVeget_Defaut.Text = "\uF071";
            this.btn_Guid_RectVeget_Defaut.UseVisualStyleBackColor = true;
            this.btn_Guid_RectVeget_Defaut.Click += new System.EventHandler(this.btn_Guid_RectVeget_Defaut_Click);
            // 
            // txtB_Guid_RectVeget_Guid_dest_01
            // 
            this.txtB_Guid_RectVeget_Guid_dest_01.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_Guid_dest_01.Location = new System.Drawing.Point(56, 332);
            this.txtB_Guid_RectVeget_Guid_dest_01.MaxLength = 60;
            this.txtB_Guid_RectVeget_Guid_dest_01.Name = "txtB_Guid_RectVeget_Guid_dest_01";
            this.txtB_Guid_RectVeget_Guid_dest_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Guid_dest_01.TabIndex = 87;
            this.txtB_Guid_RectVeget_Guid_dest_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Guid_source_01
            // 
            this.txtB_Guid_RectVeget_Guid_source_01.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_Guid_source_01.Location = new System.Drawing.Point(56, 272);
            this.txtB_Guid_RectVeget_Guid_source_01.MaxLength = 60;
            this.txtB_Guid_RectVeget_Guid_source_01.Name = "txtB_Guid_RectVeget_Guid_source_01";
            this.txtB_Guid_RectVeget_Guid_source_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Guid_source_01.TabIndex = 86;
            this.txtB_Guid_RectVeget_Guid_source_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_guid_Defaut
            // 
            this.txtB_Guid_RectVeget_guid_Defaut.BackColor = System.Drawing.SystemColors.Info;
            this.txtB_Guid_RectVeget_guid_Defaut.Location = new System.Drawing.Point(240, 114);
            this.txtB_Guid_RectVeget_guid_Defaut.MaxLength = 60;
            this.txtB_Guid_RectVeget_guid_Defaut.Name = "txtB_Guid_RectVeget_guid_Defaut";
            this.txtB_Guid_RectVeget_guid_Defaut.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_guid_Defaut.TabIndex = 85;
            this.txtB_Guid_RectVeget_guid_Defaut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_dest_01
            // 
            this.txtB_Guid_RectVeget_Nom_dest_01.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_dest_01.Location = new System.Drawing.Point(56, 309);
            this.txtB_Guid_RectVeget_Nom_dest_01.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_dest_01.Name = "txtB_Guid_RectVeget_Nom_dest_01";
            this.txtB_Guid_RectVeget_Nom_dest_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_dest_01.TabIndex = 90;
            this.txtB_Guid_RectVeget_Nom_dest_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_source_01
            // 
            this.txtB_Guid_RectVeget_Nom_source_01.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_source_01.Location = new System.Drawing.Point(56, 250);
            this.txtB_Guid_RectVeget_Nom_source_01.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_source_01.Name = "txtB_Guid_RectVeget_Nom_source_01";
            this.txtB_Guid_RectVeget_Nom_source_01.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_source_01.TabIndex = 89;
            this.txtB_Guid_RectVeget_Nom_source_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtB_Guid_RectVeget_Nom_Defaut
            // 
            this.txtB_Guid_RectVeget_Nom_Defaut.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtB_Guid_RectVeget_Nom_Defaut.Location = new System.Drawing.Point(240, 92);
            this.txtB_Guid_RectVeget_Nom_Defaut.MaxLength = 60;
            this.txtB_Guid_RectVeget_Nom_Defaut.Name = "txtB_Guid_RectVeget_Nom_Defaut";
            this.txtB_Guid_RectVeget_Nom_Defaut.Size = new System.Drawing.Size(247, 20);
            this.txtB_Guid_RectVeget_Nom_Defaut.TabIndex = 88;
            this.txtB_Guid_RectVeget_Nom_Defaut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(388, 481);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(26, 15);
            this.label10.TabIndex = 81;
            this.label10.Text = "par";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(388, 307);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(26, 15);
            this.label12.TabIndex = 82;
            this.label12.Text = "par";
            // 
            // lbl_RectVeget_defaut
            // 
            this.lbl_RectVeget_defaut.AutoSize = true;
            this.lbl_RectVeget_defaut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_RectVeget_defaut.Location = new System.Drawing.Point(237, 64);
            this.lbl_RectVeget_defaut.Name = "lbl_RectVeget_defaut";
            this.lbl_RectVeget_defaut.Size = new System.Drawing.Size(66, 15);
            this.lbl_RectVeget_defaut.TabIndex = 75;
            this.lbl_RectVeget_defaut.Text = "Par defaut";
            // 
            // chkB_RectVeget_rempl_01
            // 
            this.chkB_RectVeget_rempl_01.AutoSize = true;
            this.chkB_RectVeget_rempl_01.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_RectVeget_rempl_01.Location = new System.Drawing.Point(56, 223);
            this.chkB_RectVeget_rempl_01.Name = "chkB_RectVeget_rempl_01";
            this.chkB_RectVeget_rempl_01.Size = new System.Drawing.Size(88, 19);
            this.chkB_RectVeget_rempl_01.TabIndex = 78;
            this.chkB_RectVeget_rempl_01.Text = "Remplacer";
            this.chkB_RectVeget_rempl_01.UseVisualStyleBackColor = true;
            // 
            // chkB_RectVeget_rempl_Defaut
            // 
            this.chkB_RectVeget_rempl_Defaut.AutoSize = true;
            this.chkB_RectVeget_rempl_Defaut.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_RectVeget_rempl_Defaut.Location = new System.Drawing.Point(240, 142);
            this.chkB_RectVeget_rempl_Defaut.Name = "chkB_RectVeget_rempl_Defaut";
            this.chkB_RectVeget_rempl_Defaut.Size = new System.Drawing.Size(88, 19);
            this.chkB_RectVeget_rempl_Defaut.TabIndex = 77;
            this.chkB_RectVeget_rempl_Defaut.Text = "Remplacer";
            this.chkB_RectVeget_rempl_Defaut.UseVisualStyleBackColor = true;
            // 
            // chkB_RectVeget_rempl_02
            // 
            this.chkB_RectVeget_rempl_02.AutoSize = true;
            this.chkB_RectVeget_rempl_02.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_RectVeget_rempl_02.Location = new System.Drawing.Point(56, 391);
            this.chkB_RectVeget_rempl_02.Name = "chkB_RectVeget_rempl_02";
            this.chkB_RectVeget_rempl_02.Size = new System.Drawing.Size(88, 19);
            this.chkB_RectVeget_rempl_02.TabIndex = 76;
            this.chkB_RectVeget_rempl_02.Text = "Remplacer";
            this.chkB_RectVeget_rempl_02.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(24, 477);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(26, 15);
            this.label13.TabIndex = 84;
            this.label13.Text = "par";
            // 
            // chkB_RectVeget_rempl_03
            // 
            this.chkB_RectVeget_rempl_03.AutoSize = true;
            this.chkB_RectVeget_rempl_03.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_RectVeget_rempl_03.Location = new System.Drawing.Point(420, 223);
            this.chkB_RectVeget_rempl_03.Name = "chkB_RectVeget_rempl_03";
            this.chkB_RectVeget_rempl_03.Size = new System.Drawing.Size(88, 19);
            this.chkB_RectVeget_rempl_03.TabIndex = 80;
            this.chkB_RectVeget_rempl_03.Text = "Remplacer";
            this.chkB_RectVeget_rempl_03.UseVisualStyleBackColor = true;
            // 
            // chkB_RectVeget_rempl_04
            // 
            this.chkB_RectVeget_rempl_04.AutoSize = true;
            this.chkB_RectVeget_rempl_04.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_RectVeget_rempl_04.Location = new System.Drawing.Point(420, 391);
            this.chkB_RectVeget_rempl_04.Name = "chkB_RectVeget_rempl_04";
            this.chkB_RectVeget_rempl_04.Size = new System.Drawing.Size(88, 19);
            this.chkB_RectVeget_rempl_04.TabIndex = 79;
            this.chkB_RectVeget_rempl_04.Text = "Remplacer";
            this.chkB_RectVeget_rempl_04.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(24, 307);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(26, 15);
            this.label14.TabIndex = 83;
            this.label14.Text = "par";
            // 
            // chkB_Fichier_Rempl
            // 
            this.chkB_Fichier_Rempl.AutoSize = true;
            this.chkB_Fichier_Rempl.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkB_Fichier_Rempl.Location = new System.Drawing.Point(108, 644);
            this.chkB_Fichier_Rempl.Name = "chkB_Fichier_Rempl";
            this.chkB_Fichier_Rempl.Size = new System.Drawing.Size(299, 18);
            this.chkB_Fichier_Rempl.TabIndex = 12;
            this.chkB_Fichier_Rempl.Text = "Utiliser le fichier de configuration: Guid_rempl.cfg";
            this.chkB_Fichier_Rempl.UseVisualStyleBackColor = true;
            this.chkB_Fichier_Rempl.CheckedChanged += new System.EventHandler(this.chkB_Fichier_Rempl_CheckedChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 725);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1014, 23);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 17);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 18);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // btn_about
            // 
            this.btn_about.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_about.Location = new System.Drawing.Point(928, 5);
            this.btn_about.Name = "btn_about";
            this.btn_about.Size = new System.Drawing.Size(25, 27);
            this.btn_about.TabIndex = 4;
            this.btn_about.Text = "?";
            this.btn_about.UseVisualStyleBackColor = true;
            this.btn_about.Click += new System.EventHandler(this.btn_about_Click);
            // 
            // btn_parametres
            // 
            this.btn_parametres.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_parametres.Image = ((System.Drawing.Image)(resources.GetObject("btn_parametres.Image")));
            this.btn_parametres.Location = new System.Drawing.Point(980, 5);
            this.btn_parametres.Name = "btn_parametres";
            this.btn_parametres.Size = new System.Drawing.Size(25, 27);
            this.btn_parametres.TabIndex = 3;
            this.btn_parametres.UseVisualStyleBackColor = true;
            this.btn_parametres.Click += new System.EventHandler(this.btn_parametres_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // btn_parametres_FS9
            // 
            this.btn_parametres_FS9.Font = new System.Drawing.Font("Arial", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_parametres_FS9.Location = new System.Drawing.Point(953, 5);
            this.btn_parametres_FS9.Name = "btn_parametres_FS9";
            this.btn_parametres_FS9.Size = new System.Drawing.Size(27, 27);
            this.btn_parametres_FS9.TabIndex = 4;
            this.btn_parametres_FS9.Text = "FS9";
            this.btn_parametres_FS9.UseVisualStyleBackColor = true;
            this.btn_parametres_FS9.Click += new System.EventHandler(this.btn_parametres_FS9_Click);
            // 
            // Form_principale
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1014, 748);
            this.Controls.Add(this.btn_parametres_FS9);
            this.Controls.Add(this.btn_about);
            this.Controls.Add(this.btn_parametres);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabCtrl_principale);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(1024, 780);
            this.MinimumSize = new System.Drawing.Size(1024, 780);
            this.Name = "Form_principale";
            this.Text = "o";
            this.Load += new System.EventHandler(this.Form_principale_Load);
            this.tabCtrl_principale.ResumeLayout(false);
            this.tabPage_Conversion.ResumeLayout(false);
            this.tabPage_Conversion.PerformLayout();
            this.tabControl_Dossier.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_finale)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_avant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictB_Masque)).EndInit();
            this.tabPage_mixage.ResumeLayout(false);
            this.tabPage_mixage.PerformLayout();
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictB_previewmixage)).EndInit();
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_mix04)).EndInit();
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_mix03)).EndInit();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_mix02)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictB_preview_mix01)).EndInit();
            this.tabPage_Guid.ResumeLayout(false);
            this.tabPage_Guid.PerformLayout();
            this.tabCtrl_GUID.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabCtrl_principale;
        private System.Windows.Forms.TabPage tabPage_Conversion;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckedListBox chkListB_Dossier_Conv;
        private System.Windows.Forms.TabControl tabControl_Dossier;
        private System.Windows.Forms.TabPage tabPage_principal;
        private System.Windows.Forms.TabPage tabPage_convert;
        private System.Windows.Forms.TabPage tabPage_mix;
        private System.Windows.Forms.Button btn_Guid_List;
        private System.Windows.Forms.Button btn_export_kml_map;
        private System.Windows.Forms.Label lbl_coord_dalle_conv;
        private System.Windows.Forms.Button bnt_Groupe_pref;
        private System.Windows.Forms.Label lbl_poly_global;
        private System.Windows.Forms.Label lbl_poly_rowhouse;
        private System.Windows.Forms.Label lbl_poly_libObject;
        private System.Windows.Forms.Label lbl_poly_polyBuild;
        private System.Windows.Forms.Label lbl_poly_genBuild;
        private System.Windows.Forms.Label lbl_poly_rectveget;
        private System.Windows.Forms.Label lbl_poly_polyveget;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label lbl_nb_fichiers;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Button btn_dossier_checkAll;
        private System.Windows.Forms.Button btn_fichier_checkAll;
        private System.Windows.Forms.Button btn_dossier_checkNone;
        private System.Windows.Forms.Button btn_fichier_checkNone;
        private System.Windows.Forms.Button btn_Convert_auto;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictB_preview_finale;
        private System.Windows.Forms.CheckBox ckkB_active_fond;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictB_preview_avant;
        private System.Windows.Forms.Label lbl_masque;
        private System.Windows.Forms.Label lbl_brut;
        private System.Windows.Forms.Label lbl_preview_finale;
        private System.Windows.Forms.Label lbl_fichiers_conv;
        private System.Windows.Forms.Label lbl_dossiers_conv;
        private System.Windows.Forms.PictureBox pictB_Masque;
        private System.Windows.Forms.CheckedListBox chkListB_Fichiers_Conv;
        private System.Windows.Forms.TabPage tabPage_mixage;
        private System.Windows.Forms.Label lbl_nb_fichiers_mix;
        private System.Windows.Forms.RadioButton rdB_jointure;
        private System.Windows.Forms.RadioButton rdB_rassembler;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.PictureBox pictB_previewmixage;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.PictureBox pictB_preview_mix04;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.PictureBox pictB_preview_mix03;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.PictureBox pictB_preview_mix02;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictB_preview_mix01;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Button btn_mixage;
        private System.Windows.Forms.Button btn_check_all_mix;
        private System.Windows.Forms.Button btn_check_none_mix;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.CheckedListBox chkListB_Fichiers_Mixage;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Button btn_mix_dossier_checkall_02;
        private System.Windows.Forms.Button btn_mix_dossier_checkall_01;
        private System.Windows.Forms.Button btn_mix_dossier_checkNone_02;
        private System.Windows.Forms.Button btn_mix_dossier_checkNone_01;
        private System.Windows.Forms.Button bnt_mixage_2to1;
        private System.Windows.Forms.Button bnt_mixage_1to2;
        private System.Windows.Forms.Button btn_mix_dossier_param_02;
        private System.Windows.Forms.Button btn_mix_dossier_param_01;
        private System.Windows.Forms.CheckedListBox chkListB_Dossier_Mixage02;
        private System.Windows.Forms.CheckedListBox chkListB_Dossier_Mixage01;
        private System.Windows.Forms.TabPage tabPage_Guid;
        private System.Windows.Forms.TabControl tabCtrl_GUID;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_dest_03;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_source_03;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Guid_dest_03;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Guid_source_03;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_dest_03;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_source_03;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_dest_04;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_source_04;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Guid_dest_04;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Guid_source_04;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_dest_04;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_source_04;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_dest_02;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_source_02;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Guid_dest_02;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Guid_source_02;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_dest_02;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_source_02;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_dest_01;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_source_01;
        private System.Windows.Forms.Button btn_Guid_GenericBuilding_Defaut;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Guid_dest_01;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Guid_source_01;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_guid_Defaut;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_dest_01;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_source_01;
        private System.Windows.Forms.TextBox txtB_Guid_GenericBuilding_Nom_Defaut;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbl_building_defaut;
        private System.Windows.Forms.CheckBox chkB_building_rempl_01;
        private System.Windows.Forms.CheckBox chkB_building_rempl_Defaut;
        private System.Windows.Forms.CheckBox chkB_building_rempl_02;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkB_building_rempl_03;
        private System.Windows.Forms.CheckBox chkB_building_rempl_04;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_dest_03;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_source_03;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Guid_dest_03;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Guid_source_03;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_dest_03;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_source_03;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_dest_04;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_source_04;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Guid_dest_04;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Guid_source_04;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_dest_04;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_source_04;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_dest_02;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_source_02;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Guid_dest_02;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Guid_source_02;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_dest_02;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_source_02;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_dest_01;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_source_01;
        private System.Windows.Forms.Button btn_Guid_PolyBuilding_Defaut;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Guid_dest_01;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Guid_source_01;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_guid_Defaut;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_dest_01;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_source_01;
        private System.Windows.Forms.TextBox txtB_Guid_PolyBuilding_Nom_Defaut;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lbl_PolyBuilding_defaut;
        private System.Windows.Forms.CheckBox chkB_PolyBuilding_rempl_01;
        private System.Windows.Forms.CheckBox chkB_PolyBuilding_rempl_Defaut;
        private System.Windows.Forms.CheckBox chkB_PolyBuilding_rempl_02;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkB_PolyBuilding_rempl_03;
        private System.Windows.Forms.CheckBox chkB_PolyBuilding_rempl_04;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_dest_03;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_source_03;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Guid_dest_03;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Guid_source_03;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_dest_03;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_source_03;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_dest_04;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_source_04;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Guid_dest_04;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Guid_source_04;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_dest_04;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_source_04;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_dest_02;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_source_02;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Guid_dest_02;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Guid_source_02;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_dest_02;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_source_02;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_dest_01;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_source_01;
        private System.Windows.Forms.Button btn_Guid_PolyVeget_Defaut;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Guid_dest_01;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Guid_source_01;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_guid_Defaut;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_dest_01;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_source_01;
        private System.Windows.Forms.TextBox txtB_Guid_PolyVeget_Nom_Defaut;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lbl_PolyVeget_defaut;
        private System.Windows.Forms.CheckBox chkB_PolyVeget_rempl_01;
        private System.Windows.Forms.CheckBox chkB_PolyVeget_rempl_Defaut;
        private System.Windows.Forms.CheckBox chkB_PolyVeget_rempl_02;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox chkB_PolyVeget_rempl_03;
        private System.Windows.Forms.CheckBox chkB_PolyVeget_rempl_04;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btn_Guid_RectVeget_dest_03;
        private System.Windows.Forms.Button btn_Guid_RectVeget_source_03;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Guid_dest_03;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Guid_source_03;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_dest_03;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_source_03;
        private System.Windows.Forms.Button btn_Guid_RectVeget_dest_04;
        private System.Windows.Forms.Button btn_Guid_RectVeget_source_04;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Guid_dest_04;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Guid_source_04;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_dest_04;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_source_04;
        private System.Windows.Forms.Button btn_Guid_RectVeget_dest_02;
        private System.Windows.Forms.Button btn_Guid_RectVeget_source_02;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Guid_dest_02;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Guid_source_02;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_dest_02;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_source_02;
        private System.Windows.Forms.Button btn_Guid_RectVeget_dest_01;
        private System.Windows.Forms.Button btn_Guid_RectVeget_source_01;
        private System.Windows.Forms.Button btn_Guid_RectVeget_Defaut;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Guid_dest_01;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Guid_source_01;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_guid_Defaut;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_dest_01;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_source_01;
        private System.Windows.Forms.TextBox txtB_Guid_RectVeget_Nom_Defaut;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lbl_RectVeget_defaut;
        private System.Windows.Forms.CheckBox chkB_RectVeget_rempl_01;
        private System.Windows.Forms.CheckBox chkB_RectVeget_rempl_Defaut;
        private System.Windows.Forms.CheckBox chkB_RectVeget_rempl_02;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox chkB_RectVeget_rempl_03;
        private System.Windows.Forms.CheckBox chkB_RectVeget_rempl_04;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox chkB_Fichier_Rempl;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btn_about;
        private System.Windows.Forms.Button btn_parametres;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Button btn_parametres_FS9;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
