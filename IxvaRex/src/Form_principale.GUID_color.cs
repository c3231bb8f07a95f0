#region Entêtes

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using AGN_zenreza_Tool;

#endregion

namespace IxvaRex
{
    public partial class Form_principale : Form
    {
        /// <summary>
        /// Class conteneur pour les des couleurs a assigner aux GUIDs
        /// </summary>
        public partial class GUID_color
        {
            #region Constructeurs

            /// <summary>
            /// Parameter order differs from property order: PolyBuilding comes before
            /// LibraryObject, so positional callers must follow this signature.
            /// </summary>
            public GUID_color(string Stg_AGNGenericBuilding, string stg_AGNRectangularVegetation, string stg_AGNPolyVegetation,
                            string stg_AGNPolyBuilding, string stg_AGNLibraryObject)
            {
                list_GUID_AGNGenericBuilding = new List<Ligne_GUID_color>();
                list_GUID_AGNRectangularVegetation = new List<Ligne_GUID_color>();
                list_GUID_AGNPolyVegetation = new List<Ligne_GUID_color>();
                list_GUID_AGNLibraryObject = new List<Ligne_GUID_color>();
                list_GUID_AGNPolyBuilding = new List<Ligne_GUID_color>();

                // Each list is rebuilt from its own block of text; a block shorter than 20
                // characters gives an empty list.
                list_GUID_AGNGenericBuilding = GetListGuidfromString(Stg_AGNGenericBuilding);
                list_GUID_AGNRectangularVegetation = GetListGuidfromString(stg_AGNRectangularVegetation);
                list_GUID_AGNPolyVegetation = GetListGuidfromString(stg_AGNPolyVegetation);
                list_GUID_AGNLibraryObject = GetListGuidfromString(stg_AGNLibraryObject);
                list_GUID_AGNPolyBuilding = GetListGuidfromString(stg_AGNPolyBuilding);
            }

            /// <summary>
            /// Leaves all five lists empty rather than null, so callers can enumerate them before
            /// FromFile runs.
            /// </summary>
            public GUID_color()
            {
                list_GUID_AGNGenericBuilding = new List<Ligne_GUID_color>();
                list_GUID_AGNRectangularVegetation = new List<Ligne_GUID_color>();
                list_GUID_AGNPolyVegetation = new List<Ligne_GUID_color>();
                list_GUID_AGNLibraryObject = new List<Ligne_GUID_color>();
                list_GUID_AGNPolyBuilding = new List<Ligne_GUID_color>();
            }
            #endregion

            /// <summary>
            /// Charge un GUID_color complet depuis un String
            /// </summary>
            /// <param name="stg_Total">String de type Block</param>
            /// <returns>A Liste de Color group</returns>
            private List<Ligne_GUID_color> GetListGuidfromString(string stg_Total)
            {
                // A block of fewer than 20 characters is treated as having no colour groups and
                // yields this empty list.
                List<Ligne_GUID_color> Liste_Resultat = new List<Ligne_GUID_color>();

                if (stg_Total.Length < 20)
                    return Liste_Resultat;
                // Each span tagged "Color Group" becomes one Ligne_GUID_color, in the order the
                // spans appear.
                List<AGN_zenreza_Tool.index_balise> balises_Col_Grps = list_balises(stg_Total, "Color Group");
                foreach (AGN_zenreza_Tool.index_balise ind_col_grp in balises_Col_Grps)
                {
                    List<string> list_Guid = new List<string>();
                    string stg_Col_grp = index2string(stg_Total, ind_col_grp.index_debut, ind_col_grp.index_fin);
                    // 12 is the length of "Color Group:", so this points at the first character of
                    // the red value.
                    int index_col = stg_Col_grp.IndexOf("Color Group:", 0) + 12;
                    int index_col_virg = stg_Col_grp.IndexOf(",", index_col);
                    int index_col_virg_fin = stg_Col_grp.IndexOf(",", index_col_virg + 1);
                    int index_col_fin = stg_Col_grp.IndexOf(">", index_col_virg_fin);
                    // The header reads R,G,B up to '>', e.g. "Color Group:255,128,0>" gives "255",
                    // "128" and "0".
                    string R = stg_Col_grp.Substring(index_col, index_col_virg - index_col);
                    string G = stg_Col_grp.Substring(index_col_virg + 1, index_col_virg_fin - index_col_virg - 1);
                    string B = stg_Col_grp.Substring(index_col_virg_fin + 1, index_col_fin - index_col_virg_fin -1 );
                    {
                        int ind_Ret = 0;
                        // Each line after the header holds one GUID between braces. Scanning stops
                        // when 20 or fewer characters remain past the current position, or when no
                        // further newline follows.
                        for (int i = stg_Col_grp.IndexOf("\n", 0); i + 20 < stg_Col_grp.Length; i = ind_Ret)
                        {
                            i++;
                            int ind_deb = stg_Col_grp.IndexOf("{", i);
                            int ind_fin = stg_Col_grp.IndexOf("}", ind_deb);
                            ind_Ret = stg_Col_grp.IndexOf("\n", ind_deb);
                            // Only the text inside the braces is kept, e.g. "{ABC}" adds "ABC".
                            string stg = stg_Col_grp.Substring(ind_deb + 1, ind_fin - ind_deb - 1);
                            list_Guid.Add(stg);
                            if (ind_Ret == -1) break;
                        }
                    }
                    // int.Parse throws on non-numeric text, and Color.FromArgb throws when a
                    // component is outside 0 to 255.
                    Color col = Color.FromArgb(int.Parse(R), int.Parse(G), int.Parse(B));
                    Ligne_GUID_color ligne = new Ligne_GUID_color(list_Guid, col);
                    Liste_Resultat.Add(ligne);
                    
                }

                return Liste_Resultat;
            }

