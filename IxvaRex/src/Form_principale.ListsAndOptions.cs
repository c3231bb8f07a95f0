/*
 * Drives the preview and filtering side of the main form. When the user changes the file
 * selection, switches tabs or toggles an option in the preferences form, a handler rebuilds the
 * shared working object AGN_Poly_en_cours1. It does this by copying lists back from the snapshots
 * AGN_Poly_initial1 and AGN_Poly_intermed1, re-running some mix of Filtrage_Veget,
 * Filtrage_BuildingOnVeget and Filtrage_Masque, and then redrawing the preview for the active tab.
 * Tab index 2 is excluded from all of the option handlers, and a null Folder on the working object
 * means nothing is loaded. The remaining methods fill the folder and .agn file checklists and keep
 * the "checked / total" label in step with them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AGN_zenreza_Tool;


namespace IxvaRex
{
	public partial class Form_principale : Form
	{
				
		#region Formulaire
		
		/// <summary>
		/// Copies the four building-height values from the selected object into the preferences
		/// form, but only while the manual checkbox is unticked, so a value the user typed survives
		/// switching files.
		/// </summary>
		private void FillBuldingHeightfromAGN(AGN_objet Agnobj)
		{
			if (!frm_pref.chkB_buildheight_manuel.Checked)
			{
				frm_pref.txtB_buildH_1.Text = Agnobj.BuildingHeight.A;
				frm_pref.txtB_buildH_2.Text = Agnobj.BuildingHeight.B;
				frm_pref.txtB_buildH_3.Text = Agnobj.BuildingHeight.C;
				frm_pref.txtB_buildH_4.Text = Agnobj.BuildingHeight.D;
			}
		}

		/// <summary>
		/// Handles three groups (classes, density, heights) the same way, each guarded by its own
		/// manual checkbox, so one group can stay locked while the others follow the selected file.
		/// </summary>
		private void FillVegetFS9fromAGN(AGN_objet Agnobj)
		{
			if (!frm_prefFS9.chkB_VegetationClasses_manuel.Checked)
			{
				frm_prefFS9.txtB_VegetationClasses_1.Text = Agnobj.VegetationClasses.A;
				frm_prefFS9.txtB_VegetationClasses_2.Text = Agnobj.VegetationClasses.B;
			}

			if (!frm_prefFS9.chkB_VegetationDensity_manuel.Checked)
			{
				frm_prefFS9.txtB_VegetationDensity_1.Text = Agnobj.VegetationDensity.A;
				frm_prefFS9.txtB_VegetationDensity_2.Text = Agnobj.VegetationDensity.B;
			}

			if (!frm_prefFS9.chkB_VegetationHeights_manuel.Checked)
			{
				frm_prefFS9.txtB_VegetationHeights_1.Text = Agnobj.VegetationHeights.A;
				frm_prefFS9.txtB_VegetationHeights_2.Text = Agnobj.VegetationHeights.B;
				frm_prefFS9.txtB_VegetationHeights_3.Text = Agnobj.VegetationHeights.C;
				frm_prefFS9.txtB_VegetationHeights_4.Text = Agnobj.VegetationHeights.D;
			}
		}

		private void GetTexturefromAGN(AGN_objet Agnobj)
		{
			if (!frm_pref.chkB_GenBuildTexture_manuel.Checked)
			{
				// A null or zero-length texture name clears the box instead of leaving the
				// previous file's texture in place.
				if (Agnobj.AGNGenericBuildingTexture != null && Agnobj.AGNGenericBuildingTexture.Length > 0)
				{
					frm_pref.txtB_GenericBuildTexture.Text = Agnobj.AGNGenericBuildingTexture;
				}
				else
				{
					frm_pref.txtB_GenericBuildTexture.Text = "";
				}
			}

			if (!frm_pref.chkB_RowHouseTexture_manuel.Checked)
			{
				if (Agnobj.AGNRowHouseTexture != null && Agnobj.AGNRowHouseTexture.Length > 0)
				{
					frm_pref.txtB_RowHouseTexture.Text = Agnobj.AGNRowHouseTexture;
				}
				else
				{
					frm_pref.txtB_RowHouseTexture.Text = "";
				}
			}
		}

		/// <summary>
		/// Every call after the preview refresh reads the shared AGN_Poly_en_cours1 field, so the
		/// coordinates, textures, heights and vegetation boxes all describe the same object.
		/// </summary>
		private void chkListB_Fichiers_Conv_SelectedIndexChanged(object sender, EventArgs e)
		{
			MAJ_Aff_preview_Conv_rapide();
			Aff_Coord_dalle_en_cours(AGN_Poly_en_cours1);
			GetTexturefromAGN(AGN_Poly_en_cours1);
			FillBuldingHeightfromAGN(AGN_Poly_en_cours1);
			FillVegetFS9fromAGN(AGN_Poly_en_cours1);
			// Label format example: with 3 of 10 files checked it reads "3 / 10 Fichiers."
			lbl_nb_fichiers.Text = chkListB_Fichiers_Conv.CheckedItems.Count.ToString() + " / " + chkListB_Fichiers_Conv.Items.Count.ToString() + " Fichiers.";
		}

		private void chkListB_Fichiers_Mixage_SelectedIndexChanged(object sender, EventArgs e)
		{
			MAJ_aff_preview_Mixage_rapide();
			// Resets the progress bar and status text so the result of an earlier run is not shown
			// against a new selection.
			toolStripProgressBar1.Value = 0;
			toolStripStatusLabel1.Text = "";
		}

		private void frm_pref_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a close by the user is cancelled; for other close reasons Cancel stays false
			// and the form really closes. In either case the form is hidden and the open flag
			// cleared, so the same instance keeps its control values for the next Show.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
			}
			frm_pref.Hide();
			frm_pref_open = false;		
		}

		private void frm_Groupe01_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Follows the same hide-instead-of-close pattern as the preferences form, for the
			// first group window.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
			}
			frm_Groupe01.Hide();
			frm_Groupe_open_01 = false;	
		}

		private void frm_Groupe02_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Follows the same hide-instead-of-close pattern for the second group window. Its open
			// flag is what the tab handler uses to bring it back.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
			}
			frm_Groupe02.Hide();
			frm_Groupe_open_02 = false;	
		}

		
		private void tabCtrl_principale_SelectedIndexChanged(object sender, EventArgs e)
		{

			// Hiding here leaves frm_Groupe_open_02 true, which is why the window reappears when
			// tab 1 is selected again.
			if (tabCtrl_principale.SelectedIndex == 0 || tabCtrl_principale.SelectedIndex == 3)
			{
				if (frm_Groupe_open_02)
				{
					frm_Groupe02.Hide();
				}
				MAJ_Aff_preview_Conv_rapide();
				this.Focus();
			}
			if (tabCtrl_principale.SelectedIndex == 1)
			{
				if (frm_Groupe_open_02)
				{
					// Places the window 12 px to the right of group window 01 and 15 px below the
					// preferences form's height. Example: group 01 at X=100 with width 300 gives
					// X=412.
					frm_Groupe02.Location =	new Point(frm_Groupe01.Location.X + frm_Groupe01.Width +12, this.Location.Y + frm_pref.Height + 15);
					frm_Groupe02.Show();
				}
				MAJ_aff_preview_Mixage_rapide();
				this.Focus();
			}
			if (tabCtrl_principale.SelectedIndex == 3)
			{
				if (frm_Groupe_open_02)
				{
					frm_Groupe02.Hide();
				}
				this.Focus();
			}
		}

		private void chkB_inclure_CheckedChanged(object sender, EventArgs e)
		{

			// Returning early on tab 2 means that tab never triggers filtering or preview redraws
			// from the option controls.
			if (tabCtrl_principale.SelectedIndex == 2)
			{
				return;
			}


			// A null Folder means no object is loaded, so there is nothing to redraw.
			if (AGN_Poly_en_cours1.Folder != null)
			{
				if (tabCtrl_principale.SelectedIndex == 0)
				{
					MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
				}
				if (tabCtrl_principale.SelectedIndex == 1)
				{
					Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);

					// Each of the four mix slots is redrawn only when its object has a Folder;
					// GetFormGroup supplies the form passed along with that object.
					if (AGNobj01.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
					}
					if (AGNobj02.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
					}
					if (AGNobj03.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
					}
					if (AGNobj04.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
					}
					// The flag is cleared only on the tab 1 path.
					_chkB_group_OK = false;
				}

			}
		}

		private void chkB_optimise_Masque_CheckedChanged(object sender, EventArgs e)
		{

			if (tabCtrl_principale.SelectedIndex == 2)
			{
				return;
			}

			// Unticking mask optimisation restores the building list from the intermediate
			// snapshot and the vegetation list from the initial one, then filters again without
			// the mask step. Ticking it runs the same two filters followed by Filtrage_Masque on
			// the current lists.
			if (AGN_Poly_en_cours1.Folder != null && !frm_pref.chkB_optimise_Masque.Checked)
			{

				// Wrapping in new List<> gives the working object its own list, so filters that
				// add or remove entries leave the snapshot lists untouched; the element objects
				// themselves are still shared.
				AGN_Poly_en_cours1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_intermed1.list_GenericBuilding);
				AGN_Poly_en_cours1.list_RectangularVegetation = new List<ligne_AGNRectangularVegetation>(AGN_Poly_initial1.list_RectangularVegetation);

				Filtrage_Veget(AGN_Poly_en_cours1);
				Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);

			}

			if (AGN_Poly_en_cours1.Folder != null && frm_pref.chkB_optimise_Masque.Checked)
			{

				Filtrage_Veget(AGN_Poly_en_cours1);
				Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
				Filtrage_Masque(AGN_Poly_en_cours1);

			}

			if (tabCtrl_principale.SelectedIndex == 0)
			{
				MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
			}

			if (tabCtrl_principale.SelectedIndex == 1)
			{

				Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);
				if (AGNobj01.Folder != null)
				{
					Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
				}
				if (AGNobj02.Folder != null)
				{
					Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
				}
				if (AGNobj03.Folder != null)
				{
					Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
				}
				if (AGNobj04.Folder != null)
				{
					Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
				}

			}
		}

		private void chkB_optimise_Building_CheckedChanged(object sender, EventArgs e)
		{

			if (tabCtrl_principale.SelectedIndex == 2)
			{
				return;
			}

			// -1 in slide_build_value means no slider value has been applied yet, so any real
			// slider position compares as changed and raises _filtre_building_OK.
			if (AGN_Poly_en_cours1.Folder != null && frm_pref.trkB_Building.Value != slide_build_value)
			{
				_filtre_building_OK = true;
			}

			// Unticking resets both the working and intermediate building lists to the initial
			// list, so later restores from AGN_Poly_intermed1 also see unfiltered buildings. When
			// the box is ticked, this handler only updates the flag and does not filter.
			if (AGN_Poly_en_cours1.Folder != null && !frm_pref.chkB_optimise_Building.Checked)
			{

				AGN_Poly_en_cours1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_initial1.list_GenericBuilding);
				AGN_Poly_intermed1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_initial1.list_GenericBuilding);					
				slide_build_value = -1;
				_filtre_building_OK = false;
				Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);

				if (tabCtrl_principale.SelectedIndex == 0)
				{
					MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
				}
				if (tabCtrl_principale.SelectedIndex == 1)
				{
					Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);
					if (AGNobj01.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
					}
					if (AGNobj02.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
					}
					if (AGNobj03.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
					}
					if (AGNobj04.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
					}
				}
			}
		}

		/// <summary>
		/// A slider release records the value as applied and clears the pending flag, but only
		/// while building optimisation is on. No filtering or redraw happens here.
		/// </summary>
		private void trkB_Building_MouseUp(object sender, EventArgs e)
		{

			if (tabCtrl_principale.SelectedIndex == 2)
			{
				return;
			}

			if (AGN_Poly_en_cours1.Folder != null && frm_pref.chkB_optimise_Building.Checked)
			{
				slide_build_value = frm_pref.trkB_Building.Value;
				_filtre_building_OK = false;
			}
		}

		private void chkB_optimise_Veget_CheckedChanged(object sender, EventArgs e)
		{

			if (tabCtrl_principale.SelectedIndex == 2)
			{
				return;
			}

			// The whole handler is skipped when the object has no polygon vegetation.
			if (AGN_Poly_en_cours1.Folder != null && AGN_Poly_en_cours1.list_PolyVegetation.Count > 0)
			{
				if (!frm_pref.chkB_optimise_Veget.Checked)
				{
					// Unticking restores the unfiltered rectangular vegetation and forgets the
					// applied slider value, so the next slider release counts as a change.
					AGN_Poly_en_cours1.list_RectangularVegetation = new List<ligne_AGNRectangularVegetation>(AGN_Poly_initial1.list_RectangularVegetation);
					slide_veget_value = -1;
				}

				if (frm_pref.chkB_superpos_VegetOnBuilding.Checked)
				{
					Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
				}

				// The vegetation and mask filters run only while optimisation is on. With both
				// this box and the superposition box unticked, only the restore above takes
				// effect.
				if (frm_pref.chkB_optimise_Veget.Checked)
				{
					Filtrage_Veget(AGN_Poly_en_cours1);
					Filtrage_Masque(AGN_Poly_en_cours1);
				}

				if (tabCtrl_principale.SelectedIndex == 0)
				{
					MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
				}

				if (tabCtrl_principale.SelectedIndex == 1)
				{
					Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);
					if (AGNobj01.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
					}
					if (AGNobj02.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
					}
					if (AGNobj03.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
					}
					if (AGNobj04.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
					}

				}
			}
		}

		private void rdB_out_FS9_CheckedChanged(object sender, EventArgs e)
		{
			// The open flag makes this a one-time show: selecting the radio again does not move or
			// re-show the form. Its X position is the main form's right edge plus the preferences
			// form's width plus 24 px.
			if (frm_pref.rdB_out_FS9.Checked && !frm_prefFS9_open)
			{
				frm_prefFS9_open = true;
				frm_prefFS9.Location = new Point(this.Location.X + this.Width + frm_pref.Width + 24, this.Location.Y);
				frm_prefFS9.Show();
			}
		}

		private void chkB_superpos_VegetOnBuilding_CheckedChanged(object sender, EventArgs e)
		{

			if (tabCtrl_principale.SelectedIndex == 2)
			{
				return;
			}

			// Requires at least one rectangular vegetation entry; an empty list skips both
			// filtering and redraw.
			if (AGN_Poly_en_cours1.Folder != null && AGN_Poly_en_cours1.list_RectangularVegetation.Count > 0)
			{

				if (!frm_pref.chkB_superpos_VegetOnBuilding.Checked)
				{

					// Unticking superposition restores vegetation from the initial snapshot and
					// buildings from the intermediate one, then runs the mask and vegetation
					// filters without Filtrage_BuildingOnVeget.
					AGN_Poly_en_cours1.list_RectangularVegetation = new List<ligne_AGNRectangularVegetation>(AGN_Poly_initial1.list_RectangularVegetation);
					AGN_Poly_en_cours1.list_GenericBuilding = new List<ligne_AGNGenericBuilding>(AGN_Poly_intermed1.list_GenericBuilding);

					Filtrage_Masque(AGN_Poly_en_cours1);
					Filtrage_Veget(AGN_Poly_en_cours1);
				}

				if (frm_pref.chkB_superpos_VegetOnBuilding.Checked)
				{
					// Ticking superposition runs building-on-vegetation first, then vegetation,
					// then the mask, all on the current lists.
					Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
					Filtrage_Veget(AGN_Poly_en_cours1);
					Filtrage_Masque(AGN_Poly_en_cours1);
				}

				if (tabCtrl_principale.SelectedIndex == 0)
				{
					MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
				}

				if (tabCtrl_principale.SelectedIndex == 1)
				{
					Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);
					if (AGNobj01.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
					}
					if (AGNobj02.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
					}
					if (AGNobj03.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
					}
					if (AGNobj04.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
					}

				}
			}
		}

        private void chkB_GUID_Rempl_CheckedChanged(object sender, EventArgs e)
		{

			if (tabCtrl_principale.SelectedIndex == 2)
			{
				return;
			}

			if (AGN_Poly_en_cours1.Folder != null)
			{
				if (!frm_pref.chkB_GUID_Rempl.Checked)
				{

					// Unticking replaces the entire working object, not just its lists, with a
					// clone of the intermediate snapshot. That discards replaced GUIDs along with
					// any other changes made to the working object since then.
					AGN_Poly_en_cours1 = (AGN_objet)AGN_Poly_intermed1.Clone();


					Filtrage_Masque(AGN_Poly_en_cours1);
					Filtrage_Veget(AGN_Poly_en_cours1);
				}

                if (frm_pref.chkB_GUID_Rempl.Checked)
				{

					// GUIDs are replaced on the current working object before the three filters
					// run.
					ReplaceGUID(AGN_Poly_en_cours1);
					Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
					Filtrage_Veget(AGN_Poly_en_cours1);
					Filtrage_Masque(AGN_Poly_en_cours1);
				}


				if (tabCtrl_principale.SelectedIndex == 0)
				{
					MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
				}

				if (tabCtrl_principale.SelectedIndex == 1)
				{
					Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);
					if (AGNobj01.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
					}
					if (AGNobj02.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
					}
					if (AGNobj03.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
					}
					if (AGNobj04.Folder != null)
					{
						Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
					}

				}
			}

		}

		private void trkB_vegetation_MouseUp(object sender, EventArgs e)
		{
			{

				if (tabCtrl_principale.SelectedIndex == 2)
				{
					return;
				}

				// Acts only when vegetation optimisation is on, the slider moved since the last
				// applied value, and polygon vegetation exists.
				if (AGN_Poly_en_cours1.Folder != null && frm_pref.chkB_optimise_Veget.Checked && frm_pref.trkB_vegetation.Value != slide_veget_value && AGN_Poly_en_cours1.list_PolyVegetation.Count > 0)
				{
					// Each pass starts from the initial rectangular vegetation, so the filter is
					// applied to the original list rather than to the output of the previous
					// slider position.
					AGN_Poly_en_cours1.list_RectangularVegetation =	new List<ligne_AGNRectangularVegetation>(AGN_Poly_initial1.list_RectangularVegetation);
					Filtrage_Veget(AGN_Poly_en_cours1);
					// The value is recorded before the remaining filters; if one of them throws,
					// the same slider position is not retried.
					slide_veget_value = frm_pref.trkB_vegetation.Value;
					Filtrage_BuildingOnVeget(AGN_Poly_en_cours1);
					Filtrage_Masque(AGN_Poly_en_cours1);

					if (tabCtrl_principale.SelectedIndex == 0)
					{
						MAJ_aff_preview_finale(AGN_Poly_en_cours1, frm_Groupe01);
					}

					if (tabCtrl_principale.SelectedIndex == 1)
					{
						// On this path the main mix preview is drawn with MAJ_aff_preview_mixage
						// rather than Affichage_mini_picture_AGN_frm.
						MAJ_aff_preview_mixage(AGN_Poly_en_cours1, pictB_previewmixage);
						if (AGNobj01.Folder != null)
						{
							Affichage_mini_picture_AGN_frm(pictB_preview_mix01, AGNobj01, GetFormGroup(AGNobj01));
						}
						if (AGNobj02.Folder != null)
						{
							Affichage_mini_picture_AGN_frm(pictB_preview_mix02, AGNobj02, GetFormGroup(AGNobj02));
						}
						if (AGNobj03.Folder != null)
						{
							Affichage_mini_picture_AGN_frm(pictB_preview_mix03, AGNobj03, GetFormGroup(AGNobj03));
						}
						if (AGNobj04.Folder != null)
						{
							Affichage_mini_picture_AGN_frm(pictB_preview_mix04, AGNobj04, GetFormGroup(AGNobj04));
						}
					}
				}
			}
		}

		private void chkListB_Dossier_Mixage01_ItemCheck(object sender, ItemCheckEventArgs e)
		{

		}

		/// <summary>
		/// MouseUp runs after the clicked item's check state has changed, unlike ItemCheck, which
		/// WinForms raises before the change. That lets MAJ_fichiers_mix rebuild from rep_dalle
		/// using the new checks.
		/// </summary>
		private void chkListB_Dossier_Mixage01_MouseUp(object sender, MouseEventArgs e)
		{
			MAJ_fichiers_mix(rep_dalle);
			MAJ_aff_preview_Mixage_rapide();

		}

		private void chkListB_Dossier_Mixage02_ItemCheck(object sender, ItemCheckEventArgs e)
		{

		}

		private void chkListB_Dossier_Mixage02_MouseUp(object sender, MouseEventArgs e)
		{
			// Does the same rebuild for the second folder list, again from rep_dalle.
			MAJ_fichiers_mix(rep_dalle);
			MAJ_aff_preview_Mixage_rapide();
		}

		private void chkB_Fichier_Rempl_CheckedChanged(object sender, EventArgs e)
		{
			MAJ_chkBoxGUID();
		}

		private void chkListB_Dossier_Conv_MouseDown(object sender, MouseEventArgs e)
		{

			if (e.Button == MouseButtons.Right)
			{
				if (rep_en_cours == rep_dalle)
				{
					// A right click opens in the shell whichever of the three known folders under
					// appPath matches rep_en_cours. If none matches, nothing opens.
					System.Diagnostics.Process.Start(appPath + "\\" + rep_dalle);
				}

				if (rep_en_cours == rep_merge)
				{
					System.Diagnostics.Process.Start(appPath + "\\" + rep_merge);
				}

				if (rep_en_cours == rep_convert)
				{
					System.Diagnostics.Process.Start(appPath + "\\" + rep_convert);
				}

			}
		}

		#endregion
		
		#region Methodes
		
		private void MAJ_dossiers_conv(string nom_Dossier)
		{

			// Clearing Items also drops any earlier folder checks. The label is recomputed from
			// the file list, which this method does not change.
			List<string> list_dossier_3D_temp = ListNomDossier(appPath + "\\" + nom_Dossier);

			chkListB_Dossier_Conv.Items.Clear();
			foreach (string dos in list_dossier_3D_temp)
			{
				chkListB_Dossier_Conv.Items.Add(dos);
			}
			lbl_nb_fichiers.Text = chkListB_Fichiers_Conv.CheckedItems.Count.ToString() + " / " + chkListB_Fichiers_Conv.Items.Count.ToString() + " Fichiers.";
		}

		/// <summary>
		/// Rebuilds the file checklist from every .agn file in each checked folder. The three
		/// collections are cleared and filled together so that one index refers to the same file in
		/// all of them.
		/// </summary>
		private void MAJ_fichiers_conv(string nom_Dossier)
		{
			chkListB_Fichiers_Conv.Items.Clear();
			list_Fichiers_AGN_en_cours.Clear();
			List_AGN_info_mono.Clear();
			int cnt = 0;
			foreach (string cd in chkListB_Dossier_Conv.CheckedItems)
			{

                foreach (string cf in listNomfichiers(appPath + "\\" + nom_Dossier + "\\" + cd, "*.agn"))
				{

                    List<string> list_dossier_AGN = new List<string>();
					list_dossier_AGN.Add(cd);
					AGN_par_dossier par_dos = new AGN_par_dossier(cf, nom_Dossier, list_dossier_AGN);
					AGN_info_mono AGN_mono = new AGN_info_mono(cf, nom_Dossier, cd);
					chkListB_Fichiers_Conv.Items.Add(par_dos.Nom_Court);
					// index_chklist records the item's position in the checklist. Example: folder
					// A with 2 files and folder B with 1 gives indexes 0, 1, 2.
					par_dos.index_chklist = cnt;
					list_Fichiers_AGN_en_cours.Add(par_dos);
					List_AGN_info_mono.Add(AGN_mono);
					cnt++;
				}
			}
			lbl_nb_fichiers.Text = chkListB_Fichiers_Conv.CheckedItems.Count.ToString() + " / " + chkListB_Fichiers_Conv.Items.Count.ToString() + " Fichiers.";
		}

		private void CheckAll_conv_files()
		{
			for (int cnt = 0; cnt < chkListB_Fichiers_Conv.Items.Count; cnt++)
			{
				chkListB_Fichiers_Conv.SetItemChecked(cnt, true);
			}
			// Sets checked_file_all. The mixing equivalent below sets no flag and no label.
			checked_file_all = true;
			lbl_nb_fichiers.Text = chkListB_Fichiers_Conv.CheckedItems.Count.ToString() + " / " + chkListB_Fichiers_Conv.Items.Count.ToString() + " Fichiers.";
		}

		private void CheckAll_mix_files()
		{

			for (int cnt = 0; cnt < chkListB_Fichiers_Mixage.Items.Count; cnt++)
			{
				chkListB_Fichiers_Mixage.SetItemChecked(cnt, true);
			}
		}

		/// <summary>
		/// Toggles on its own field rather than reading a checkbox, so each call flips the state:
		/// when the field is false it disables all twenty replacement boxes and sets the field
		/// true, otherwise it enables them and sets it false. It stays in step only if it is called
		/// exactly once per change.
		/// </summary>
		private void MAJ_chkBoxGUID()
		{

			if (!fichier_rempl_guid_checked)
			{
				chkB_building_rempl_Defaut.Enabled = false;
				chkB_building_rempl_01.Enabled = false;
				chkB_building_rempl_02.Enabled = false;
				chkB_building_rempl_03.Enabled = false;
				chkB_building_rempl_04.Enabled = false;

				chkB_RectVeget_rempl_Defaut.Enabled = false;
				chkB_RectVeget_rempl_01.Enabled = false;
				chkB_RectVeget_rempl_02.Enabled = false;
				chkB_RectVeget_rempl_03.Enabled = false;
				chkB_RectVeget_rempl_04.Enabled = false;

				chkB_PolyBuilding_rempl_Defaut.Enabled = false;
				chkB_PolyBuilding_rempl_01.Enabled = false;
				chkB_PolyBuilding_rempl_02.Enabled = false;
				chkB_PolyBuilding_rempl_03.Enabled = false;
				chkB_PolyBuilding_rempl_04.Enabled = false;

				chkB_PolyVeget_rempl_Defaut.Enabled = false;
				chkB_PolyVeget_rempl_01.Enabled = false;
				chkB_PolyVeget_rempl_02.Enabled = false;
				chkB_PolyVeget_rempl_03.Enabled = false;
				chkB_PolyVeget_rempl_04.Enabled = false;

				fichier_rempl_guid_checked = true;
			}
			else
			{
				chkB_building_rempl_Defaut.Enabled = true;
				chkB_building_rempl_01.Enabled = true;
				chkB_building_rempl_02.Enabled = true;
				chkB_building_rempl_03.Enabled = true;
				chkB_building_rempl_04.Enabled = true;

				chkB_RectVeget_rempl_Defaut.Enabled = true;
				chkB_RectVeget_rempl_01.Enabled = true;
				chkB_RectVeget_rempl_02.Enabled = true;
				chkB_RectVeget_rempl_03.Enabled = true;
				chkB_RectVeget_rempl_04.Enabled = true;

				chkB_PolyBuilding_rempl_Defaut.Enabled = true;
				chkB_PolyBuilding_rempl_01.Enabled = true;
				chkB_PolyBuilding_rempl_02.Enabled = true;
				chkB_PolyBuilding_rempl_03.Enabled = true;
				chkB_PolyBuilding_rempl_04.Enabled = true;

				chkB_PolyVeget_rempl_Defaut.Enabled = true;
				chkB_PolyVeget_rempl_01.Enabled = true;
				chkB_PolyVeget_rempl_02.Enabled = true;
				chkB_PolyVeget_rempl_03.Enabled = true;
				chkB_PolyVeget_rempl_04.Enabled = true;

				fichier_rempl_guid_checked = false;
			}
		}

        /// <summary>
        /// Returns a new list holding the first entry for each Nom_Court, in the original order;
        /// the input list is not modified. Example: [a from dir1, b, a from dir2] gives [a from
        /// dir1, b], and an empty input gives an empty list.
        /// </summary>
        private List<AGN_par_dossier> SuprDoublonsList(List<AGN_par_dossier> list_Agn_par_dossier)
        {

            List<AGN_par_dossier> sansDoublons = new List<AGN_par_dossier>();


            for (int cnt = 0; cnt < list_Agn_par_dossier.Count; cnt++)
			{
				bool is_double = false;

                // Compares each entry against everything kept so far, so the cost grows with the
                // square of the list length.
                for (int cnt2 = 0; cnt2 < sansDoublons.Count; cnt2++)
				{
                    if (sansDoublons[cnt2].Nom_Court == list_Agn_par_dossier[cnt].Nom_Court)
					{
						is_double = true;
					}
				}

				if (!is_double)
				{
                    sansDoublons.Add(list_Agn_par_dossier[cnt]);
				}


			}

            return sansDoublons;
        }
		#endregion

	}
}
