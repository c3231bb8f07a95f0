/*
 * A fixed-size settings window whose option controls are public fields, so code outside the form
 * can read the chosen values and use the Preview and Purge buttons. The constructor runs
 * InitializeComponent, which creates, sizes and places the controls, sets their starting values
 * and wires the Load and track-bar Scroll handlers. On Load, tooltips are attached, with long
 * French texts wrapped by MiseEnFormeString. Scrolling either track bar rebuilds the tooltips that
 * quote its percentage, so they keep matching the slider.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvaRex
{


    public class Form_preferences : Form
    {
        /// <summary>
        /// Owns toolTip1, which is created with this container, so disposing it also releases the
        /// tooltip.
        /// </summary>
        private IContainer components = null;

        public CheckBox chkB_GUID_Rempl;

        private Label lbl_options;

        public CheckBox chkB_optimise_doublons;

        public CheckBox chkB_optimise_Veget;

        public CheckBox chkB_optimise_Building;

        public CheckBox chkB_optimise_Masque;

        private Label lbl_resolution;

        /// <summary>
        /// Holds the resolution as raw text, starting at "1000" and limited to four characters;
        /// nothing here parses or checks it.
        /// </summary>
        public TextBox txtB_resolution;

        /// <summary>
        /// Ranges from 1 to 100 and starts at 20; its value is quoted as a percentage in the
        /// vegetation tooltip.
        /// </summary>
        public TrackBar trkB_vegetation;

        private Label label1;

        private Label label2;

        /// <summary>
        /// No Minimum is set, so it ranges from 0 to 100; it starts at 40.
        /// </summary>
        public TrackBar trkB_Building;

        public Label lbl_buildingHeight;

        public TextBox txtB_buildH_1;

        public TextBox txtB_buildH_2;

        public TextBox txtB_buildH_3;

        public TextBox txtB_buildH_4;

        public CheckBox chkB_superpos_VegetOnBuilding;

        public Button btn_preview;

        private Label label3;

        public Button btn_purge;

        public ToolTip toolTip1;

        public TextBox txtB_GenericBuildTexture;

        public Label label4;

        public TextBox txtB_RowHouseTexture;

        public Label label5;

        public CheckBox chkB_GenBuildTexture_manuel;

        public CheckBox chkB_RowHouseTexture_manuel;

        public CheckBox chkB_buildheight_manuel;

        private Label label6;

        /// <summary>
        /// Both output radio buttons sit directly on the form, so checking one clears the other;
        /// FSX starts checked.
        /// </summary>
        public RadioButton rdB_out_FSX;

        public RadioButton rdB_out_FS9;

        public CheckBox chkB_fond_tga;

        /// <summary>
        /// The container is released only on explicit disposal; the base call then disposes the
        /// form's controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_preferences));
            chkB_GUID_Rempl = new System.Windows.Forms.CheckBox();
            lbl_options = new System.Windows.Forms.Label();
            chkB_optimise_doublons = new System.Windows.Forms.CheckBox();
            chkB_optimise_Veget = new System.Windows.Forms.CheckBox();
            chkB_optimise_Building = new System.Windows.Forms.CheckBox();
            chkB_optimise_Masque = new System.Windows.Forms.CheckBox();
            lbl_resolution = new System.Windows.Forms.Label();
            txtB_resolution = new System.Windows.Forms.TextBox();
            trkB_vegetation = new System.Windows.Forms.TrackBar();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            trkB_Building = new System.Windows.Forms.TrackBar();
            lbl_buildingHeight = new System.Windows.Forms.Label();
            txtB_buildH_1 = new System.Windows.Forms.TextBox();
            txtB_buildH_2 = new System.Windows.Forms.TextBox();
            txtB_buildH_3 = new System.Windows.Forms.TextBox();
            txtB_buildH_4 = new System.Windows.Forms.TextBox();
            chkB_superpos_VegetOnBuilding = new System.Windows.Forms.CheckBox();
            btn_preview = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            btn_purge = new System.Windows.Forms.Button();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            chkB_GenBuildTexture_manuel = new System.Windows.Forms.CheckBox();
            txtB_GenericBuildTexture = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            chkB_RowHouseTexture_manuel = new System.Windows.Forms.CheckBox();
            txtB_RowHouseTexture = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            chkB_buildheight_manuel = new System.Windows.Forms.CheckBox();
            label6 = new System.Windows.Forms.Label();
            rdB_out_FSX = new System.Windows.Forms.RadioButton();
            rdB_out_FS9 = new System.Windows.Forms.RadioButton();
            chkB_fond_tga = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)trkB_vegetation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)trkB_Building).BeginInit();
            SuspendLayout();
            // 
            // chkB_GUID_Rempl
            // 
            chkB_GUID_Rempl.AutoSize = true;
            chkB_GUID_Rempl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_GUID_Rempl.Location = new System.Drawing.Point(13, 158);
            chkB_GUID_Rempl.Name = "chkB_GUID_Rempl";
            chkB_GUID_Rempl.Size = new System.Drawing.Size(166, 19);
            chkB_GUID_Rempl.TabIndex = 8;
            chkB_GUID_Rempl.Text = "Remplacement des GUID";
            chkB_GUID_Rempl.UseVisualStyleBackColor = true;
            // 
            // lbl_options
            // 
            lbl_options.AutoSize = true;
            lbl_options.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lbl_options.Location = new System.Drawing.Point(7, 193);
            lbl_options.Name = "lbl_options";
            lbl_options.Size = new System.Drawing.Size(161, 15);
            lbl_options.TabIndex = 7;
            lbl_options.Text = "Options d'optimisation Inst.";
            // 
            // chkB_optimise_doublons
            // 
            chkB_optimise_doublons.AutoSize = true;
            chkB_optimise_doublons.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_optimise_doublons.Location = new System.Drawing.Point(13, 356);
            chkB_optimise_doublons.Name = "chkB_optimise_doublons";
            chkB_optimise_doublons.Size = new System.Drawing.Size(159, 19);
            chkB_optimise_doublons.TabIndex = 8;
            chkB_optimise_doublons.Text = "Supprimer les doublons";
            chkB_optimise_doublons.UseVisualStyleBackColor = true;
            // 
            // chkB_optimise_Veget
            // 
            chkB_optimise_Veget.AutoSize = true;
            chkB_optimise_Veget.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_optimise_Veget.Location = new System.Drawing.Point(13, 265);
            chkB_optimise_Veget.Name = "chkB_optimise_Veget";
            chkB_optimise_Veget.Size = new System.Drawing.Size(140, 19);
            chkB_optimise_Veget.TabIndex = 8;
            chkB_optimise_Veget.Text = "Optimiser Vegetation";
            chkB_optimise_Veget.UseVisualStyleBackColor = true;
            // 
            // chkB_optimise_Building
            // 
            chkB_optimise_Building.AutoSize = true;
            chkB_optimise_Building.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_optimise_Building.Location = new System.Drawing.Point(13, 381);
            chkB_optimise_Building.Name = "chkB_optimise_Building";
            chkB_optimise_Building.Size = new System.Drawing.Size(135, 19);
            chkB_optimise_Building.TabIndex = 8;
            chkB_optimise_Building.Text = "Optimiser Buildings";
            chkB_optimise_Building.UseVisualStyleBackColor = true;
            // 
            // chkB_optimise_Masque
            // 
            chkB_optimise_Masque.AutoSize = true;
            chkB_optimise_Masque.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_optimise_Masque.Location = new System.Drawing.Point(13, 240);
            chkB_optimise_Masque.Name = "chkB_optimise_Masque";
            chkB_optimise_Masque.Size = new System.Drawing.Size(112, 19);
            chkB_optimise_Masque.TabIndex = 8;
            chkB_optimise_Masque.Text = "Utiliser Masque";
            chkB_optimise_Masque.UseVisualStyleBackColor = true;
            // 
            // lbl_resolution
            // 
            lbl_resolution.AutoSize = true;
            lbl_resolution.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lbl_resolution.Location = new System.Drawing.Point(7, 563);
            lbl_resolution.Name = "lbl_resolution";
            lbl_resolution.Size = new System.Drawing.Size(104, 14);
            lbl_resolution.TabIndex = 11;
            lbl_resolution.Text = "Resolution de travail";
            // 
            // txtB_resolution
            // 
            txtB_resolution.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtB_resolution.Location = new System.Drawing.Point(140, 560);
            txtB_resolution.MaxLength = 4;
            txtB_resolution.Name = "txtB_resolution";
            txtB_resolution.Size = new System.Drawing.Size(32, 20);
            txtB_resolution.TabIndex = 12;
            txtB_resolution.Text = "1000";
            // 
            // trkB_vegetation
            // 
            trkB_vegetation.Location = new System.Drawing.Point(64, 287);
            trkB_vegetation.Maximum = 100;
            trkB_vegetation.Minimum = 1;
            trkB_vegetation.Name = "trkB_vegetation";
            trkB_vegetation.Size = new System.Drawing.Size(97, 45);
            trkB_vegetation.TabIndex = 14;
            trkB_vegetation.TickFrequency = 10;
            trkB_vegetation.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            trkB_vegetation.Value = 20;
            trkB_vegetation.Scroll += new System.EventHandler(trkB_vegetation_Scroll);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(13, 296);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(51, 14);
            label1.TabIndex = 11;
            label1.Text = "Precision";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.Location = new System.Drawing.Point(11, 413);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(54, 14);
            label2.TabIndex = 11;
            label2.Text = "Tolérance";
            // 
            // trkB_Building
            // 
            trkB_Building.Location = new System.Drawing.Point(62, 403);
            trkB_Building.Maximum = 100;
            trkB_Building.Name = "trkB_Building";
            trkB_Building.Size = new System.Drawing.Size(97, 45);
            trkB_Building.TabIndex = 14;
            trkB_Building.TickFrequency = 10;
            trkB_Building.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            trkB_Building.Value = 40;
            trkB_Building.Scroll += new System.EventHandler(trkB_Building_Scroll);
            // 
            // lbl_buildingHeight
            // 
            lbl_buildingHeight.AutoSize = true;
            lbl_buildingHeight.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lbl_buildingHeight.Location = new System.Drawing.Point(38, 9);
            lbl_buildingHeight.Name = "lbl_buildingHeight";
            lbl_buildingHeight.Size = new System.Drawing.Size(88, 15);
            lbl_buildingHeight.TabIndex = 7;
            lbl_buildingHeight.Text = "BuildingHeight";
            // 
            // txtB_buildH_1
            // 
            txtB_buildH_1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtB_buildH_1.Location = new System.Drawing.Point(33, 27);
            txtB_buildH_1.MaxLength = 5;
            txtB_buildH_1.Name = "txtB_buildH_1";
            txtB_buildH_1.Size = new System.Drawing.Size(32, 20);
            txtB_buildH_1.TabIndex = 12;
            txtB_buildH_1.Text = "0.90";
            // 
            // txtB_buildH_2
            // 
            txtB_buildH_2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtB_buildH_2.Location = new System.Drawing.Point(70, 27);
            txtB_buildH_2.MaxLength = 5;
            txtB_buildH_2.Name = "txtB_buildH_2";
            txtB_buildH_2.Size = new System.Drawing.Size(32, 20);
            txtB_buildH_2.TabIndex = 12;
            txtB_buildH_2.Text = "0.10";
            // 
            // txtB_buildH_3
            // 
            txtB_buildH_3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtB_buildH_3.Location = new System.Drawing.Point(107, 27);
            txtB_buildH_3.MaxLength = 5;
            txtB_buildH_3.Name = "txtB_buildH_3";
            txtB_buildH_3.Size = new System.Drawing.Size(32, 20);
            txtB_buildH_3.TabIndex = 12;
            txtB_buildH_3.Text = "0.00";
            // 
            // txtB_buildH_4
            // 
            txtB_buildH_4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtB_buildH_4.Location = new System.Drawing.Point(145, 27);
            txtB_buildH_4.MaxLength = 5;
            txtB_buildH_4.Name = "txtB_buildH_4";
            txtB_buildH_4.Size = new System.Drawing.Size(32, 20);
            txtB_buildH_4.TabIndex = 12;
            txtB_buildH_4.Text = "0.00";
            // 
            // chkB_superpos_VegetOnBuilding
            // 
            chkB_superpos_VegetOnBuilding.AutoSize = true;
            chkB_superpos_VegetOnBuilding.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_superpos_VegetOnBuilding.Location = new System.Drawing.Point(13, 215);
            chkB_superpos_VegetOnBuilding.Name = "chkB_superpos_VegetOnBuilding";
            chkB_superpos_VegetOnBuilding.Size = new System.Drawing.Size(143, 19);
            chkB_superpos_VegetOnBuilding.TabIndex = 8;
            chkB_superpos_VegetOnBuilding.Text = "Eviter Superpositions";
            chkB_superpos_VegetOnBuilding.UseVisualStyleBackColor = true;
            // 
            // btn_preview
            // 
            btn_preview.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btn_preview.Location = new System.Drawing.Point(10, 526);
            btn_preview.Name = "btn_preview";
            btn_preview.Size = new System.Drawing.Size(114, 28);
            btn_preview.TabIndex = 16;
            btn_preview.Text = "Preview";
            btn_preview.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new System.Drawing.Point(7, 334);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(168, 15);
            label3.TabIndex = 7;
            label3.Text = "Options d'optimisation Long.";
            // 
            // btn_purge
            // 
            btn_purge.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btn_purge.Location = new System.Drawing.Point(133, 526);
            btn_purge.Name = "btn_purge";
            btn_purge.Size = new System.Drawing.Size(49, 28);
            btn_purge.TabIndex = 17;
            btn_purge.Text = "Purge";
            btn_purge.UseVisualStyleBackColor = true;
            // 
            // chkB_GenBuildTexture_manuel
            // 
            chkB_GenBuildTexture_manuel.AutoSize = true;
            chkB_GenBuildTexture_manuel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_GenBuildTexture_manuel.Location = new System.Drawing.Point(13, 78);
            chkB_GenBuildTexture_manuel.Name = "chkB_GenBuildTexture_manuel";
            chkB_GenBuildTexture_manuel.Size = new System.Drawing.Size(15, 14);
            chkB_GenBuildTexture_manuel.TabIndex = 13;
            chkB_GenBuildTexture_manuel.UseVisualStyleBackColor = true;
            // 
            // txtB_GenericBuildTexture
            // 
            txtB_GenericBuildTexture.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtB_GenericBuildTexture.Location = new System.Drawing.Point(33, 75);
            txtB_GenericBuildTexture.MaxLength = 60;
            txtB_GenericBuildTexture.Name = "txtB_GenericBuildTexture";
            txtB_GenericBuildTexture.Size = new System.Drawing.Size(144, 20);
            txtB_GenericBuildTexture.TabIndex = 12;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new System.Drawing.Point(38, 58);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(142, 15);
            label4.TabIndex = 7;
            label4.Text = "GenericBuilding Texture";
            // 
            // chkB_RowHouseTexture_manuel
            // 
            chkB_RowHouseTexture_manuel.AutoSize = true;
            chkB_RowHouseTexture_manuel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_RowHouseTexture_manuel.Location = new System.Drawing.Point(13, 124);
            chkB_RowHouseTexture_manuel.Name = "chkB_RowHouseTexture_manuel";
            chkB_RowHouseTexture_manuel.Size = new System.Drawing.Size(15, 14);
            chkB_RowHouseTexture_manuel.TabIndex = 13;
            chkB_RowHouseTexture_manuel.UseVisualStyleBackColor = true;
            // 
            // txtB_RowHouseTexture
            // 
            txtB_RowHouseTexture.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtB_RowHouseTexture.Location = new System.Drawing.Point(33, 121);
            txtB_RowHouseTexture.MaxLength = 60;
            txtB_RowHouseTexture.Name = "txtB_RowHouseTexture";
            txtB_RowHouseTexture.Size = new System.Drawing.Size(144, 20);
            txtB_RowHouseTexture.TabIndex = 12;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(38, 104);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(114, 15);
            label5.TabIndex = 7;
            label5.Text = "RowHouse Texture";
            // 
            // chkB_buildheight_manuel
            // 
            chkB_buildheight_manuel.AutoSize = true;
            chkB_buildheight_manuel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_buildheight_manuel.Location = new System.Drawing.Point(13, 30);
            chkB_buildheight_manuel.Name = "chkB_buildheight_manuel";
            chkB_buildheight_manuel.Size = new System.Drawing.Size(15, 14);
            chkB_buildheight_manuel.TabIndex = 13;
            chkB_buildheight_manuel.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new System.Drawing.Point(9, 479);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(100, 15);
            label6.TabIndex = 18;
            label6.Text = "Format de sortie";
            // 
            // rdB_out_FSX
            // 
            rdB_out_FSX.AutoSize = true;
            rdB_out_FSX.Checked = true;
            rdB_out_FSX.Location = new System.Drawing.Point(15, 498);
            rdB_out_FSX.Name = "rdB_out_FSX";
            rdB_out_FSX.Size = new System.Drawing.Size(71, 17);
            rdB_out_FSX.TabIndex = 19;
            rdB_out_FSX.TabStop = true;
            rdB_out_FSX.Text = "AGN FSX";
            rdB_out_FSX.UseVisualStyleBackColor = true;
            // 
            // rdB_out_FS9
            // 
            rdB_out_FS9.AutoSize = true;
            rdB_out_FS9.Location = new System.Drawing.Point(109, 498);
            rdB_out_FS9.Name = "rdB_out_FS9";
            rdB_out_FS9.Size = new System.Drawing.Size(70, 17);
            rdB_out_FS9.TabIndex = 19;
            rdB_out_FS9.Text = "AGN FS9";
            rdB_out_FS9.UseVisualStyleBackColor = true;
            // 
            // chkB_fond_tga
            // 
            chkB_fond_tga.AutoSize = true;
            chkB_fond_tga.Checked = true;
            chkB_fond_tga.CheckState = System.Windows.Forms.CheckState.Checked;
            chkB_fond_tga.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkB_fond_tga.Location = new System.Drawing.Point(13, 450);
            chkB_fond_tga.Name = "chkB_fond_tga";
            chkB_fond_tga.Size = new System.Drawing.Size(152, 19);
            chkB_fond_tga.TabIndex = 20;
            chkB_fond_tga.Text = "Afficher Image de Fond";
            chkB_fond_tga.UseVisualStyleBackColor = true;
            // 
            // Form_preferences
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(194, 592);
            Controls.Add(chkB_fond_tga);
            Controls.Add(rdB_out_FS9);
            Controls.Add(rdB_out_FSX);
            Controls.Add(label6);
            Controls.Add(chkB_buildheight_manuel);
            Controls.Add(chkB_GenBuildTexture_manuel);
            Controls.Add(txtB_buildH_4);
            Controls.Add(chkB_RowHouseTexture_manuel);
            Controls.Add(txtB_buildH_3);
            Controls.Add(txtB_GenericBuildTexture);
            Controls.Add(txtB_buildH_2);
            Controls.Add(txtB_RowHouseTexture);
            Controls.Add(txtB_buildH_1);
            Controls.Add(label4);
            Controls.Add(lbl_buildingHeight);
            Controls.Add(btn_purge);
            Controls.Add(label5);
            Controls.Add(btn_preview);
            Controls.Add(trkB_Building);
            Controls.Add(trkB_vegetation);
            Controls.Add(label2);
            Controls.Add(txtB_resolution);
            Controls.Add(label1);
            Controls.Add(lbl_resolution);
            Controls.Add(chkB_optimise_Masque);
            Controls.Add(chkB_optimise_Building);
            Controls.Add(chkB_superpos_VegetOnBuilding);
            Controls.Add(chkB_optimise_Veget);
            Controls.Add(chkB_optimise_doublons);
            Controls.Add(label3);
            Controls.Add(lbl_options);
            Controls.Add(chkB_GUID_Rempl);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximumSize = new System.Drawing.Size(200, 798);
            Name = "Form_preferences";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "Paramètres";
            Load += new System.EventHandler(Form_preferences_Load);
            ((System.ComponentModel.ISupportInitialize)trkB_vegetation).EndInit();
            ((System.ComponentModel.ISupportInitialize)trkB_Building).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        public Form_preferences()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Splits the text into lines of about best characters by replacing a chosen space with
        /// CRLF. A null argument throws at the ToString call.
        /// </summary>
        public string MiseEnFormeString(string stg_in)
        {
            string stg_out = stg_in.ToString();
            string retour = "\r\n";
            int best = 40;
            int x = 0;
            int y = 0;

            // Scans each space after position x; y marks where the current line is measured from.
            while ((x = (stg_out.IndexOf(" ", x + 1))) != -1)
            {
                // With best at 40, a space 39 to 41 characters past y becomes the break.
                if ((x - y > (best - 2)) && (x - y < (best + 2)))
                {
                    stg_out = stg_out.Remove(x, 1);
                    stg_out = stg_out.Insert(x, retour);
                    // Measurement of the next line starts at x + 4, two characters past the
                    // inserted CRLF.
                    y = (x + 4);
                }

                // If a space lies more than best + 5 characters past y, no break fell in the
                // window. The target widens by one and wrapping restarts from the unmodified
                // input. For example, a gap to 46 with best 40 retries with best 41.
                if (x - y > (best + 5))
                {
                    best = best + 1;
                    stg_out = stg_in;
                    x = 0;
                    y = 0;
                }

            }

            return stg_out;
        }

        /// <summary>
        /// The percentage tooltips use the track-bar values present at load time. The Scroll
        /// handlers replace them later.
        /// </summary>
        private void Form_preferences_Load(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(btn_preview, MiseEnFormeString("Lance la prévisualisation après applications complète des filtres selectionnés."));
            toolTip1.SetToolTip(btn_purge, MiseEnFormeString("Efface l'ensemble des fichiers temporaires."));
            toolTip1.SetToolTip(chkB_GUID_Rempl, MiseEnFormeString("Valide les remplacements de GUID configurés dans l'onglet \"Configuration GUID\" ou dans le fichier de configuration."));
            toolTip1.SetToolTip(chkB_optimise_Building, MiseEnFormeString("Quand deux GénéricBuildings se superposent à plus de " + trkB_Building.Value + "% (valeur réglable), le plus petit est supprimé automatiquement. (Necessite un clic sur Preview pour visualiser l'effet)."));
            toolTip1.SetToolTip(chkB_optimise_Veget, MiseEnFormeString("Permet d'éliminer " + trkB_vegetation.Value.ToString() + "% (valeur réglable) des arbres isolés se superposant aux Polygones de végétations."));
            toolTip1.SetToolTip(chkB_optimise_Masque, MiseEnFormeString("Utilise comme masque les polygones de Vegetation du fichier AGN de numéro identique contenu dans le dossier \"Masque\"."));
            toolTip1.SetToolTip(chkB_superpos_VegetOnBuilding, MiseEnFormeString("Evite la superposition des éléments simples. Seront conservés par ordre de priorité: LibraryObject ->RowHouse ->GenericBuilding ->Rectangular-Vegetation."));
            toolTip1.SetToolTip(chkB_optimise_doublons, MiseEnFormeString("Evite la redondance de polygone strictement identique. (Necessite un clic sur Preview pour visualiser l'effet)."));
            toolTip1.SetToolTip(txtB_resolution, MiseEnFormeString("Réglage de la résolution de travail des filtres \"Masque\", \"Optimiser Building\", et \"Eviter Superpositions\"."));
            toolTip1.SetToolTip(trkB_Building, trkB_Building.Value.ToString());
            toolTip1.SetToolTip(trkB_vegetation, trkB_vegetation.Value.ToString());
            toolTip1.SetToolTip(chkB_buildheight_manuel, MiseEnFormeString("Impose les valeurs BuildingHeight ci-contre."));
            toolTip1.SetToolTip(chkB_GenBuildTexture_manuel, MiseEnFormeString("Utilise le fichier .DDS de Texture ci-contre pour les GenericBuilding."));
            toolTip1.SetToolTip(chkB_RowHouseTexture_manuel, MiseEnFormeString("Utilise le fichier .DDS de Texture ci-contre pour les RowHouse."));
        }

        /// <summary>
        /// Reuses the Load text so the vegetation tooltip shows the new percentage.
        /// </summary>
        private void trkB_vegetation_Scroll(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(chkB_optimise_Veget, MiseEnFormeString("Permet d'éliminer " + trkB_vegetation.Value.ToString() + "% (valeur réglable) des arbres isolés se superposant aux Polygones de végétations."));
            toolTip1.SetToolTip(trkB_vegetation, trkB_vegetation.Value.ToString());
        }

        /// <summary>
        /// Rebuilds the building tooltip with the current slider value.
        /// </summary>
        private void trkB_Building_Scroll(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(chkB_optimise_Building, MiseEnFormeString("Quand deux généric buildings se superposent à plus de " + trkB_Building.Value + "% (valeur réglable), le plus petit est supprimé automatiquement. (Necessite un clic sur Preview pour visualiser l'effet)."));
            toolTip1.SetToolTip(trkB_Building, (trkB_Building.Value - 1).ToString());
        }
    }


}
