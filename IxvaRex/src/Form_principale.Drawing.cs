/*
 * Renders AGN object data (vegetation polygons and rectangles, generic buildings, row houses,
 * library objects and polygon buildings) into GDI+ images for the form's preview picture boxes,
 * and into near-black masks. Each Dessine2graph_* method walks one list of the AGN object, parses
 * its string coordinates with float.Parse, scales them by the target width and fills or outlines
 * shapes on a Graphics supplied by the caller; some colours are overridden per GUID from
 * file_list_colorGUID. The Affichage_* methods set the shared resolution field from the picture
 * box width and build a square off-screen bitmap. They optionally paint a TGA background, call the
 * drawing methods in a fixed order so later layers cover earlier ones, then draw the result onto
 * the control and keep a clone for known controls. The MAJ_* methods drive these renders from
 * group checkboxes and update count labels, while the Initilisation_* methods reset pan, resize
 * and size state of the previews.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Paloma;


namespace IxvaRex
{
    public partial class Form_principale : System.Windows.Forms.Form
    {
        #region Fonction de partie AFFICHAGE
        /// <summary>
        /// Fills and outlines every polygon of list_PolyVegetation on obj_graph. Stored coordinates
        /// are multiplied by picb_resolution with no centring offset, so a point "0.25" on a
        /// 200-pixel target lands at pixel 50. float.Parse follows the current culture and throws
        /// on text it cannot read.
        /// </summary>
        private void Dessine2graph_Poly_veget(AGN_zenreza_Tool.AGN_objet AGN_en_cours, Graphics obj_graph, int picb_resolution)
        {
            int resol = picb_resolution;
            //variables détails poly
            Color Poly_color;
            Pen poly_pen;

            // Each polygon gets its own colour, pen and brush, because the colour can differ per
            // GUID.
            foreach (AGN_zenreza_Tool.ligne_AGNPolyVegetation poly_en_cours in AGN_en_cours.list_PolyVegetation)
            {
                // The default is reset for every polygon so that a GUID match on the previous
                // polygon does not carry over.
                Poly_color = Color.ForestGreen;
                //recherche de la meilleure couleur a appliquer
                if (file_list_colorGUID.list_GUID_AGNPolyVegetation.Count > 0)
                {
                    // Every colour line and every GUID in it is scanned with no early exit, so
                    // when a GUID appears in several lines the last matching line decides the
                    // colour.
                    foreach (Ligne_GUID_color ligneGUID_color in file_list_colorGUID.list_GUID_AGNPolyVegetation)
                    {
                        foreach (string GUID_en_cours in ligneGUID_color.list_GUID)
                        {
                            if (poly_en_cours.GUID == GUID_en_cours)
                            {
                                Poly_color = ligneGUID_color.Color;
                            }
                        }
                    }
                }
                // The outline uses the full, opaque colour, while the fill below uses the same
                // colour made translucent.
                poly_pen = new Pen(Poly_color, 1);
                // Alpha 80 out of 255 keeps the RGB of the chosen colour at roughly 31 % opacity,
                // so overlapping shapes and any background stay visible.
                Color couleur_fond = Color.FromArgb(80, Poly_color);
                SolidBrush poly_brush = new SolidBrush(couleur_fond);
                //points
                PointF[] list_pts_poly = new PointF[poly_en_cours.List_Coord.Count];

                // i is the write index into list_pts_poly, which was sized from List_Coord.Count,
                // so each coordinate fills exactly one slot.
                int i = 0;
                foreach (AGN_zenreza_Tool.point_coord pt_coord_en_cours in poly_en_cours.List_Coord)
                {
                    //récupération des points au format float
                    float x = (float.Parse(pt_coord_en_cours.X)) * resol;
                    // Y uses the same scale as X, which keeps the shape proportional on the square
                    // bitmaps this file creates.
                    float y = (float.Parse(pt_coord_en_cours.Y)) * resol;

                    list_pts_poly[i].X = x;
                    list_pts_poly[i].Y = y;
                    i++;
                }

                // dessin du poly sur l'image souhaitée.

                obj_graph.FillPolygon(poly_brush, list_pts_poly);
                // The outline is drawn after the fill so the border stays on top of the
                // translucent interior.
                obj_graph.DrawPolygon(poly_pen, list_pts_poly);
            }
        }

        /// <summary>
        /// Draws every generic building as a translucent filled quadrilateral with a dark red
        /// outline. The corner points come from Building2Poly at the given resolution. The fill
        /// colour defaults to red and can be replaced per GUID through
        /// list_GUID_AGNGenericBuilding, where the last matching line wins.
        /// </summary>
        private void Dessine2graph_building(AGN_zenreza_Tool.AGN_objet AGN_en_cours, Graphics obj_graph, int picb_resolution)
        {
            //variables détails poly
            Color Build_color;
            Pen Build_pen;

            foreach (AGN_zenreza_Tool.ligne_AGNGenericBuilding building_en_cours in AGN_en_cours.list_GenericBuilding)
            {
                // Reset per building so each one starts from the red default before the GUID
                // lookup.
                Build_color = Color.Red;
                //recherche de la meilleure couleur a appliquer
                if (file_list_colorGUID.list_GUID_AGNGenericBuilding.Count > 0)
                {
                    foreach (Ligne_GUID_color ligneGUID_color in file_list_colorGUID.list_GUID_AGNGenericBuilding)
                    {
                        foreach (string GUID_en_cours in ligneGUID_color.list_GUID)
                        {
                            if (building_en_cours.GUID == GUID_en_cours)
                            {
                                Build_color = ligneGUID_color.Color;
                            }
                        }
                    }
                }
                // The outline stays dark red whatever colour the GUID lookup picked; only the fill
                // follows Build_color.
                Build_pen = new Pen(Color.DarkRed, 1);
                Pen Build_pen_poly = new Pen(Color.Gray, 1);
                Pen select_poly_pen = new Pen(Color.Red, 3);
                // Same 80/255 alpha as the vegetation fill, e.g. a GUID colour of pure green
                // becomes a faint green fill.
                Color couleur_fond = Color.FromArgb(80, Build_color);
                SolidBrush Build_brush = new SolidBrush(couleur_fond);

                PointF[] list_pts_poly = new PointF[4];
                // The array allocated on the line above is replaced by the one returned from
                // Building2Poly, so the vertex count is whatever that method returns.
                list_pts_poly = Building2Poly(building_en_cours, picb_resolution);

                // dessin du poly sur l'image souhaitée.
                obj_graph.FillPolygon(Build_brush, list_pts_poly);
                // Outline drawn last so it sits above the fill.
                obj_graph.DrawPolygon(Build_pen, list_pts_poly);
            }
        }

        /// <summary>
        /// Draws every row house with one shared black pen and a blue fill at alpha 90. There is no
        /// GUID colour lookup here, so all row houses look alike. Corners come from RowHouse2Poly
        /// at the given resolution.
        /// </summary>
        private void Dessine2graph_RowHouse(AGN_zenreza_Tool.AGN_objet AGN_en_cours, Graphics obj_graph, int picb_resolution)
        {
            //variables détails rect
            Pen poly_pen = new Pen(Color.Black, 1);
            // The pen and brush are built once, outside the loop, because they do not vary per
            // house.
            Color couleur_fond = Color.FromArgb(90, Color.Blue);
            SolidBrush poly_brush = new SolidBrush(couleur_fond);

            foreach (AGN_zenreza_Tool.ligne_AGNRowHouse house_en_cours in AGN_en_cours.list_RowHouse)
            {
                PointF[] list_pts_poly = new PointF[4];
                // RowHouse2Poly supplies the vertices; the preallocated four-point array is
                // discarded.
                list_pts_poly = RowHouse2Poly(house_en_cours, picb_resolution);
                // dessin du poly sur l'image souhaitée.
                obj_graph.FillPolygon(poly_brush, list_pts_poly);
                // Outline after fill so the black border stays visible.
                obj_graph.DrawPolygon(poly_pen, list_pts_poly);
            }
        }

        /// <summary>
        /// Draws every library object as a translucent quadrilateral whose corners come from
        /// LibraryObject2Poly. The fill defaults to dark orange and can be overridden per GUID from
        /// list_GUID_AGNLibraryObject, where the last match wins. The outline is dark orange in
        /// every case.
        /// </summary>
        private void Dessine2graph_LibraryObject(AGN_zenreza_Tool.AGN_objet AGN_en_cours, Graphics obj_graph, int picb_resolution)
        {
            //variables détails poly
            Color Build_color;
            Pen Build_pen;

            foreach (AGN_zenreza_Tool.ligne_AGNLibraryObject object_en_cours in AGN_en_cours.list_LibraryObject)
            {
                // Reset per object so a previous GUID match does not leak into this one.
                Build_color = Color.DarkOrange;
                //recherche de la meilleure couleur a appliquer
                if (file_list_colorGUID.list_GUID_AGNLibraryObject.Count > 0)
                {
                    foreach (Ligne_GUID_color ligneGUID_color in file_list_colorGUID.list_GUID_AGNLibraryObject)
                    {
                        foreach (string GUID_en_cours in ligneGUID_color.list_GUID)
                        {
                            if (object_en_cours.GUID == GUID_en_cours)
                            {
                                Build_color = ligneGUID_color.Color;
                            }
                        }
                    }
                }
                // The outline colour is fixed; the GUID colour only affects the fill brush below.
                Build_pen = new Pen(Color.DarkOrange, 1);
                Pen Build_pen_poly = new Pen(Color.Gray, 1);
                Pen select_poly_pen = new Pen(Color.Red, 3);
                Color couleur_fond = Color.FromArgb(80, Build_color);
                SolidBrush Build_brush = new SolidBrush(couleur_fond);

                PointF[] list_pts_poly = new PointF[4];
                // The returned array replaces the preallocated one.
                list_pts_poly = LibraryObject2Poly(object_en_cours, picb_resolution);

                // dessin du poly sur l'image souhaitée.
                obj_graph.FillPolygon(Build_brush, list_pts_poly);
                // Border drawn after the fill.
                obj_graph.DrawPolygon(Build_pen, list_pts_poly);
            }
        }








        /// <summary>
        /// Computes the four corners of each generic building from its origin (Coord), direction
        /// vector (Norm), Width and Depth, then fills it translucent red with a black outline.
        /// Model coordinates are scaled by picb_resolution and shifted by half of it, so model 0
        /// maps to the image centre. It does not go through Building2Poly and has no GUID colour
        /// lookup.
        /// </summary>
        private void Dessine2graph_building_old(AGN_zenreza_Tool.AGN_objet AGN_en_cours, Graphics obj_graph, int picb_resolution)
        {
            int resol = picb_resolution;
            // Integer division: a resolution of 185 gives an offset of 92, 200 gives 100.
            int decalage_center = picb_resolution / 2;
            Pen poly_pen = new Pen(Color.Black, 1);
            Pen poly_pen_poly = new Pen(Color.Gray, 1);
            Pen select_poly_pen = new Pen(Color.Red, 3);
            Color couleur_fond = Color.FromArgb(90, Color.Red);
            SolidBrush poly_brush = new SolidBrush(couleur_fond);

            //dim
            float x;
            float y;
            float norm_x;
            float norm_y;
            float width;
            float depth;
            float pt2_x;
            float pt2_y;
            float pt3_x;
            float pt3_y;
            float pt4_x;
            float pt4_y;

            // For each building the general (diagonal) corners are computed first; the two
            // axis-aligned cases below then overwrite them.
            foreach (AGN_zenreza_Tool.ligne_AGNGenericBuilding building_en_cours in AGN_en_cours.list_GenericBuilding)
            {
                x = float.Parse(building_en_cours.Coord.X);
                y = float.Parse(building_en_cours.Coord.Y);
                norm_x = float.Parse(building_en_cours.Norm.X); ;
                norm_y = float.Parse(building_en_cours.Norm.Y);
                width = float.Parse(building_en_cours.Width);
                depth = float.Parse(building_en_cours.Depth);

                // Both offsets are scaled by norm_x alone; the axis-aligned branches below
                // recompute them.
                float demi_taille_width_x = width * norm_x;
                float demi_taille_depth_x = depth * norm_x;
                float demi_taille_width_y = 0;
                // The slope norm_y / norm_x is used only when both components are non-zero, which
                // avoids a division by zero; otherwise it stays 0.
                if (norm_x != 0 && norm_y != 0)
                {
                    demi_taille_width_y = norm_y / norm_x;
                }
                // Intercept of the line of slope demi_taille_width_y passing through the origin
                // point (x, y).
                float centre_y_at_x0 = y - demi_taille_width_y * x;
                float centre_x_at_y0 = y;
                // Guarded so that neither the slope nor x being zero causes a division; otherwise
                // it keeps the value y.
                if (demi_taille_width_y != 0 && x != 0)
                {
                    centre_x_at_y0 = y + x / demi_taille_width_y;
                }

                float ptx_origine = x;
                float pty_origine = y;

                // Intermediate point reached by moving the origin by the width offset along x and
                // the depth offset along y.
                float ptx_milieu = ptx_origine + demi_taille_width_x;
                float pty_milieu = pty_origine + demi_taille_depth_x;

                //pt2
                float taille_y_demi_taille_2 = demi_taille_width_y * ptx_milieu;
                float centre_y_at_0_pt2 = centre_y_at_x0;
                pt2_x = ptx_milieu;
                // pt2 sits on the sloped line through the origin at x = ptx_milieu.
                pt2_y = taille_y_demi_taille_2 + centre_y_at_0_pt2;
                //pt 3
                float taille_y_1 = ptx_origine;
                // With a zero slope, pt4 keeps the origin's x.
                if (demi_taille_width_y != 0)
                {
                    taille_y_1 = demi_taille_width_y * (centre_x_at_y0 - pty_milieu);
                }
                pt3_x = taille_y_1 + demi_taille_width_x;
                pt3_y = pt2_y + demi_taille_depth_x;
                //pt 4
                pt4_x = taille_y_1;
                // pt4 shares y with the intermediate point computed above.
                pt4_y = pty_milieu;

                //correction des valeurs pour herbe carre
                if (norm_x == 0 && norm_y != 0)
                {
                    // Direction along y only: width runs along y and depth along minus x, both
                    // scaled by norm_y. With origin (0, 0), norm (0, 1), width 0.2 and depth 0.1,
                    // the corners are (0, 0), (0, 0.2), (-0.1, 0.2) and (-0.1, 0).
                    demi_taille_width_x = width * norm_y;
                    demi_taille_depth_x = depth * -norm_y;

                    pt2_x = ptx_origine;
                    pt2_y = pty_origine + demi_taille_width_x;
                    pt3_x = ptx_origine + demi_taille_depth_x;

                    pt3_y = pt2_y;
                    pt4_x = pt3_x;
                    pt4_y = pty_origine;

                }

                //correction des valeurs pour herbe square
                if (norm_x != 0 && norm_y == 0)
                {
                    // Direction along x only: width runs along x and depth along y, both scaled by
                    // norm_x. With origin (0.1, 0.2), norm (1, 0), width 0.1 and depth 0.05, the
                    // corners are (0.1, 0.2), (0.2, 0.2), (0.2, 0.25) and (0.1, 0.25).
                    demi_taille_width_x = width * norm_x;
                    demi_taille_depth_x = depth * norm_x;

                    pt2_x = ptx_origine + demi_taille_width_x;
                    pt2_y = pty_origine;
                    pt3_x = pt2_x;

                    pt3_y = pty_origine + demi_taille_depth_x;
                    pt4_x = ptx_origine;
                    pt4_y = pt3_y;

                }

                // Model units to pixels: with resol 200, the corner (0.2, 0.25) becomes
                // (0.2·200+100, 0.25·200+100) = (140, 150). When Norm is (0, 0), every corner
                // equals the origin and the quadrilateral has no area.
                PointF[] listpoint = new PointF[4];
                listpoint[0].X = x * resol + decalage_center;
                listpoint[0].Y = y * resol + decalage_center;
                listpoint[1].X = pt2_x * resol + decalage_center;
                listpoint[1].Y = pt2_y * resol + decalage_center;
                listpoint[2].X = pt3_x * resol + decalage_center;
                listpoint[2].Y = pt3_y * resol + decalage_center;
                listpoint[3].X = pt4_x * resol + decalage_center;
                listpoint[3].Y = pt4_y * resol + decalage_center;


                //on dessine le polygone qui correspond au building
                obj_graph.FillPolygon(poly_brush, listpoint);
                // Outline drawn after the fill.
                obj_graph.DrawPolygon(poly_pen, listpoint);
            }
        }

        /// <summary>
        /// Dessin en noir des buildings pour le masque
        /// </summary>
        private void Dessine2graph_building_masque(AGN_zenreza_Tool.AGN_objet AGN_en_cours, Graphics obj_graph, int picb_resolution)
        {
            // Uses the same corner construction as Dessine2graph_building_old (slope from Norm,
            // then overrides for a direction along x only or along y only) but fills opaque black
            // with no outline. This lets the mask pixels be told apart from the white background.
            int resol = picb_resolution;
            // Half the resolution in integer division, so model 0 maps to the image centre, as in
            // the other building drawing.
            int decalage_center = picb_resolution / 2;
            Color couleur_masque = Color.FromArgb(0, 0, 0);
            SolidBrush brush_masque = new SolidBrush(couleur_masque);

            foreach (AGN_zenreza_Tool.ligne_AGNGenericBuilding building_en_cours in AGN_en_cours.list_GenericBuilding)
            {
                float orig_x = float.Parse(building_en_cours.Coord.X);
                float orig_y = float.Parse(building_en_cours.Coord.Y);
                float dir_x = float.Parse(building_en_cours.Norm.X);
                float dir_y = float.Parse(building_en_cours.Norm.Y);
                float largeur = float.Parse(building_en_cours.Width);
                float profondeur = float.Parse(building_en_cours.Depth);

                float decal_largeur = largeur * dir_x;
                float decal_profondeur = profondeur * dir_x;
                float pente = 0;
                // A slope is only defined when both direction components are non-zero; otherwise
                // it stays 0 and no division happens.
                if (dir_x != 0 && dir_y != 0)
                {
                    pente = dir_y / dir_x;
                }
                float ordonnee_origine = orig_y - pente * orig_x;
                float abscisse_origine = orig_y;
                // Both guards prevent a division by zero; otherwise the value stays orig_y.
                if (pente != 0 && orig_x != 0)
                {
                    abscisse_origine = orig_y + orig_x / pente;
                }

                //sommets du building
                float coin2_x = orig_x + decal_largeur;
                float coin4_y = orig_y + decal_profondeur;
                float coin2_y = pente * coin2_x + ordonnee_origine;
                float coin4_x = orig_x;
                // With a zero slope, corner 4 keeps the origin's x.
                if (pente != 0)
                {
                    coin4_x = pente * (abscisse_origine - coin4_y);
                }
                float coin3_x = coin4_x + decal_largeur;
                float coin3_y = coin2_y + decal_profondeur;

                //cas orienté selon y
                if (dir_x == 0 && dir_y != 0)
                {
                    decal_largeur = largeur * dir_y;
                    decal_profondeur = profondeur * -dir_y;
                    coin2_x = orig_x;
                    coin2_y = orig_y + decal_largeur;
                    coin3_x = orig_x + decal_profondeur;
                    coin3_y = coin2_y;
                    coin4_x = coin3_x;
                    coin4_y = orig_y;
                }

                //cas orienté selon x
                if (dir_x != 0 && dir_y == 0)
                {
                    decal_largeur = largeur * dir_x;
                    decal_profondeur = profondeur * dir_x;
                    coin2_x = orig_x + decal_largeur;
                    coin2_y = orig_y;
                    coin3_x = coin2_x;
                    coin3_y = orig_y + decal_profondeur;
                    coin4_x = orig_x;
                    coin4_y = coin3_y;
                }

                PointF[] sommets = new PointF[4];
                // Each corner is scaled and centred like the preview drawing, so mask and preview
                // line up for the same resolution.
                sommets[0] = new PointF(orig_x * resol + decalage_center, orig_y * resol + decalage_center);
                sommets[1] = new PointF(coin2_x * resol + decalage_center, coin2_y * resol + decalage_center);
                sommets[2] = new PointF(coin3_x * resol + decalage_center, coin3_y * resol + decalage_center);
                sommets[3] = new PointF(coin4_x * resol + decalage_center, coin4_y * resol + decalage_center);

                // Fill only: an outline would widen the masked area by a pixel.
                obj_graph.FillPolygon(brush_masque, sommets);
            }
        }

        /// <summary>
        /// Dessin en noir des végétations rectangulaires pour le masque
        /// </summary>
        private void Dessine2graph_Rect_veget_masque(AGN_zenreza_Tool.AGN_objet AGN_en_cours, Graphics obj_graph, int pictb_resolution)
        {
            // Fills every rectangular vegetation in opaque black for the mask. Position and size
            // are scaled by the resolution, and the top-left is shifted by half the resolution in
            // integer division. With resol 200 and Coord (0.1, 0.2), the rectangle starts at (120,
            // 140).
            int resol = pictb_resolution;
            Color couleur_masque = Color.FromArgb(0, 0, 0);
            SolidBrush brush_masque = new SolidBrush(couleur_masque);

            foreach (AGN_zenreza_Tool.ligne_AGNRectangularVegetation vegetation_en_cours in AGN_en_cours.list_RectangularVegetation)
            {
                float pos_x = float.Parse(vegetation_en_cours.Coord.X) * resol;
                float pos_y = float.Parse(vegetation_en_cours.Coord.Y) * resol;
                float largeur = float.Parse(vegetation_en_cours.Width) * resol;
                float profondeur = float.Parse(vegetation_en_cours.Depth) * resol;
                // RectangleF takes the top-left corner plus width and height, so Coord is treated
                // as a corner, not a centre. A negative Width or Depth yields a rectangle that
                // FillRectangle will not paint.
                RectangleF zone = new RectangleF(pos_x + resol / 2, pos_y + resol / 2, largeur, profondeur);
                obj_graph.FillRectangle(brush_masque, zone);
            }
        }

        /// <summary>
        /// Dessin d'un rectangle de building avec une couleur donnée
        /// </summary>
        private void Dessine2graph_rect_building(AGN_zenreza_Tool.Rectangle_building rect_en_cours, Graphics obj_graph, Color color_perso, int picb_resolution)
        {
            // Fills and outlines one precomputed four-corner building rectangle in the given
            // colour at alpha 90. Its Points are in model units, scaled and centred like the other
            // building drawing.
            int resol = picb_resolution;
            int decalage_center = picb_resolution / 2;
            Pen contour_pen = new Pen(Color.Black, 1);
            Color couleur_fond = Color.FromArgb(90, color_perso);
            SolidBrush fond_brush = new SolidBrush(couleur_fond);

            PointF[] sommets = new PointF[4];
            // Exactly four points are read, so rect_en_cours.Points must hold at least four
            // entries.
            for (int n = 0; n < 4; n++)
            {
                sommets[n].X = rect_en_cours.Points[n].X * resol + decalage_center;
                sommets[n].Y = rect_en_cours.Points[n].Y * resol + decalage_center;
            }

            // Fill then outline, so the black border stays on top.
            obj_graph.FillPolygon(fond_brush, sommets);
            obj_graph.DrawPolygon(contour_pen, sommets);
        }

        /// <summary>
        /// Fonction qui prend AGN en argument pour sortir une bitmap contenant tous les polygones
        /// </summary>
        /// <param name="Agn_en_cours"></param>
        /// <param name="bmp_en_cours"></param>
        /// <param name="Genbuilding"></param>
        /// <param name="PolyBuilding"></param>
        /// <param name="LibrayObject"></param>
        /// <param name="RowHouse"></param>
        /// <param name="PolyVegetation"></param>
        /// <param name="RectVegetation"></param>
        /// <returns></returns>
        private Bitmap AddAGNLigne2bitmap(AGN_zenreza_Tool.AGN_objet Agn_en_cours, Bitmap bmp_en_cours, bool Genbuilding, bool PolyBuilding, bool LibrayObject, bool RowHouse, bool PolyVegetation, bool RectVegetation)
        {

            // Draws the enabled object kinds onto the bitmap passed in, in place, and returns that
            // same instance. Shapes are in a near-black (5, 5, 5), and the scale is taken from the
            // bitmap width alone, so the bitmap is expected to be square.
            Color couleur_fond = Color.FromArgb(255, 255, 255);
            Color couleur_object = Color.FromArgb(5, 5, 5);
            Brush Brush_object = new SolidBrush(couleur_object);
            Pen pen_object = new Pen(couleur_object);



            // Every coordinate below is multiplied by the width, e.g. a 512-pixel bitmap maps
            // model 0.5 to pixel 256.
            int resol = bmp_en_cours.Width;


            // The Graphics writes directly into bmp_en_cours, so the caller's bitmap is changed.
            Graphics grp = Graphics.FromImage(bmp_en_cours);

            //dessin des gene build
            if (Genbuilding)
            {
                foreach (AGN_zenreza_Tool.ligne_AGNGenericBuilding builtin_en_cours in Agn_en_cours.list_GenericBuilding)
                {
                    PointF[] list_pts_poly = new PointF[4];
                    list_pts_poly = Building2Poly(builtin_en_cours, resol);
                    grp.FillPolygon(Brush_object, list_pts_poly);
                }
            }

            //debut des poly build
            if (PolyBuilding)
            {
                // Polygon buildings are outlined with pen_object, not filled, unlike every other
                // kind in this method.
                foreach (AGN_zenreza_Tool.ligne_AGNPolyBuilding poly_en_cours in Agn_en_cours.list_PolyBuilding)
                {
                    // The array is sized to the coordinate count, so i below never runs past its
                    // end.
                    PointF[] list_pts_poly = new PointF[poly_en_cours.List_Coord.Count];

                    int i = 0;
                    foreach (AGN_zenreza_Tool.point_coord pt_coord_en_cours in poly_en_cours.List_Coord)
                    {
                        //récupération des points au format float
                        float x = (float.Parse(pt_coord_en_cours.X)) * resol;
                        float y = (float.Parse(pt_coord_en_cours.Y)) * resol;

                        list_pts_poly[i].X = x;
                        list_pts_poly[i].Y = y;
                        i++;
                    }

                    // dessin du poly sur l'image souhaitée.
                    grp.DrawPolygon(pen_object, list_pts_poly);
                }
            }

            //dessin des rowhouse
            if (RowHouse)
            {
                foreach (AGN_zenreza_Tool.ligne_AGNRowHouse house_en_cours in Agn_en_cours.list_RowHouse)
                {
                    PointF[] list_pts_poly = new PointF[4];
                    // RowHouse2Poly receives the bitmap width as its resolution.
                    list_pts_poly = RowHouse2Poly(house_en_cours, resol);
                    grp.FillPolygon(Brush_object, list_pts_poly);
                }
            }
            //dessin des LibraryObject
            if (LibrayObject)
            {
                foreach (AGN_zenreza_Tool.ligne_AGNLibraryObject library_en_cours in Agn_en_cours.list_LibraryObject)
                {
                    PointF[] list_pts_poly = new PointF[4];
                    list_pts_poly = LibraryObject2Poly(library_en_cours, resol);
                    grp.FillPolygon(Brush_object, list_pts_poly);
                }
            }
            //dessin des Rectvegetation
            if (RectVegetation)
            {
                foreach (AGN_zenreza_Tool.ligne_AGNRectangularVegetation vegetation_en_cours in Agn_en_cours.list_RectangularVegetation)
                {
                    float x = float.Parse(vegetation_en_cours.Coord.X) * resol;
                    float y = float.Parse(vegetation_en_cours.Coord.Y) * resol;
                    float w = float.Parse(vegetation_en_cours.Width) * resol;
                    float z = float.Parse(vegetation_en_cours.Depth) * resol;
                    // Same layout as the mask rectangle: Coord plus half the width in integer
                    // division gives the top-left corner, and Width and Depth give the size.
                    RectangleF routouts = new RectangleF(new PointF(x + resol / 2, y + resol / 2), new SizeF(w, z));
                    grp.FillRectangle(Brush_object, routouts);
                }
            }
            //dessin des Polygone_vegetation
            if (PolyVegetation)
            {
                // Vegetation polygons are scaled without the half-resolution offset, matching
                // Dessine2graph_Poly_veget.
                foreach (AGN_zenreza_Tool.ligne_AGNPolyVegetation poly_en_cours in Agn_en_cours.list_PolyVegetation)
                {
                    float x;
                    float y;
                    PointF[] list_pts_poly = new PointF[poly_en_cours.List_Coord.Count];

                    int i = 0;
                    foreach (AGN_zenreza_Tool.point_coord pt_coord_en_cours in poly_en_cours.List_Coord)
                    {
                        //récupération des points au format float
                        x = (float.Parse(pt_coord_en_cours.X)) * resol;
                        y = (float.Parse(pt_coord_en_cours.Y)) * resol;

                        list_pts_poly[i].X = x;
                        list_pts_poly[i].Y = y;
                        i++;
                    }

                    // dessin du poly sur l'image souhaitée.
                    grp.FillPolygon(Brush_object, list_pts_poly);

                }
            }
            // Returns the same object that was passed in, now with the shapes drawn on it.
            return bmp_en_cours;
        }


        /// <summary>
        /// Fonction qui prend AGN en argument pour sortir une bitmap de la conversion
        /// </summary>
        /// <param name="Agn_en_cours"></param>
        /// <returns></returns>
        private Bitmap AGN2bitmap(AGN_zenreza_Tool.AGN_objet Agn_en_cours, int resolution)
        {
            // Builds a new square white 24-bit bitmap of the given resolution. It fills vegetation
            // polygons in (5, 5, 5), then rectangular vegetation and generic buildings in pure
            // black through the two mask methods. The caller owns the returned bitmap.
            Color couleur_fond = Color.FromArgb(255, 255, 255);
            Color couleur_object = Color.FromArgb(5, 5, 5);
            Brush Brush_object = new SolidBrush(couleur_object);

            // Square bitmap: resolution is used for both dimensions and as the coordinate scale.
            Bitmap bmp_en_cours = new Bitmap(resolution, resolution, PixelFormat.Format24bppRgb);

            Graphics grp = Graphics.FromImage(bmp_en_cours);
            // White background, so any non-white pixel belongs to a drawn object.
            grp.Clear(couleur_fond);

            //on met des trucs dans bitmap
            foreach (AGN_zenreza_Tool.ligne_AGNPolyVegetation poly_en_cours in Agn_en_cours.list_PolyVegetation)
            {
                float x;
                float y;
                // One PointF per stored coordinate.
                PointF[] list_pts_poly = new PointF[poly_en_cours.List_Coord.Count];

                int i = 0;
                foreach (AGN_zenreza_Tool.point_coord pt_coord_en_cours in poly_en_cours.List_Coord)
                {
                    //récupération des points au format float
                    x = (float.Parse(pt_coord_en_cours.X)) * resolution;
                    y = (float.Parse(pt_coord_en_cours.Y)) * resolution;

                    list_pts_poly[i].X = x;
                    list_pts_poly[i].Y = y;
                    i++;
                }

                // dessin du poly sur l'image souhaitée.
                grp.FillPolygon(Brush_object, list_pts_poly);

            }

            // Drawn after the polygons, so rectangles and buildings cover them in pure black where
            // they overlap.
            Dessine2graph_Rect_veget_masque(Agn_en_cours, grp, resolution);

            Dessine2graph_building_masque(Agn_en_cours, grp, resolution);



            // Disposing the bitmap is left to the caller.
            return bmp_en_cours;
        }

        /// <summary>
        /// Fonction qui active sur les picturebox selectionnée pour initiaiser l'affichage image
        /// </summary>
        /// <param name="pictb"></param>
        /// <param name="AGN_fichier"></param>
        private void Affichage_mini_picture(PictureBox pictb, AGN_zenreza_Tool.AGN_par_dossier AGN_fichier, bool build, bool veget)
        {

            // Loads the AGN described by AGN_fichier from its text form, converting the .agn file
            // first when the text file is absent, and draws a preview of it on pictb. A null
            // AGN_fichier draws nothing.
            if (AGN_fichier != null)
            {
                pictb.CreateGraphics().Clear(Color.White);


                // Shared field: every render overwrites resolution with the width of the control
                // being drawn, and the height is ignored because the bitmap is square.
                resolution = pictb.Width;

                // List_Dossiers must have at least one entry, since element 0 is used here and in
                // the two paths below.
                string agn_dest_path = AGN_fichier.Dossier_pal + @"\" + AGN_fichier.List_Dossiers[0];
                string agn_file_name_temp = AGN_fichier.Nom_Court;
                string temp_work_extract_folder = appPath + @"\" + AGN_fichier.Dossier_pal + @"\" + AGN_fichier.List_Dossiers[0];
                // Folder where the converted text file is expected:
                // appPath\work\<Dossier_pal>\<first folder>\txt.
                String temp_work_extract_folder2 = appPath + "\\work\\" + AGN_fichier.Dossier_pal + "\\" + AGN_fichier.List_Dossiers[0] + "\\txt";

                //on charge l'agn
                //verification de si on doit se prendre la peine de convertir le fichier
                if (!File.Exists(temp_work_extract_folder2 + "\\" + agn_file_name_temp + "an.txt"))
                {
                    Agn2txt_mono(agn_file_name_temp + @"an.agn", agn_dest_path);
                }

                AGN_zenreza_Tool.AGN_objet AGN_en_cours;
                // The two default GUIDs come from the text boxes through GetGuid and are handed to
                // the AGN_objet constructor together with the text file location.
                AGN_en_cours = new AGN_zenreza_Tool.AGN_objet(agn_file_name_temp + "an.txt", temp_work_extract_folder2, AGN_fichier.List_Dossiers[0], GetGuid(txtB_Guid_GenericBuilding_guid_Defaut.Text), GetGuid(txtB_Guid_RectVeget_guid_Defaut.Text));
                //on lance la fonction
                Bitmap bmp_pictb_en_cours = new Bitmap(resolution, resolution, PixelFormat.Format24bppRgb);
                Graphics graph_pictb_en_cours = Graphics.FromImage(bmp_pictb_en_cours);
                // The off-screen bitmap gets a WhiteSmoke background, while the control itself was
                // cleared to white above.
                graph_pictb_en_cours.Clear(Color.WhiteSmoke);

                int nbre_test = 0;

                // With veget set, vegetation polygons, vegetation rectangles, library objects and
                // row houses are drawn in that order, each layer over the previous one.
                if (veget)
                {
                    Dessine2graph_Poly_veget(AGN_en_cours, graph_pictb_en_cours, resolution);
                    Dessine2graph_Rect_veget(AGN_en_cours, graph_pictb_en_cours, resolution);
                    Dessine2graph_LibraryObject(AGN_en_cours, graph_pictb_en_cours, resolution);
                    Dessine2graph_RowHouse(AGN_en_cours, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + AGN_en_cours.list_PolyVegetation.Count + AGN_en_cours.list_RectangularVegetation.Count;
                }
                // Buildings are drawn after the vegetation layers, so when both flags are set they
                // appear on top.
                if (build)
                {
                    //on dessine les building sur l'image
                    Dessine2graph_building(AGN_en_cours, graph_pictb_en_cours, resolution);


                    nbre_test = nbre_test + AGN_en_cours.list_GenericBuilding.Count;
                }



                Point pos = Point.Empty;
                //on affiche dans la picturebox
                pictb.CreateGraphics().DrawImage(bmp_pictb_en_cours, pos);


            }
        }

        /// <summary>
        /// Fonction d'edition des polys dex AGN pour l'apercue en fonction de la grille choisie
        /// </summary>
        /// <param name="pictb"></param>
        /// <param name="_AGN_objet"></param>
        private void Affichage_mini_picture_AGN(PictureBox pictb, AGN_zenreza_Tool.AGN_objet _AGN_objet, bool Genericbuild, bool Rectveget, bool PolyVeget, bool PolyBuild, bool RowHouse, bool Libraryobject)
        {

            // Renders _AGN_objet into a square 32-bit bitmap sized to pictb's width with the
            // chosen object kinds, shows it on pictb and keeps a clone for the "avant" and
            // "finale" previews. Nothing is drawn when Location is null.
            if (_AGN_objet.Location != null)
            {
                pictb.CreateGraphics().Clear(Color.White);

                resolution = pictb.Width;

                // 32-bit ARGB here, unlike the 24-bit bitmaps of the other previews.
                Bitmap bmp_pictb_en_cours = new Bitmap(resolution, resolution, PixelFormat.Format32bppArgb);
                Graphics graph_pictb_en_cours = Graphics.FromImage(bmp_pictb_en_cours);
                graph_pictb_en_cours.Clear(Color.White);

                //fond tga
                if (frm_pref.chkB_fond_tga.Checked)
                {
                    if (pictb == pictB_preview_finale || pictb == pictB_previewmixage)
                    {
                        Bitmap bmp_pictb_tga = null;
                        foreach (String str_filename_image_temp in list_fichiers_tga)
                        {
                            // Matches any listed path that contains "<Location>Su.tga"; if several
                            // match, the last one loaded is kept.
                            if (str_filename_image_temp.IndexOf(_AGN_objet.Location + "Su.tga") != -1)
                            {

                                TargaImage test = new TargaImage(str_filename_image_temp);
                                bmp_pictb_tga = TargaImage.LoadTargaImage(str_filename_image_temp);
                            }
                        }
                        if (bmp_pictb_tga != null)
                        {
                            // The whole TGA is scaled to fill the square preview and drawn through
                            // the ia_tga image attributes.
                            graph_pictb_en_cours.DrawImage(bmp_pictb_tga, new Rectangle(0, 0, resolution, resolution), 0, 0, bmp_pictb_tga.Width, bmp_pictb_tga.Height, GraphicsUnit.Pixel, ia_tga);
                        }
                    }
                }

                int nbre_test = 0;


                //on dessine les Polyges sur l'image
                if (PolyVeget)
                {
                    Dessine2graph_Poly_veget(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_PolyVegetation.Count;
                }
                //on dessine les Rectbgon sur l'image
                if (Rectveget)
                {
                    Dessine2graph_Rect_veget(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_RectangularVegetation.Count;
                }
                //on dessine les building sur l'image
                if (Genericbuild)
                {
                    Dessine2graph_building(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_GenericBuilding.Count;
                }
                //on dessine les library sur l'image
                if (Libraryobject)
                {
                    Dessine2graph_LibraryObject(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_LibraryObject.Count;
                }
                //on dessine les Rowhouse sur l'image
                if (RowHouse)
                {
                    Dessine2graph_RowHouse(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_RowHouse.Count;
                }
                // on dessine les poly building sur l'image.
                if (PolyBuild)
                {
                    Dessine2graph_Poly_Build(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_PolyBuilding.Count;
                }



                Point pos = Point.Empty;
                //on affiche dans la picturebox
                pictb.CreateGraphics().DrawImage(bmp_pictb_en_cours, pos);

                // Clone gives a separate bitmap, so later renders into a new bitmap do not touch
                // the kept copy.
                if (pictb == pictB_preview_avant)
                {
                    bmp_picb1 = (Bitmap)bmp_pictb_en_cours.Clone();
                }
                if (pictb == pictB_preview_finale)
                {
                    bmp_picb2 = (Bitmap)bmp_pictb_en_cours.Clone();
                }
            }
        }

        /// <summary>
        /// Fonction pour la mise a jour du panel de preview couleur
        /// </summary>
        /// <param name="pictb"></param>
        /// <param name="_AGN_objet"></param>
        private void Affichage_mini_picture_AGN_frm(PictureBox pictb, AGN_zenreza_Tool.AGN_objet _AGN_objet, Form_Groupe_Pref frm_group)
        {

            // Same render as Affichage_mini_picture_AGN, but the object kinds come from the
            // checkboxes of frm_group, the bitmap is 24-bit, and a copy is also kept for the
            // mixing preview. The control is not cleared here; MAJ_aff_preview_mixage clears it
            // before calling.
            if (_AGN_objet.Location != null)
            {
                resolution = pictb.Width;

                Bitmap bmp_pictb_en_cours = new Bitmap(resolution, resolution, PixelFormat.Format24bppRgb);
                Graphics graph_pictb_en_cours = Graphics.FromImage(bmp_pictb_en_cours);
                graph_pictb_en_cours.Clear(Color.White);

                //fond tga
                if (frm_pref.chkB_fond_tga.Checked)
                {
                    // TGA background under the same conditions as in Affichage_mini_picture_AGN:
                    // preference ticked and target being the final or mixing preview.
                    if (pictb == pictB_preview_finale || pictb == pictB_previewmixage)
                    {
                        Bitmap bmp_pictb_tga = null;
                        foreach (String str_filename_image_temp in list_fichiers_tga)
                        {
                            // The last path containing "<Location>Su.tga" wins.
                            if (str_filename_image_temp.IndexOf(_AGN_objet.Location + "Su.tga") != -1)
                            {

                                TargaImage test = new TargaImage(str_filename_image_temp);
                                bmp_pictb_tga = TargaImage.LoadTargaImage(str_filename_image_temp);
                            }
                        }

                        if (bmp_pictb_tga != null)
                        {
                            graph_pictb_en_cours.DrawImage(bmp_pictb_tga, new Rectangle(0, 0, resolution, resolution), 0, 0, bmp_pictb_tga.Width, bmp_pictb_tga.Height, GraphicsUnit.Pixel, ia_tga);
                        }
                    }
                }

                int nbre_test = 0;


                //on dessine les Polyges sur l'image
                if (frm_group.chkB_inclure_Polyvegetation.Checked)
                {
                    Dessine2graph_Poly_veget(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_PolyVegetation.Count;
                }
                //on dessine les Rectbgon sur l'image
                if (frm_group.chkB_inclure_RectVegetation.Checked)
                {
                    Dessine2graph_Rect_veget(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_RectangularVegetation.Count;
                }
                //on dessine les building sur l'image
                if (frm_group.chkB_inclure_GenBuilding.Checked)
                {
                    Dessine2graph_building(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_GenericBuilding.Count;
                }
                //on dessine les library sur l'image
                if (frm_group.chkB_inclure_objects.Checked)
                {
                    Dessine2graph_LibraryObject(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_LibraryObject.Count;
                }
                //on dessine les Rowhouse sur l'image
                if (frm_group.chkB_inclure_RowHouse.Checked)
                {
                    Dessine2graph_RowHouse(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_RowHouse.Count;
                }
                // on dessine les poly building sur l'image.
                if (frm_group.chkB_inclure_PolyBuilding.Checked)
                {
                    Dessine2graph_Poly_Build(_AGN_objet, graph_pictb_en_cours, resolution);
                    nbre_test = nbre_test + _AGN_objet.list_PolyBuilding.Count;
                }



                Point pos = Point.Empty;
                //on affiche dans la picturebox
                pictb.CreateGraphics().DrawImage(bmp_pictb_en_cours, pos);

                // Each known target keeps its own clone: mixing preview in bmp_picb3, "avant" in
                // bmp_picb1, "finale" in bmp_picb2.
                if (pictb == pictB_previewmixage)
                {

                    bmp_picb3 = (Bitmap)bmp_pictb_en_cours.Clone();
                }
                if (pictb == pictB_preview_avant)
                {

                    bmp_picb1 = (Bitmap)bmp_pictb_en_cours.Clone();
                }
                if (pictb == pictB_preview_finale)
                {
                    bmp_picb2 = (Bitmap)bmp_pictb_en_cours.Clone();
                }
                // The mixing preview is invalidated whichever control was rendered, which asks
                // WinForms to repaint it.
                pictB_previewmixage.Invalidate();
            }
        }


        /// <summary>
        /// Fonction de mise a jour de l'apercu final
        /// </summary>
        /// <param name="poly_en_cours"></param>
        /// <param name="frm_Groupe"></param>
        private void MAJ_aff_preview_finale(AGN_zenreza_Tool.AGN_objet poly_en_cours, Form_Groupe_Pref frm_Groupe)
        {

            // The guard tests AGN_Poly_en_cours1.Location, not the poly_en_cours parameter, so the
            // update is skipped whenever that field has no Location.
            if (AGN_Poly_en_cours1.Location != null)
            {
                // Each chkB_inclure_* box of the group form is passed as the matching include flag
                // for the final preview.
                Affichage_mini_picture_AGN(pictB_preview_finale, poly_en_cours, frm_Groupe.chkB_inclure_GenBuilding.Checked, frm_Groupe.chkB_inclure_RectVegetation.Checked, frm_Groupe.chkB_inclure_Polyvegetation.Checked, frm_Groupe.chkB_inclure_PolyBuilding.Checked, frm_Groupe.chkB_inclure_RowHouse.Checked, frm_Groupe.chkB_inclure_objects.Checked);
                pictB_preview_finale.Invalidate();
                // The mask preview is rendered with every kind enabled; pictB_Masque is neither
                // the final nor the mixing preview, so it gets no TGA background and no kept
                // clone.
                Affichage_mini_picture_AGN(pictB_Masque, AGN_Masque, true, true, true, true, true, true);

                //total final
                int pf = 0; int rv = 0; int pb = 0; int gb = 0; int ro = 0; int lo = 0; int tot = 0;
                if (frm_Groupe.chkB_inclure_Polyvegetation.Checked)
                {
                    pf = poly_en_cours.list_PolyVegetation.Count;
                }
                if (frm_Groupe.chkB_inclure_RectVegetation.Checked)
                {
                    rv = poly_en_cours.list_RectangularVegetation.Count;
                }
                if (frm_Groupe.chkB_inclure_GenBuilding.Checked)
                {
                    gb = poly_en_cours.list_GenericBuilding.Count;
                }
                if (frm_Groupe.chkB_inclure_RowHouse.Checked)
                {
                    ro = poly_en_cours.list_RowHouse.Count;
                }
                if (frm_Groupe.chkB_inclure_objects.Checked)
                {
                    lo = poly_en_cours.list_LibraryObject.Count;
                }
                if (frm_Groupe.chkB_inclure_PolyBuilding.Checked)
                {
                    pb = poly_en_cours.list_PolyBuilding.Count;
                }

                // E.g. 3 vegetation polygons and 2 generic buildings ticked, with every other kind
                // unticked, give tot = 5 and the label "Nombre total de Poly: 5".
                tot = pf + rv + gb + ro + lo + pb;

                lbl_poly_global.Text = "Nombre total de Poly: " + tot;

                // The per-kind labels show only ": n"; their captions are elsewhere on the form.
                lbl_poly_polyveget.Text = ": " + pf;
                lbl_poly_rectveget.Text = ": " + rv;
                lbl_poly_genBuild.Text = ": " + gb;
                lbl_poly_rowhouse.Text = ": " + ro;
                lbl_poly_libObject.Text = ": " + lo;
                lbl_poly_polyBuild.Text = ": " + pb;
            }
        }

        /// <summary>
        /// Fonction de mise a jour de l'apercu mixage
        /// </summary>
        /// <param name="poly_en_cours"></param>
        /// <param name="PictB"></param>
        private void MAJ_aff_preview_mixage(AGN_zenreza_Tool.AGN_objet poly_en_cours, PictureBox PictB)
        {
            // Skipped when AGN_Poly_en_cours1.Folder is null; the parameter poly_en_cours itself
            // is not checked here.
            if (AGN_Poly_en_cours1.Folder != null)
            {
                // The control is cleared first because Affichage_mini_picture_AGN_frm does not
                // clear it.
                PictB.CreateGraphics().Clear(Color.White);
                // Object kinds come from the frm_Mixage form's checkboxes.
                Affichage_mini_picture_AGN_frm(PictB, poly_en_cours, frm_Mixage);
                PictB.Invalidate();
                // Resets the status bar progress and text once the mixing preview has been drawn.
                toolStripProgressBar1.Value = 0;
                toolStripStatusLabel1.Text = "";
            }
        }

        /////////////////////////////////////// fonction de reduction d'apercu /////////////////////////////////////
        private static Bitmap ResizeBitmap(Bitmap sourceBMP, int width, int height)
        {
            // Returns a new bitmap of width × height with the source drawn stretched into it.
            // Bitmap(int, int) uses 32-bit ARGB; the source is not changed and the caller owns the
            // result.
            Bitmap result = new Bitmap(width, height);
            // The using block disposes the Graphics once drawing is done; the bitmap it drew into
            // stays valid.
            using (Graphics g = Graphics.FromImage(result))
            {
                // Stretches the source to the new size, so the aspect ratio changes unless width
                // and height are in the source's ratio.
                g.DrawImage(sourceBMP, 0, 0, width, height);
            }
            return result;
        }
        #endregion

        #region fonction de partie interface
        /// <summary>
        /// Resets pan and resize state of the "avant" (1) and "finale" (2) previews and restores
        /// their sizes. Width and resolution are set to the same value, 185 for preview 1 and 606
        /// for preview 2, matching the square bitmaps drawn at the control width.
        /// </summary>
        private void Initilisation_pictb()
        {
            //1
            startingPoint1 = Point.Empty;
            // An empty drag start and end point and a zero centre offset mean no panning is
            // applied on the next render.
            movingPoint1 = Point.Empty;
            old_centre1 = new Point(0, 0);
            panning1 = false;
            resize1 = false;
            largeur_Pictb1 = 185;
            resolution_Pictb1 = 185;
            pictB_preview_in1 = false;
            // Both dimensions are set, keeping the control square like the bitmap drawn into it.
            pictB_preview_avant.Width = 185;
            pictB_preview_avant.Height = 185;
            //2

            startingPoint2 = Point.Empty;
            // Same reset for the final preview, at 606 pixels.
            movingPoint2 = Point.Empty;
            old_centre2 = new Point(0, 0);
            panning2 = false;
            resize2 = false;
            largeur_Pictb2 = 606;
            resolution_Pictb2 = 606;
            pictB_preview_in2 = false;
            pictB_preview_finale.Width = 606;
            pictB_preview_finale.Height = 606;

        }

        private void Initilisation_pictb_mixage()
        {
            // Resets pan and resize state of the mixing preview (3) and sets its size and
            // resolution to 621 pixels.
            startingPoint3 = Point.Empty; ;
            movingPoint3 = Point.Empty;
            old_centre3 = new Point(0, 0);
            panning3 = false;
            resize3 = false;
            largeur_Pictb3 = 621;
            resolution_Pictb3 = 621;
            pictB_preview_in3 = false;
            // Square control, matching the square mixing bitmap.
            pictB_previewmixage.Width = 621;
            pictB_previewmixage.Height = 621;

        }
        #endregion
    }

}