            /// <summary>
            /// Charge un GUID_color complet depuis un fichier
            /// </summary>
            /// <param name="chem_fichier">Chemin du fichier</param>
            public void FromFile(string chem_fichier)
            {
                list_GUID_AGNGenericBuilding = new List<Ligne_GUID_color>();
                list_GUID_AGNRectangularVegetation = new List<Ligne_GUID_color>();
                list_GUID_AGNPolyVegetation = new List<Ligne_GUID_color>();
                list_GUID_AGNLibraryObject = new List<Ligne_GUID_color>();
                list_GUID_AGNPolyBuilding = new List<Ligne_GUID_color>();
                // The whole file is read with the runtime's default encoding, so it must be saved
                // in that encoding.
                StreamReader lecteur = new StreamReader(chem_fichier, System.Text.Encoding.Default);
                string lecture = lecteur.ReadToEnd();
                // Sections are found by tag name, so their order in the file does not matter.
                string GUIDs_AGNGenericBuilding = balise2string(lecture, "AGNGenericBuilding");
                string GUIDs_AGNRectangularVegetation = balise2string(lecture, "AGNRectangularVegetation");
                string GUIDs_AGNPolyVegetation = balise2string(lecture, "AGNPolyVegetation");
                string GUIDs_AGNPolyBuilding = balise2string(lecture, "AGNPolyBuilding");
                string GUIDs_AGNLibraryObject = balise2string(lecture, "AGNLibraryObject");
                list_GUID_AGNGenericBuilding = GetListGuidfromString(GUIDs_AGNGenericBuilding);
                list_GUID_AGNRectangularVegetation = GetListGuidfromString(GUIDs_AGNRectangularVegetation);
                list_GUID_AGNPolyVegetation = GetListGuidfromString(GUIDs_AGNPolyVegetation);
                list_GUID_AGNLibraryObject = GetListGuidfromString(GUIDs_AGNLibraryObject);
                list_GUID_AGNPolyBuilding = GetListGuidfromString(GUIDs_AGNPolyBuilding);		
                
            }

            #region Proprietes
            public List<Ligne_GUID_color> list_GUID_AGNGenericBuilding
            {
                get;
                set;
            }

            public List<Ligne_GUID_color> list_GUID_AGNRectangularVegetation
            {
                get;
                set;
            }

            public List<Ligne_GUID_color> list_GUID_AGNPolyVegetation
            {
                get;
                set;
            }

            public List<Ligne_GUID_color> list_GUID_AGNPolyBuilding
            {
                get;
                set;
            }

            public List<Ligne_GUID_color> list_GUID_AGNLibraryObject
            {
                get;
                set;
            }
            #endregion
        }
    }
}
