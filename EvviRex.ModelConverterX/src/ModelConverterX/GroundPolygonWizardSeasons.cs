/*
 * Lets the user edit a copy of a season settings object and hands it back through Seasons. At
 * construction it builds one row per season with a checkbox and start-day and end-day spinners.
 * Each edit writes into the copy and then calls UpdateForm, which redraws every row from the copy
 * with handlers detached. The caller reads Seasons once the dialog closes, and should check
 * DialogResult to tell Set from Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX {
  public partial class GroundPolygonWizardSeasons : Form {

    /// <summary>
    /// The clone made in the constructor. Every handler writes here, not into the object passed in.
    /// </summary>
    SeasonSettings seasons;
    /// <summary>
    /// These three lists run in parallel: index i in each list is the row for (Season)i.
    /// </summary>
    List<CheckBox> chkSeasons;
    List<NumericUpDown> txtStartSeasons;
    List<NumericUpDown> txtEndSeasons;

    public GroundPolygonWizardSeasons(SeasonSettings season) {
      InitializeComponent();

      this.seasons = season.Clone();

      CreateControls();

      UpdateForm();
    }

    public SeasonSettings Seasons { get { return seasons; } }

    private void CreateControls() {

      chkSeasons = new List<CheckBox>();
      txtStartSeasons = new List<NumericUpDown>();
      txtEndSeasons = new List<NumericUpDown>();

      // Rows are 26 pixels apart, so row 2's checkbox sits at y = 34 + 52 = 86.
      for( int i = 0; i < 5; i++ ) {
        CheckBox chkSeason = new CheckBox();
        chkSeasons.Add(chkSeason);
        this.Controls.Add(chkSeason);
        chkSeason.Location = new System.Drawing.Point(12, 34 + (26 * i));
        chkSeason.Size = new System.Drawing.Size(90, 17);
        chkSeason.TabIndex = 1;
        // Uses the name of the Season value equal to i, so the rows follow the enum's numeric
        // order.
        chkSeason.Text = Enum.GetName(typeof(Season), i);
        chkSeason.CheckedChanged += new System.EventHandler(this.chkSeason_CheckedChanged);

        NumericUpDown txtStartSeason = new NumericUpDown();
        txtStartSeasons.Add(txtStartSeason);
        this.Controls.Add(txtStartSeason);
        txtStartSeason.Location = new System.Drawing.Point(106, 33 + (26 * i));
        txtStartSeason.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
        txtStartSeason.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        txtStartSeason.Size = new System.Drawing.Size(58, 20);
        txtStartSeason.TabIndex = 2;
        // Value is set before the ValueChanged handler is attached, so building the controls
        // raises no edit events.
        txtStartSeason.Value = new decimal(new int[] { 1, 0, 0, 0 });
        txtStartSeason.ValueChanged += new System.EventHandler(this.txtSeasonStart_ValueChanged);

        NumericUpDown txtEndSeason = new NumericUpDown();
        txtEndSeasons.Add(txtEndSeason);
        this.Controls.Add(txtEndSeason);
        txtEndSeason.Location = new System.Drawing.Point(170, 33 + (26 * i));
        txtEndSeason.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
        txtEndSeason.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        txtEndSeason.Size = new System.Drawing.Size(58, 20);
        txtEndSeason.TabIndex = 3;
        txtEndSeason.Value = new decimal(new int[] { 1, 0, 0, 0 });
        txtEndSeason.ValueChanged += new System.EventHandler(this.txtSeasonEnd_ValueChanged);
      }
    }

    private void cmdCancel_Click(object sender, EventArgs e) {
      DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void cmdSet_Click(object sender, EventArgs e) {
      DialogResult = DialogResult.OK;
      this.Close();
    }

    private void chkSeason_CheckedChanged(object sender, EventArgs e) {
      CheckBox chkSeason = (CheckBox)sender;
      // The row is found by reference in the list, and its index is cast to Season, so list order
      // must match the enum.
      int index = chkSeasons.IndexOf(chkSeason);
      seasons.SetActive((Season)index, chkSeason.Checked);
      UpdateForm();
    }

    private void txtSeasonStart_ValueChanged(object sender, EventArgs e) {
      NumericUpDown txtSeasonStart = (NumericUpDown)sender;
      int index = txtStartSeasons.IndexOf(txtSeasonStart);
      // The spinner has no decimals, so the cast gives the whole day number from 1 to 365.
      seasons.SetStartDay((Season)index, (int)txtSeasonStart.Value);
      UpdateForm();
    }

    private void txtSeasonEnd_ValueChanged(object sender, EventArgs e) {
      NumericUpDown txtSeasonEnd = (NumericUpDown)sender;
      int index = txtEndSeasons.IndexOf(txtSeasonEnd);
      seasons.SetEndDay((Season)index, (int)txtSeasonEnd.Value);
      UpdateForm();
    }

    private void UpdateForm() {
      // Setting Checked or Value below would fire the handlers, which call UpdateForm again and
      // recurse. Detaching them first prevents that.
      DisableEvents();

      for( int i = 0; i < 5; i++ ) {
        Season season = (Season)i;
        chkSeasons[i].Checked = seasons.IsActive(season);
        // A NumericUpDown throws if the stored day lies outside 1 to 365.
        txtStartSeasons[i].Value = seasons.StartDay(season);
        // The day spinners of an inactive season stay visible but are disabled.
        txtStartSeasons[i].Enabled = chkSeasons[i].Checked;
        txtEndSeasons[i].Value = seasons.EndDay(season);
        txtEndSeasons[i].Enabled = chkSeasons[i].Checked;
      }
      EnableEvents();
    }

    private void DisableEvents() {
      foreach( CheckBox cb in chkSeasons ) {
        // Removing with a new delegate works because delegates compare equal by target and method.
        cb.CheckedChanged -= new System.EventHandler(this.chkSeason_CheckedChanged);
      }
      foreach( NumericUpDown udd in txtStartSeasons ) {
        udd.ValueChanged -= new System.EventHandler(this.txtSeasonStart_ValueChanged);
      }
      foreach( NumericUpDown udd in txtEndSeasons ) {
        udd.ValueChanged -= new System.EventHandler(this.txtSeasonEnd_ValueChanged);
      }
    }

    /// <summary>
    /// Must follow each DisableEvents exactly once. Attaching twice would run every handler twice
    /// per change.
    /// </summary>
    private void EnableEvents() {
      foreach( CheckBox cb in chkSeasons ) {
        cb.CheckedChanged += new System.EventHandler(this.chkSeason_CheckedChanged);
      }
      foreach( NumericUpDown udd in txtStartSeasons ) {
        udd.ValueChanged += new System.EventHandler(this.txtSeasonStart_ValueChanged);
      }
      foreach( NumericUpDown udd in txtEndSeasons ) {
        udd.ValueChanged += new System.EventHandler(this.txtSeasonEnd_ValueChanged);
      }
    }

  }
}
