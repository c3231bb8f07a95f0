/*
 * Gives three preview picture boxes mouse-wheel zoom, drag panning and offset painting, and drives
 * the conversion of AGN files into text. Each preview has its own fields: an inside flag set by
 * MouseEnter that the wheel handler requires, a panning flag and grab point set by MouseDown, an
 * offset clamped after every zoom or pan, a square bitmap resized on zoom, and a resize flag that
 * a click uses to restore the initial view. Paint draws the bitmap at the offset. Conversion runs
 * agn2txt.exe per file and treats files it rejects as FS9, rebuilding them through XML into an
 * AGN_objet. RUNConversion then runs unless _annuller is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AGN_zenreza_Tool;

namespace IxvaRex
{
	public partial class Form_principale : Form
	{

                #region répertoire d'approche des preview 
                /// <summary>
                ///  pictB_preview_avant
                /// </summary>
		void pictB_preview_avant_MouseWheel(object sender, MouseEventArgs e)
		{
			// ------- Zoom avec la molette de la souris from preview ------
			
			
			if ( (e.Delta != 0) && (pictB_preview_in1)) {
				// Both branches scale the control by Delta/1000 with integer math: a standard
				// notch of 120 on a 600-pixel preview adds 600*120/1000 = 72, giving 672; a notch
				// of -120 removes 72, giving 528.
				if (e.Delta > 0)
				{
					// si > 1850 on ne zoome plus
					if ( pictB_preview_avant.Width > 1850) return;
					
					pictB_preview_avant.Width +=  Convert.ToInt32((pictB_preview_avant.Width * e.Delta) / 1000);
					pictB_preview_avant.Height += Convert.ToInt32((pictB_preview_avant.Height * e.Delta) / 1000);
					// Zooming in shifts the offset so the point under the cursor moves toward the
					// centre of the largeur_Pictb1 viewport. It then subtracts half of the growth,
					// computed from the new width: at 672 wide, 672*120/1000/2 = 40. The Y shift
					// also uses Width and largeur_Pictb1, so the preview is handled as a square.
					movingPoint1 = new Point(movingPoint1.X - (e.Location.X - largeur_Pictb1 / 2) - Convert.ToInt32((pictB_preview_avant.Width * e.Delta) / 1000 / 2), movingPoint1.Y - (e.Location.Y - largeur_Pictb1 / 2) - Convert.ToInt32((pictB_preview_avant.Width * e.Delta ) / 1000 /2));
				}
				else
				{
					// si < 185 on ne dézoome plus
					if ( pictB_preview_avant.Width < 185) return;
					
					pictB_preview_avant.Width +=  Convert.ToInt32((pictB_preview_avant.Width * e.Delta) / 1000);
					pictB_preview_avant.Height += Convert.ToInt32((pictB_preview_avant.Height * e.Delta) / 1000);
					// Zooming out ignores the cursor and only moves the offset back by half the
					// shrink, computed from the new width with truncation toward zero: at 528
					// wide, 528*-120/1000 = -63, /2 = -31, so both coordinates grow by 31.
					movingPoint1 = new Point(movingPoint1.X - Convert.ToInt32((pictB_preview_avant.Width * e.Delta) / 1000 / 2), movingPoint1.Y - Convert.ToInt32((pictB_preview_avant.Width * e.Delta ) / 1000 /2));
				}
				// resolution_Pictb1 is the zoomed side length; the clamps in the pan handler read
				// it, so it must be updated before any later MouseMove.
				resolution_Pictb1 = pictB_preview_avant.Width;
                
				// The offset is the top-left of the bitmap inside the viewport and may run from
				// largeur_Pictb1 - resolution_Pictb1 up to 0, which keeps a larger bitmap covering
				// the whole viewport. Example: viewport 600, bitmap 672 gives X and Y in [-72, 0].
				int min_X = largeur_Pictb1 - resolution_Pictb1;
				int max_X =  0;
				int min_Y =  largeur_Pictb1 - resolution_Pictb1;
				int max_Y =  0;

                // When the bitmap is smaller than the viewport, min exceeds max; the max test runs
                // last and wins, so the offset ends at 0. Example: viewport 600, bitmap 528: -10
                // is raised to 72, then lowered to 0.
                if (movingPoint1.X < min_X) movingPoint1.X = min_X;
                if (movingPoint1.X > max_X) movingPoint1.X = max_X;
                if (movingPoint1.Y < min_Y) movingPoint1.Y = min_Y;
                if (movingPoint1.Y > max_Y) movingPoint1.Y = max_Y;



                
				old_centre1 = movingPoint1;
				// The bitmap is replaced by a resized copy of the current bitmap at resolution by
				// resolution, so each notch works from the previous zoom result; resize1 then lets
				// a click rebuild the initial view.
				bmp_picb1 = ResizeBitmap(bmp_picb1, resolution_Pictb1, resolution_Pictb1);
				resize1 = true;
                pictB_preview_avant.Invalidate();
			}
			
			// --------- Fin de la fonction
		}
		void pictB_preview_avant_Click(object sender, EventArgs e)
		{
			// Only after a zoom: redraws the initial polygon view into the control through
			// Affichage_mini_picture_AGN, then clears the flag so further clicks do nothing until
			// the next zoom.
			if (resize1 == true){
				// ------- Affichage initial avant Zoom --------
				Affichage_mini_picture_AGN(pictB_preview_avant, AGN_Poly_initial1, true, true, true, true, true, true);
				pictB_preview_avant.Invalidate();
				resize1 = false;
			}
		}
		
		void pictB_preview_avant_MouseDown(object sender, MouseEventArgs e)
		{
			panning1 = true;
			// Any mouse button starts a pan. The grab point stores the cursor position relative to
			// the bitmap offset, so MouseMove can rebuild the offset as cursor minus grab point
			// and keep the grabbed pixel under the cursor. Example: cursor (300,300) with offset
			// (-40,-40) gives (340,340).
			startingPoint1 = new Point (e.Location.X - movingPoint1.X,
                                    e.Location.Y - movingPoint1.Y);
		}
		void pictB_preview_avant_MouseUp(object sender, MouseEventArgs e)
		{
			// Clearing the flag ends the pan; MouseMove then leaves the offset alone.
			panning1 = false;
		}
		
		void pictB_preview_avant_MouseMove(object sender, MouseEventArgs e)
		{
			// --------- Pan avec bouton gauche en maintenant le clic ---------
			if (panning1 && AGN_valide) {

				// Same bounds as after a zoom, computed from the resolution that the last wheel
				// event stored.
				int min_X = largeur_Pictb1 - resolution_Pictb1;
				int max_X =  0;
				int min_Y =  largeur_Pictb1 - resolution_Pictb1;
				int max_Y =  0;
				
				// Continuing the example, moving the cursor to (320,310) gives (-20,-30), inside
				// [-72,0] for a 672 bitmap on a 600 viewport.
				int X_point = e.Location.X - startingPoint1.X;
 			 	int Y_point = e.Location.Y - startingPoint1.Y;
 			 	
 			 	if (X_point < min_X)  X_point = min_X;
 			 	if (X_point > max_X)  X_point = max_X;
 			 	if (Y_point < min_Y)  Y_point = min_Y;
 			 	if (Y_point > max_Y)  Y_point = max_Y;
 			 	movingPoint1 = new Point(X_point, Y_point);
				old_centre1 = movingPoint1;
				pictB_preview_avant.Invalidate();
			}
		}
		void pictB_preview_avant_MouseEnter(object sender, EventArgs e)
		{
			pictB_preview_in1 = true;
			// Taking focus lets the control receive MouseWheel events, which WinForms sends to the
			// focused control; the inside flag then gates the wheel handler.
			pictB_preview_avant.Focus();
		}
		void pictB_preview_avant_MouseLeave(object sender, EventArgs e)
		{
			// Once the cursor leaves, wheel events are ignored even if the control keeps focus.
			pictB_preview_in1 = false;
		}
		void pictB_preview_avant_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is drawn, not even the white clear, while AGN_valide is false.
			if (AGN_valide) {
				e.Graphics.Clear(Color.White);
				// Utilisation de nos PictureBox à la place des RPicture_Box
				if (bmp_picb1 != null ) 
				{
				    // Drawing at the offset, which is 0 or negative, shows the part of the zoomed
				    // bitmap that falls inside the control.
				    e.Graphics.DrawImage(bmp_picb1, movingPoint1);
				}
			}
		}

                #endregion

                #region répertoire d'approche des preview 
                /// <summary>
                /// pictB_preview_finale
                /// </summary>
                void pictB_preview_finale_MouseWheel(object sender, MouseEventArgs e)
		{   
			// Same zoom as the first preview with limits 606 and 6060, but this one also requires
			// AGN_valide.
			if ( (e.Delta != 0) && (pictB_preview_in2) && (AGN_valide)) {
				// ------- Zoom avec la molette de la souris from preview ------
				if (e.Delta > 0)
				{
					// si > 6060 on ne zoome plus
					if ( pictB_preview_finale.Width > 6060) return;
					
					pictB_preview_finale.Width +=  Convert.ToInt32((pictB_preview_finale.Width * e.Delta) / 1000);
					pictB_preview_finale.Height += Convert.ToInt32((pictB_preview_finale.Height * e.Delta) / 1000);
					// As in the first preview: cursor recentring plus half the growth of the new
					// width.
					movingPoint2 = new Point(movingPoint2.X - (e.Location.X - largeur_Pictb2 / 2) - Convert.ToInt32((pictB_preview_finale.Width * e.Delta) / 1000 / 2), movingPoint2.Y - (e.Location.Y - largeur_Pictb2 / 2) - Convert.ToInt32((pictB_preview_finale.Width * e.Delta ) / 1000 /2));
				}
				else
				{
					// si < 606 on ne dézoome plus
					if ( pictB_preview_finale.Width < 606) return;
					
					pictB_preview_finale.Width +=  Convert.ToInt32((pictB_preview_finale.Width * e.Delta) / 1000);
					pictB_preview_finale.Height += Convert.ToInt32((pictB_preview_finale.Height * e.Delta) / 1000);
					movingPoint2 = new Point(movingPoint2.X - Convert.ToInt32((pictB_preview_finale.Width * e.Delta) / 1000 / 2), movingPoint2.Y - Convert.ToInt32((pictB_preview_finale.Width * e.Delta ) / 1000 /2));
				}

				resolution_Pictb2 = pictB_preview_finale.Width;
				// Bounds come from largeur_Pictb2 and the new resolution; when the bitmap is
				// smaller than the viewport, the offset ends at 0.
				int min_X = largeur_Pictb2 - resolution_Pictb2;
				int max_X =  0;
				int min_Y =  largeur_Pictb2 - resolution_Pictb2;
				int max_Y =  0;

                if (movingPoint2.X < min_X) movingPoint2.X = min_X;
                if (movingPoint2.X > max_X) movingPoint2.X = max_X;
                if (movingPoint2.Y < min_Y) movingPoint2.Y = min_Y;
                if (movingPoint2.Y > max_Y) movingPoint2.Y = max_Y;

				old_centre2 = movingPoint2;
				// Square resized copy of the current bitmap; resize2 then arms the click handler.
				bmp_picb2 = ResizeBitmap(bmp_picb2, resolution_Pictb2, resolution_Pictb2);
                 
				resize2 = true;
				pictB_preview_finale.Invalidate();
			}
			
			// --------- Fin de la fonction
		}
		void pictB_preview_finale_Click(object sender, EventArgs e)
		{
			// Unlike the first preview, this reset also needs AGN_valide and redraws
			// AGN_Poly_en_cours1.
			if ((resize2 == true) && (AGN_valide) ){
				// ------- Affichage initial avant Zoom --------
				Affichage_mini_picture_AGN(pictB_preview_finale, AGN_Poly_en_cours1, true, true, true, true, true, true);
				pictB_preview_finale.Invalidate();
				resize2 = false;
			}
		}
		
		void pictB_preview_finale_MouseDown(object sender, MouseEventArgs e)
		{
			panning2 = true;
			// Grab point relative to movingPoint2, so the grabbed pixel follows the cursor.
			startingPoint2 = new Point (e.Location.X - movingPoint2.X,
                                    e.Location.Y - movingPoint2.Y);
		}
		void pictB_preview_finale_MouseUp(object sender, MouseEventArgs e)
		{
			panning2 = false;
		}
		
		void pictB_preview_finale_MouseMove(object sender, MouseEventArgs e)
		{
			// --------- Pan avec bouton gauche en maintenant le clic ---------
			if (panning2 && AGN_valide) {

				
				int min_X = largeur_Pictb2 - resolution_Pictb2;
				int max_X =  0;
				int min_Y =  largeur_Pictb2 - resolution_Pictb2;
				int max_Y =  0;
				
				// The offset is cursor minus grab point, then clamped as after a zoom.
				int X_point = e.Location.X - startingPoint2.X;
 			 	int Y_point = e.Location.Y - startingPoint2.Y;
 			 	
 			 	if (X_point < min_X)  X_point = min_X;
 			 	if (X_point > max_X)  X_point = max_X;
 			 	if (Y_point < min_Y)  Y_point = min_Y;
 			 	if (Y_point > max_Y)  Y_point = max_Y;
 			 	movingPoint2 = new Point(X_point, Y_point);
				old_centre2 = movingPoint2;
				
				pictB_preview_finale.Invalidate();
			}
		}
		void pictB_preview_finale_MouseEnter(object sender, EventArgs e)
		{
			pictB_preview_in2 = true;
			// Focus routes wheel events to this preview.
			pictB_preview_finale.Focus();
		}
		void pictB_preview_finale_MouseLeave(object sender, EventArgs e)
		{
			pictB_preview_in2 = false;
		}
		void pictB_preview_finale_Paint(object sender, PaintEventArgs e)
		{
			// Draws only when AGN_valide; the offset crops the zoomed bitmap to the control.
			if (AGN_valide) {
				e.Graphics.Clear(Color.White);
				// Utilisation de nos PictureBox à la place des RPicture_Box
				if (bmp_picb2 != null ) 
				{
                     e.Graphics.DrawImage(bmp_picb2, movingPoint2);
				}
			}
		}

                #endregion

                #region répertoire d'approche des preview 
                /// <summary>
                /// pictB_previewmixage
                /// </summary>
                void pictB_previewmixage_Click(object sender, EventArgs e)
		{
			// The reset for the mixing preview draws AGN_Poly_en_cours1 through
			// Affichage_mini_picture_AGN_frm with frm_Mixage instead of the six-flag call.
			if ((resize3) && (AGN_valide)) {
			// ------- Affichage initial avant Zoom --------
			Affichage_mini_picture_AGN_frm(pictB_previewmixage, AGN_Poly_en_cours1, frm_Mixage);
			pictB_previewmixage.Invalidate();
			resize3 = false;
			}
		}

		void pictB_previewmixage_MouseWheel(object sender, MouseEventArgs e)
		{
			// ------- Zoom avec la molette de la souris from preview ------
			if ((e.Delta != 0) && (pictB_preview_in3) && (AGN_valide)) {
				// Same scheme as the other previews, with limits 606 and 6060 and largeur_Pictb3
				// as the viewport side.
				if (e.Delta > 0)
				{
					// si > 6060 on ne zoome plus
					if ( pictB_previewmixage.Width > 6060) return;
					
					pictB_previewmixage.Width +=  Convert.ToInt32((pictB_previewmixage.Width * e.Delta) / 1000);
					pictB_previewmixage.Height += Convert.ToInt32((pictB_previewmixage.Height * e.Delta) / 1000);
					movingPoint3 = new Point(movingPoint3.X - (e.Location.X - largeur_Pictb3 / 2) - Convert.ToInt32((pictB_previewmixage.Width * e.Delta) / 1000 / 2), movingPoint3.Y - (e.Location.Y - largeur_Pictb3 / 2) - Convert.ToInt32((pictB_previewmixage.Width * e.Delta ) / 1000 /2));
				}
				else
				{
					// si < 606 on ne dézoome plus
					if ( pictB_previewmixage.Width < 606) return;

					pictB_previewmixage.Width +=  Convert.ToInt32((pictB_previewmixage.Width * e.Delta) / 1000);
					pictB_previewmixage.Height += Convert.ToInt32((pictB_previewmixage.Height * e.Delta) / 1000);
					movingPoint3 = new Point(movingPoint3.X - Convert.ToInt32((pictB_previewmixage.Width * e.Delta) / 1000 / 2), movingPoint3.Y - Convert.ToInt32((pictB_previewmixage.Width * e.Delta ) / 1000 /2));
				}
				resolution_Pictb3 = pictB_previewmixage.Width;
				// Bounds for movingPoint3 come from the new resolution; max is tested last, so a
				// bitmap smaller than the viewport sits at 0.
				int min_X = largeur_Pictb3 - resolution_Pictb3;
		
				int max_X =  0;
				int min_Y =  largeur_Pictb3 - resolution_Pictb3;
				int max_Y =  0;

                if (movingPoint3.X < min_X) movingPoint3.X = min_X;
                if (movingPoint3.X > max_X) movingPoint3.X = max_X;
                if (movingPoint3.Y < min_Y) movingPoint3.Y = min_Y;
                if (movingPoint3.Y > max_Y) movingPoint3.Y = max_Y;

				old_centre3 = movingPoint3;
				// Replaces bmp_picb3 with a square copy at the zoomed size; resize3 arms the click
				// reset.
				bmp_picb3 = ResizeBitmap(bmp_picb3, resolution_Pictb3, resolution_Pictb3);
                 
				resize3 = true;
				pictB_previewmixage.Invalidate();
			}
			
			// --------- Fin de la fonction
			
		}

		void pictB_previewmixage_MouseDown(object sender, MouseEventArgs e)
		{
			panning3= true;
			// Grab point relative to movingPoint3 for the pan that follows.
			startingPoint3 = new Point (e.Location.X - movingPoint3.X,
                                    e.Location.Y - movingPoint3.Y);
		}
		void pictB_previewmixage_MouseUp(object sender, MouseEventArgs e)
		{
			panning3 = false;
		}
		void pictB_previewmixage_MouseEnter(object sender, EventArgs e)
		{
			pictB_preview_in3 = true;
			// Focus routes wheel events to the mixing preview.
			pictB_previewmixage.Focus();
		}
		void pictB_previewmixage_MouseLeave(object sender, EventArgs e)
		{
			pictB_preview_in3 = false;
		}
		
		void pictB_previewmixage_MouseMove(object sender, MouseEventArgs e)
		{
			// --------- Pan avec bouton gauche en maintenant le clic ---------
			if ( panning3 && AGN_valide) {

				int min_X = largeur_Pictb3 - resolution_Pictb3;
				int max_X =  0;
				int min_Y =  largeur_Pictb3 - resolution_Pictb3;
				int max_Y =  0;
				
				// The offset is cursor minus grab point, clamped to the same range as after a
				// zoom.
				int X_point = e.Location.X - startingPoint3.X;
 			 	int Y_point = e.Location.Y - startingPoint3.Y;
 			 	
 			 	if (X_point < min_X)  X_point = min_X;
 			 	if (X_point > max_X)  X_point = max_X;
 			 	if (Y_point < min_Y)  Y_point = min_Y;
 			 	if (Y_point > max_Y)  Y_point = max_Y;
 			 	movingPoint3 = new Point(X_point, Y_point);
				old_centre3 = movingPoint3;
				pictB_previewmixage.Invalidate();
			}
		}
		void pictB_previewmixage_Paint(object sender, PaintEventArgs e)
		{
			if (AGN_valide) {
				e.Graphics.Clear(Color.White);
				// Utilisation de nos PictureBox à la place des RPicture_Box
				if (bmp_picb3 != null ) 
				{
                   // Draws the zoomed bitmap at its offset, cropped by the control.
                   e.Graphics.DrawImage(bmp_picb3, movingPoint3);
				}
			}
		}

                #endregion

                #region Zone des conversions AGN vers TXT
                private void Agn2txt_mono(string nom_fichier, string nom_repertoire)
		{
			// The output folder is appPath\work\<nom_repertoire>\txt and is created outside the
			// try, so a failure here is not caught by the message box below.
			if (Directory.Exists(appPath + "\\work\\" + nom_repertoire + "\\txt\\") == false) {
				Directory.CreateDirectory(appPath + "\\work\\" + nom_repertoire + "\\txt\\");
			}
			try {
				string chemin_agn_long = nom_repertoire + "\\" + nom_fichier;
				// FileInfo resolves the relative path nom_repertoire\nom_fichier against the
				// process's current directory, not appPath; backslashes are swapped for the
				// platform separator.
				FileInfo fi = new FileInfo(chemin_agn_long.Replace('\\', Path.DirectorySeparatorChar));
				string nom_agnlong = fi.Name;
				string rep_agnlong = fi.DirectoryName;
				// Drops the last four characters, the extension: 1234an.agn gives 1234an. A name
				// shorter than four characters throws and lands in the catch.
				string fichier_court = nom_agnlong.Substring(0, nom_agnlong.Length - 4);
				System.Diagnostics.Process proc = new System.Diagnostics.Process();
				proc.StartInfo.FileName = @"agn2txt.exe";
				// The quoted absolute path is the tool's only argument, so spaces in folder names
				// survive.
				proc.StartInfo.Arguments = "\"" + rep_agnlong + "\\" + nom_fichier + "\"";
				proc.StartInfo.RedirectStandardOutput = true;
				proc.StartInfo.UseShellExecute = false;
				proc.StartInfo.CreateNoWindow = true;
				proc.Start();
				// All of the tool's standard output becomes the text file. Reading it to the end
				// before WaitForExit avoids a stall when the redirected pipe fills. The auto
				// passes later read its first line to detect rejected files.
				string verifErreurTxt = proc.StandardOutput.ReadToEnd();
				proc.WaitForExit();
				proc.Close();
				// ecriture du fichier résultats en .txt
				File.WriteAllText(appPath + "\\work\\" + nom_repertoire + "\\txt\\" + fichier_court+".txt", verifErreurTxt);
			} catch (Exception ex) {
				// Any failure is shown in a message box and the method returns normally, so batch
				// callers go on to the next file.
				MessageBox.Show(ex.ToString());
			}
		}
                #endregion

                #region Méthode de Conversion des fichier .agn -> Xml -> .txt pour chaque .AGN
                /// <summary>
                /// RUNConverion avec une liste de .AGN, méthodes testées OK
                /// </summary>
                void AGN2AGNObject2TXT_auto()
		{
            // Two passes over the same checked items: first every file is run through agn2txt,
            // then each text output is inspected and rejected files are rebuilt via XML. i counts
            // processed files for the status text, and j counts files treated as FS9.
            int nb_fichiers = chkListB_Fichiers_Conv.CheckedItems.Count;
			int i = 1; // comptage des fichiers traités
            int j = 0; // comptage des Fs9
			toolStripProgressBar1.Maximum = nb_fichiers;
            toolStripProgressBar1.Value = 0;

            // ESP: converssion des AGN en txt
            foreach (int index in chkListB_Fichiers_Conv.CheckedIndices)
			{
				toolStripProgressBar1.Value += 1;                
                
                toolStripStatusLabel1.Text = string.Format("conversion du fichier {0}/{1} Dalle: {2}  en cours...", i, nb_fichiers, List_AGN_info_mono[index].Nom_Court);
                // Refresh repaints the status label now, since the loop runs on the UI thread.
                this.Refresh();

                //conversion des Agns en .Txt
				Agn2txt_mono(List_AGN_info_mono[index].Nom_Long, List_AGN_info_mono[index].Dossier_pal + "\\" + List_AGN_info_mono[index].Dossiers_uniq);
                
				i ++;
				// DoEvents lets queued UI events run before _annuller is read; returning skips the
				// second pass and the summary, leaving progress and status as they are.
				Application.DoEvents();

                if (_annuller)
                {
                    return;
                }
            }

            toolStripStatusLabel1.Text = "";
			// The bar is reset because the second pass advances it only for FS9 files.
			toolStripProgressBar1.Value = 0;
            this.Refresh();
            // Blocks the UI thread for 200 ms between the two passes.
            System.Threading.Thread.Sleep(200);

            // ESP: analyse de chaque .AGN et si fs9 -> message en rouge et conversion du .AGN en .xml puis en .txt
            foreach (int index in chkListB_Fichiers_Conv.CheckedIndices)
            {

                Application.DoEvents();

                if (_annuller)
                {
                    return;
                }
                // The text file is looked up under Chem_Dossier_txt as Nom_Court + "an.txt". It
                // matches the first pass's output only if that folder is
                // work\Dossier_pal\Dossiers_uniq\txt and Nom_Long is Nom_Court + "an.agn". A
                // missing file is skipped and counted as FSX.
                string chemin_agntxt = appPath + "\\" + List_AGN_info_mono[index].Chem_Dossier_txt + "\\" + List_AGN_info_mono[index].Nom_Court + "an.txt";
                string chemin_agn_long = appPath + "\\" + List_AGN_info_mono[index].Chem_Dossier_AGN + "\\" + List_AGN_info_mono[index].Nom_Long;

                if (File.Exists(chemin_agntxt))
				{
					StreamReader lecteur = new StreamReader(chemin_agntxt, Encoding.Default);
					
					// Four building heights are read as raw text from the preference form and
					// passed to AGN_objet unparsed.
					string[] height = new string [4];					// pour Generic
					height[0] = frm_pref.txtB_buildH_1.Text; 			// 4 = x 254 -> [0]
					height[1] = frm_pref.txtB_buildH_2.Text; 			// 6 = x 254 -> [1]
					height[2] = frm_pref.txtB_buildH_3.Text; 			// 8 = x 254 -> [2]
					height[3] = frm_pref.txtB_buildH_4.Text; 			// 8 = x 254 -> [3]
					
					string txtLigne = lecteur.ReadLine();
					// Only the first line is checked; an empty file yields null, which is treated
					// as "" and so is not flagged. A match means agn2txt rejected the file, and it
					// is handled as FS9.
					int cherche = (txtLigne ?? "").IndexOf("is not a supported AGN file", 0);
					
					// The reader is closed right after the first line, before the conversion
					// writes its text into the same folder.
					lecteur.Close();				// fermeture du .txt des objets
					lecteur.Dispose();
					if (cherche != -1)
					{
                        //conversion des Xml en .Txt
                        toolStripProgressBar1.Value += 1;
                        j++;
                        toolStripStatusLabel1.Text = string.Format("conversion de la dalle {0} FS9 en Xml en cours...", List_AGN_info_mono[index].Nom_Court);
                        this.Refresh();
                        // file_Agn2xml turns the .agn into XML; AGN_objet then loads Nom_Court +
                        // "an.xml" from Dossier_pal\Dossiers_uniq with the heights and the two
                        // default GUIDs.
                        file_Agn2xml(chemin_agn_long ,List_AGN_info_mono[index].Nom_Long);

                        AGN_objet AGN_fichier = new AGN_objet(List_AGN_info_mono[index].Nom_Court + "an.xml", List_AGN_info_mono[index].Dossier_pal + "\\" + List_AGN_info_mono[index].Dossiers_uniq, height, GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));
                        if (frm_pref.rdB_out_FS9.Checked)
                        {
                            // The output format follows the preference radio buttons; each checked
                            // one writes its own text into Chem_Dossier_txt.
                            AGN_fichier.Write2txt(appPath + "\\" + List_AGN_info_mono[index].Chem_Dossier_txt, "FS9");
                        }
                        if (frm_pref.rdB_out_FSX.Checked)
                        {
                            AGN_fichier.Write2txt(appPath + "\\" + List_AGN_info_mono[index].Chem_Dossier_txt, "FSX");
                        }
                        
                        
                    }


                }
                
            }
			// barre d'état
			int compt1 = nb_fichiers - j;
            // Files not flagged, missing text files included, are reported as FSX: 10 checked with
            // 3 flagged gives 7 FSX and 3 FS9.
            frm_status.textBox_status.Text += "Dossier " + rep_dalle + ":" +  "\r\n" + " - " +  compt1 + " dalles FSX converties" + "\r\n" + " - " + j + " dalles FS9 converties" + "\r\n" ;    // rep_dalle variable globale 
			toolStripStatusLabel1.Text = "";
			toolStripProgressBar1.Value = 0;
            
            this.Refresh();


		}

		/// <summary>
		/// RUNConversion2 mono fichier AGN
		/// </summary>
		private void AGN2AGNObject2TXT_auto_mono(string nom_fichier_court, string dossier_uniq, string dossier_pal)
		{
			// The three file names are derived from the short name: 1234 gives 1234an.agn,
			// 1234an.xml and 1234an.txt.
			string chemin_agn_brut = nom_fichier_court + "an.agn";
			string chemin_agn_xml = nom_fichier_court + "an.xml";
            string chemin_agn_txt = nom_fichier_court + "an.txt";

            // chargement du fichier .agn
            string chemin_agn, chemin_agnlong, chemin_agntxt, chemin_agntxtlong;
            // An empty dossier_uniq drops that folder level from both the source and the output
            // paths.
            if (dossier_uniq.Length != 0)
			{
				chemin_agn = appPath + "\\" + dossier_pal + "\\" + dossier_uniq;
				chemin_agnlong = chemin_agn + "\\" + chemin_agn_brut;
                chemin_agntxt = appPath + "\\work\\" + dossier_pal + "\\" + dossier_uniq + "\\txt";
				chemin_agntxtlong = appPath + "\\work\\" + dossier_pal + "\\" + dossier_uniq + "\\txt\\" + chemin_agn_txt;
            }
			else
			{
				chemin_agn = appPath + "\\" + dossier_pal;
				chemin_agnlong = chemin_agn + "\\" + chemin_agn_brut;
                chemin_agntxt = appPath + "\\work\\" + dossier_pal + "\\txt";
				chemin_agntxtlong = appPath + "\\work\\" + dossier_pal + "\\txt\\" + chemin_agn_txt;
            }

			// Writes work\<dossier_pal>\<dossier_uniq>\txt\<name>an.txt, the chemin_agntxtlong
			// checked next; the separator is added even when dossier_uniq is empty.
			Agn2txt_mono(chemin_agn_brut, dossier_pal + "\\" + dossier_uniq);
			System.Threading.Thread.Sleep(200);

            // ESP: analyse du fichier .AGN et si fs9 : conversion du .AGN en .xml puis en .txt

            if (File.Exists(chemin_agntxtlong))
			{
				StreamReader lecteur = new StreamReader(chemin_agntxtlong, Encoding.Default);
				
				string[] height = new string [4];					// pour Generic
				height[0] = frm_pref.txtB_buildH_1.Text; 			// 4 = x 254 -> [0]
				height[1] = frm_pref.txtB_buildH_2.Text; 			// 6 = x 254 -> [1]
				height[2] = frm_pref.txtB_buildH_3.Text; 			// 8 = x 254 -> [2]
				height[3] = frm_pref.txtB_buildH_4.Text; 			// 8 = x 254 -> [3]
				
				string txtLigne = lecteur.ReadLine();
				// Same rejection test as the batch: a first line containing the tool's message
				// marks the file as FS9.
				int cherche = (txtLigne ?? "").IndexOf("is not a supported AGN file", 0);
				
				lecteur.Close();				// fermeture du .txt des objets
				lecteur.Dispose();
				
				if (cherche != -1)
				{

                    //conversion des Xml en .Txt

                    file_Agn2xml(chemin_agnlong, chemin_agn_brut);

                    // Here the folder is the absolute chemin_agn, while the batch passes a
                    // relative Dossier_pal\Dossiers_uniq; the text is written into the work txt
                    // folder.
                    AGN_objet AGN_fichier = new AGN_objet(chemin_agn_xml, chemin_agn, height, GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));
                    if (frm_pref.rdB_out_FS9.Checked)
                    {
                        AGN_fichier.Write2txt(chemin_agntxt, "FS9");
                    }
                    if (frm_pref.rdB_out_FSX.Checked)
                    {
                        AGN_fichier.Write2txt(chemin_agntxt, "FSX");
                    }

                }


            }

		}



        #endregion
        #region méthode avec forçage du mode FSX
        /// <summary>
        /// Méthode forçant le type FS9 ou FSX : RUNConversion avec une liste d'AGn
        /// </summary>
        void AGN2AGNObject2TXT_FSX()
		{

            // selection du mode FSX/P3D
            int taille = chkListB_Fichiers_Conv.CheckedItems.Count;
			// Forced FSX: every checked file only goes through agn2txt, with no rejection check,
			// no XML step and no cancel check.
			int i = 1;
			
			// barre d'état
			toolStripProgressBar1.Maximum = taille;
            toolStripProgressBar1.Value = 0;
 
            // ESP: converssion des AGN en txt
            foreach (int index in chkListB_Fichiers_Conv.CheckedIndices)
			{
				toolStripStatusLabel1.Text = string.Format("conversion du fichier {0}/{1} Dossier {2} : {3} en cours...", i, taille, List_AGN_info_mono[index].Dossiers_uniq, List_AGN_info_mono[index].Nom_Court);
                toolStripProgressBar1.Value += 1;
                Agn2txt_mono(List_AGN_info_mono[index].Nom_Long, List_AGN_info_mono[index].Dossier_pal + "\\" + List_AGN_info_mono[index].Dossiers_uniq);
                i ++;
			}

			toolStripStatusLabel1.Text = "";
            // i starts at 1, so i - 1 is the number of files processed.
            frm_status.textBox_status.Text += string.Format("conversion effectué : {0} fichiers AGN de type FSX.\r\n", i - 1);				// on revient à la ligne à la fin
            toolStripProgressBar1.Value = 0;
            this.Refresh();
        }
        #endregion
                #region méthode avec forçage du mode FS9

		/// <summary>
		/// Méthode forçant le type FS9 ou FSX : RUNConversion avec une liste d'AGn
		/// </summary>
		void AGN2AGNObject2TXT_Fs9()
		{

            // selection du mode FS9
            int taille = chkListB_Fichiers_Conv.CheckedItems.Count;
			// Forced FS9: agn2txt is skipped, and every checked file goes straight through
			// file_Agn2xml and AGN_objet and is then written in the formats chosen in preferences.
			int i = 1;
			
			// barre d'état
			toolStripProgressBar1.Maximum = taille;
            toolStripProgressBar1.Value = 0;

 
            // ESP: converssion des AGN en txt
            foreach (int index in chkListB_Fichiers_Conv.CheckedIndices)
			{
				toolStripStatusLabel1.Text = string.Format("conversion du fichier {0}/{1} Dossier {2} : {3} en cours...", i, taille, List_AGN_info_mono[index].Dossiers_uniq, List_AGN_info_mono[index].Nom_Court);
                toolStripProgressBar1.Value += 1;
				// The source path is built from Chem_Dossier_AGN, while AGN_objet reads the XML
				// from Dossier_pal\Dossiers_uniq.
				string chemin_agn_long = appPath + "\\" + List_AGN_info_mono[index].Chem_Dossier_AGN + "\\" + List_AGN_info_mono[index].Nom_Long;

                string[] height = new string [4];                   // pour Generic
				height[0] = frm_pref.txtB_buildH_1.Text; 			// 4 = x 254 -> [0]
				height[1] = frm_pref.txtB_buildH_2.Text; 			// 6 = x 254 -> [1]
				height[2] = frm_pref.txtB_buildH_3.Text; 			// 8 = x 254 -> [2]
				height[3] = frm_pref.txtB_buildH_4.Text; 			// 8 = x 254 -> [3]
				file_Agn2xml(chemin_agn_long, List_AGN_info_mono[index].Nom_Long);

                AGN_objet AGN_fichier = new AGN_objet(List_AGN_info_mono[index].Nom_Court + "an.xml", List_AGN_info_mono[index].Dossier_pal + "\\" + List_AGN_info_mono[index].Dossiers_uniq, height, GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));

                    if (frm_pref.rdB_out_FS9.Checked == true)
                    {
                        AGN_fichier.Write2txt(appPath + "\\" + List_AGN_info_mono[index].Chem_Dossier_txt, "FS9");
                    }
                    if (frm_pref.rdB_out_FSX.Checked == true)
                    {
                        AGN_fichier.Write2txt(appPath + "\\" + List_AGN_info_mono[index].Chem_Dossier_txt, "FSX");
                    }
                    
                    i++;
			}

			// i - 1 is the count of files converted, since i started at 1.
			frm_status.textBox_status.Text += string.Format("conversion effectué : {0} fichiers AGN de type FS9.\r\n", i - 1);			// on revient à la ligne à la fin

            toolStripStatusLabel1.Text = "";
			toolStripProgressBar1.Value = 0;
            this.Refresh();

		}
		/// <summary>
		/// RUNConversion2 : mono fichier AGN
		/// </summary>
		private AGN_objet AGN2AGNObject2TXT_Fs9_mono(AGN_par_dossier AGN_fichier_select)
		{
			toolStripStatusLabel1.Text = string.Format("conversion du fichier FS9 {0}  en cours...", AGN_fichier_select.Nom_Court);
			// Adds one step to the progress bar without setting Maximum; the caller must leave
			// room for it, since a ProgressBar throws when Value passes Maximum.
			toolStripProgressBar1.Value += 1;
			// chargement du fichier .agn              
			string chemin_agn_long = appPath + "\\" + AGN_fichier_select.Dossier_pal + "\\" + AGN_fichier_select.List_Dossiers[0] + "\\" + AGN_fichier_select.Nom_Long;

			string[] height = new string [4];					// pour Generic
			height[0] = frm_pref.txtB_buildH_1.Text; 			// 4 = x 254 -> [0]
			height[1] = frm_pref.txtB_buildH_2.Text; 			// 6 = x 254 -> [1]
			height[2] = frm_pref.txtB_buildH_3.Text; 			// 8 = x 254 -> [2]
			height[3] = frm_pref.txtB_buildH_4.Text; 			// 8 = x 254 -> [3]
				
			file_Agn2xml(chemin_agn_long ,AGN_fichier_select.Nom_Long);
			//conversion des .Xml en Htot
			AGN_objet AGN_fichier = new AGN_objet(AGN_fichier_select.Nom_Court + "an.xml", AGN_fichier_select.Dossier_pal + "\\" + AGN_fichier_select.List_Dossiers[0], height, GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));
			// Returns the object without writing any text file.
			return AGN_fichier;
		}

        #endregion

        #region MEthode qui dépend du mode et crée les lignes AGNObjets
        private void Convert_AGN2txt_multi(Form_Groupe_Pref frm_Groupe)
		{

            // The mode follows the group form's radio buttons. If several are checked, the last
            // test wins; with none checked, mode stays 0 and only RUNConversion runs.
            int mode = 0;
			if (frm_Groupe.rdB_Auto.Checked) mode = 1;
            if (frm_Groupe.rdB_FSX.Checked) mode = 2;
            if (frm_Groupe.rdB_Fs9.Checked)  mode = 3;
            
			// ESP: on teste si le mode de converssion forcé est activé
			if (mode == 1)
			{
				frm_status.textBox_status.Text += "Mode Automatique:" + "\r\n";
                this.Refresh();
				AGN2AGNObject2TXT_auto();
                frm_status.Focus();
                frm_status.textBox_status.ScrollToCaret();
			}

			// ESP: on teste si le mode FSX ou FS9 est activé
			if (mode == 2)
			{
                frm_status.textBox_status.Text += "Mode Autogen FSX forcé:" + "\r\n";
                AGN2AGNObject2TXT_FSX();
                frm_status.Focus();
                frm_status.textBox_status.ScrollToCaret();
            }
			if (mode == 3)
			{
                frm_status.textBox_status.Text += "Mode Autogen FS9 forcé:" + "\r\n";
                AGN2AGNObject2TXT_Fs9();
                frm_status.Focus();
                frm_status.textBox_status.ScrollToCaret();
            }


                frm_status.textBox_status.Text += "Debut de la conversion des fichiers selectionnés..." + "\r\n";
            // RUNConversion runs after the chosen pass unless a cancel set _annuller; this method
            // does not clear the flag.
            if (_annuller == false)
			{
				RUNConversion(frm_Groupe);
			}
            frm_status.Focus();
            frm_status.textBox_status.ScrollToCaret();
            toolStripProgressBar1.Value = 0;
			toolStripStatusLabel1.Text = "";
		}
        private AGN_objet Convert_AGN2obj_mono(AGN_par_dossier AGN_par_Dossier, int index_dossier, Form_Groupe_Pref frm_Groupe)
		{
	        // ESP: on teste si le mode de converssion  est forcé
	        // ESP: le mode est défini sur frm_Groupe
			int mode = 0;
	
			if (frm_Groupe.rdB_Auto.Checked) mode = 1;
			if (frm_Groupe.rdB_FSX.Checked) mode = 2;
			if (frm_Groupe.rdB_Fs9.Checked) mode = 3;

			// Only automatic mode converts the file first, using the folder at index_dossier;
			// forced FSX and FS9 go straight to RUNConversion_2AGNobj_sans_filtre.
			if (mode == 1)
			{
				frm_status.textBox_status.Text += "Mode Automatique:" + "\r\n";
                this.Refresh();
				AGN2AGNObject2TXT_auto_mono(AGN_par_Dossier.Nom_Court, AGN_par_Dossier.List_Dossiers[index_dossier], AGN_par_Dossier.Dossier_pal);
			}

            AGN_objet vecObjet = RUNConversion_2AGNobj_sans_filtre(AGN_par_Dossier, index_dossier, frm_Groupe);
            return vecObjet;
        }

        #endregion
        #region Methode de creation du fichier AGOBJECT2TXT à partir de la liste des fichiers AGN, fs9 forcé
        private AGN_objet Mixage_AGN_brut(AGN_par_dossier AGN_par_dossier_en_cours)
		{
        List<AGN_objet> vecAgn = new List<AGN_objet>();

			// A fresh Form_Groupe_Pref with its default settings is the fallback filter for
			// folders in neither mixing group.
			Form_Groupe_Pref frm_Groupe = new Form_Groupe_Pref();
			Form_Groupe_Pref frm_Groupe_defaut = frm_Groupe;

			// si le dossier se trouve dans le groupe, on le converti avec le filtre du Groupe (méthode surchargée)
			for (int i = 0; i < AGN_par_dossier_en_cours.List_Dossiers.Count; i++)
			{
				frm_Groupe = frm_Groupe_defaut;
				// Items are compared by value with the folder names.
				for (int j = 0; j < chkListB_Dossier_Mixage01.Items.Count; j++)
				{
					if (object.Equals(chkListB_Dossier_Mixage01.Items[j], AGN_par_dossier_en_cours.List_Dossiers[i]))
					{
						frm_Groupe = frm_Groupe01;
					}
				}
				for (int k = 0; k < chkListB_Dossier_Mixage02.Items.Count; k++)
				{
					if (object.Equals(chkListB_Dossier_Mixage02.Items[k], AGN_par_dossier_en_cours.List_Dossiers[i]))
					{
						// Group 02 is tested after group 01, so it wins for a folder listed in
						// both. frm_Groupe is reset for each folder, so a folder in no group
						// uses the default form.
						frm_Groupe = frm_Groupe02;
					}
				}
				// conversion du fichier AGN en vecteur Tampon
				AGN_objet AGN_objet_dossier = RUNConversion_2AGNobj_sans_filtre(AGN_par_dossier_en_cours, i, frm_Groupe);
				vecAgn.Add(AGN_objet_dossier);
			}

			// on mixe tous les AGN contenus dans une sous dalle	
			AGN_objet AGN_mixte = new AGN_objet();
			// Merging starts from a clone of the first folder's object, so List_Dossiers must not
			// be empty; vecAgn[0] throws otherwise.
			AGN_mixte = (AGN_objet) vecAgn[0].Clone();
			for (int i = 1; i < vecAgn.Count; i++)
			{
				// Each later folder's six object lists are appended, in folder order, onto the
				// clone; every other field comes from the first folder only.
				AGN_mixte.list_GenericBuilding.AddRange(vecAgn[i].list_GenericBuilding);
				AGN_mixte.list_LibraryObject.AddRange(vecAgn[i].list_LibraryObject);
				AGN_mixte.list_PolyBuilding.AddRange(vecAgn[i].list_PolyBuilding);
				AGN_mixte.list_PolyVegetation.AddRange(vecAgn[i].list_PolyVegetation);
				AGN_mixte.list_RectangularVegetation.AddRange(vecAgn[i].list_RectangularVegetation);
				AGN_mixte.list_RowHouse.AddRange(vecAgn[i].list_RowHouse);
			}

			// The merged object holds the objects of every folder in the sub-tile.
			return AGN_mixte;
		}
		#endregion
     
    }
}
