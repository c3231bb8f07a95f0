namespace EvviRex.ModelConverterX
{
    using System;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;
    using EvviRex.Utils;

    public partial class MDLTweakerForm : Form
    {
        /// <summary>The current MDL object.</summary>
        private RIFFObject mdlObject;

        /// <summary>Constructor.</summary>
        public MDLTweakerForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Saves the MDL to disk.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnSaveMDLButtonClick(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Title = "Save MDL object";
                sfd.Filter = "MDL file (*.mdl)|*.mdl|All files (*.*)|*.*";
                sfd.FilterIndex = 0;
                sfd.FileName = this.txtMDLFile.Text;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    this.mdlObject.Write(sfd.FileName);
                }
            }
        }

        /// <summary>
        /// Selects the MDL to open.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnMDLFileButtonClick(object sender, EventArgs e)
        {
            using (OpenFileDialog sfd = new OpenFileDialog())
            {
                sfd.Title = "Select MDL object";
                sfd.Filter = "MDL file (*.mdl)|*.mdl|All files (*.*)|*.*";
                sfd.FilterIndex = 0;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    this.txtMDLFile.Text = sfd.FileName;
                    this.mdlObject = new RIFFObject();
                    this.mdlObject.Read(sfd.FileName, RIFFFormatInfo.GetFSXFormatInfo());
                    this.UpdateForm();
                }
            }
        }

        /// <summary>
        /// Updates the form based on the current MDL.
        /// </summary>
        private void UpdateForm()
        {
            Encoding enc = Encoding.ASCII;

            // Name
            RIFFSection nameSection = this.mdlObject.FindChild("MDLN");
            this.txtName.Text = enc.GetString(nameSection.Data);

            // GUID
            RIFFSection guidSection = this.mdlObject.FindChild("MDLG");
            Guid guid = new Guid(guidSection.Data);
            this.txtGUID.Text = String.Format("{{{0}}}", guid);

            // Has custom shadow?
            RIFFSection shadowSection = this.mdlObject.FindChild("SHAM");
            this.chkCustomShadow.Checked = (shadowSection != null);

            // Radius
            RIFFSection radiusSection = this.mdlObject.FindChild("RADI");
            using (BinaryReader reader = new BinaryReader(new MemoryStream(radiusSection.Data)))
            {
                this.txtRadius.Value = Convert.ToDecimal(reader.ReadSingle());
            }

            // Bounding box
            RIFFSection bboxSection = this.mdlObject.FindChild("BBOX");
            using (BinaryReader reader = new BinaryReader(new MemoryStream(bboxSection.Data)))
            {
                this.txtBBoxXmin.Value = Convert.ToDecimal(reader.ReadSingle());
                this.txtBBoxYmin.Value = Convert.ToDecimal(reader.ReadSingle());
                this.txtBBoxZmin.Value = Convert.ToDecimal(reader.ReadSingle());
                this.txtBBoxXmax.Value = Convert.ToDecimal(reader.ReadSingle());
                this.txtBBoxYmax.Value = Convert.ToDecimal(reader.ReadSingle());
                this.txtBBoxZmax.Value = Convert.ToDecimal(reader.ReadSingle());
            }
        }

        /// <summary>
        /// Selects the custom shadow and inserts it in the MDL.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnCustomShadowButtonClick(object sender, EventArgs e)
        {
            using (OpenFileDialog sfd = new OpenFileDialog())
            {
                sfd.Title = "Select shadow MDL object";
                sfd.Filter = "MDL file (*.mdl)|*.mdl|All files (*.*)|*.*";
                sfd.FilterIndex = 0;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // Load shadow model
                    RIFFObject shadowModel = new RIFFObject();
                    shadowModel.Read(sfd.FileName, RIFFFormatInfo.GetFSXFormatInfo());

                    // Rename the MDL section into SHAM
                    RIFFSection shadowSection = shadowModel.FindChild("MDLD");
                    shadowSection.Name = "SHAM";

                    // Remove existing SHAM, if any
                    RIFFSection rootSection = this.mdlObject.FindChild("MDLD");
                    RIFFSection existingShadowSection = rootSection.FindChild("SHAM");
                    if (existingShadowSection != null)
                    {
                        rootSection.RemoveChild(existingShadowSection);
                    }

                    // Add custom shadow to MDL
                    rootSection.AddChild(shadowSection);

                    // Update form
                    this.chkCustomShadow.Checked = true;
                }
            }
        }

        /// <summary>
        /// Gets called when the name was changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnNameTextChanged(object sender, EventArgs e)
        {
            // Name
            Encoding enc = Encoding.ASCII;
            RIFFSection nameSection = this.mdlObject.FindChild("MDLN");
            nameSection.Data = enc.GetBytes(this.txtName.Text + '\0');
        }

        /// <summary>
        /// Gets called when the radius was changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnRadiusValueChanged(object sender, EventArgs e)
        {
            // Radius
            RIFFSection radiusSection = this.mdlObject.FindChild("RADI");
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(ms);
                writer.Write(Convert.ToSingle(this.txtRadius.Value));
                radiusSection.Data = ms.ToArray();
            }
        }

        /// <summary>
        /// Gets called whenever a bounding box coordinate has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnBBoxXminValueChanged(object sender, EventArgs e)
        {
            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Updates the bounding box in the MDL.
        /// </summary>
        private void UpdateBoundingBox()
        {
            // Bounding box
            RIFFSection bboxSection = this.mdlObject.FindChild("BBOX");
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(ms);
                writer.Write(Convert.ToSingle(this.txtBBoxXmin.Value));
                writer.Write(Convert.ToSingle(this.txtBBoxYmin.Value));
                writer.Write(Convert.ToSingle(this.txtBBoxZmin.Value));
                writer.Write(Convert.ToSingle(this.txtBBoxXmax.Value));
                writer.Write(Convert.ToSingle(this.txtBBoxYmax.Value));
                writer.Write(Convert.ToSingle(this.txtBBoxZmax.Value));
                bboxSection.Data = ms.ToArray();
            }
        }

        /// <summary>
        /// Gets called whenever a bounding box coordinate has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnBBoxYminValueChanged(object sender, EventArgs e)
        {
            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Gets called whenever a bounding box coordinate has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnBBoxZminValueChanged(object sender, EventArgs e)
        {
            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Gets called whenever a bounding box coordinate has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnBBoxXmaxValueChanged(object sender, EventArgs e)
        {
            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Gets called whenever a bounding box coordinate has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnBBoxYmaxValueChanged(object sender, EventArgs e)
        {
            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Gets called whenever a bounding box coordinate has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event.</param>
        private void OnBBoxZmaxValueChanged(object sender, EventArgs e)
        {
            this.UpdateBoundingBox();
        }
    }
}
