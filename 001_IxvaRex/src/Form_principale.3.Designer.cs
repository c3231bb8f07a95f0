#region Entêtes

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ELVIRIA_vogel_Tool;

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

            public GUID_color(string Stg_ELVIRIAGenericBuilding, string stg_ELVIRIARectangularVegetation, string stg_ELVIRIAPolyVegetation,
                            string stg_ELVIRIAPolyBuilding, string stg_ELVIRIALibraryObject)
            {
                list_GUID_ELVIRIAGenericBuilding = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIARectangularVegetation = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIAPolyVegetation = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIALibraryObject = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIAPolyBuilding = new List<Ligne_GUID_color>();

                list_GUID_ELVIRIAGenericBuilding = GetListGuidfromString(Stg_ELVIRIAGenericBuilding);
                list_GUID_ELVIRIARectangularVegetation = GetListGuidfromString(stg_ELVIRIARectangularVegetation);
                list_GUID_ELVIRIAPolyVegetation = GetListGuidfromString(stg_ELVIRIAPolyVegetation);
                list_GUID_ELVIRIALibraryObject = GetListGuidfromString(stg_ELVIRIALibraryObject);
                list_GUID_ELVIRIAPolyBuilding = GetListGuidfromString(stg_ELVIRIAPolyBuilding);
            }

            public GUID_color()
            {
                list_GUID_ELVIRIAGenericBuilding = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIARectangularVegetation = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIAPolyVegetation = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIALibraryObject = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIAPolyBuilding = new List<Ligne_GUID_color>();
            }
            #endregion

            /// <summary>
            /// Charge un GUID_color complet depuis un String
            /// </summary>
            /// <param name="stg_Total">String de type Block</param>
            /// <returns>A Liste de Color group</returns>
            private List<Ligne_GUID_color> GetListGuidfromString(string stg_Total)
            {
                List<Ligne_GUID_color> Liste_Resultat = new List<Ligne_GUID_color>();

                if (stg_Total.Length < 20)
                    return Liste_Resultat;
                List<ELVIRIA_vogel_Tool.index_balise> balises_Col_Grps = list_balises(stg_Total, "Color Group");
                foreach (ELVIRIA_vogel_Tool.index_balise ind_col_grp in balises_Col_Grps)
                {
                    List<string> list_Guid = new List<string>();
                    string stg_Col_grp = index2string(stg_Total, ind_col_grp.index_debut, ind_col_grp.index_fin);
                    int index_col = stg_Col_grp.IndexOf("Color Group:", 0) + 12;
                    int index_col_virg = stg_Col_grp.IndexOf(",", index_col);
                    int index_col_virg_fin = stg_Col_grp.IndexOf(",", index_col_virg + 1);
                    int index_col_fin = stg_Col_grp.IndexOf(">", index_col_virg_fin);
                    string R = stg_Col_grp.Substring(index_col, index_col_virg - index_col);
                    string G = stg_Col_grp.Substring(index_col_virg + 1, index_col_virg_fin - index_col_virg - 1);
                    string B = stg_Col_grp.Substring(index_col_virg_fin + 1, index_col_fin - index_col_virg_fin -1 );
                    {
                        int ind_Ret = 0;
                        for (int i = stg_Col_grp.IndexOf("\n", 0); i + 20 < stg_Col_grp.Length; i = ind_Ret)
                        {
                            i++;
                            int ind_deb = stg_Col_grp.IndexOf("{", i);
                            int ind_fin = stg_Col_grp.IndexOf("}", ind_deb);
                            ind_Ret = stg_Col_grp.IndexOf("\n", ind_deb);
                            string stg = stg_Col_grp.Substring(ind_deb + 1, ind_fin - ind_deb - 1);
                            list_Guid.Add(stg);
                        }
                    }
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
                list_GUID_ELVIRIAGenericBuilding = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIARectangularVegetation = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIAPolyVegetation = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIALibraryObject = new List<Ligne_GUID_color>();
                list_GUID_ELVIRIAPolyBuilding = new List<Ligne_GUID_color>();
                StreamReader lecteur = new StreamReader(chem_fichier, System.Text.Encoding.Default);
                string lecture = lecteur.ReadToEnd();
                string GUIDs_ELVIRIAGenericBuilding = balise2string(lecture, "ELVIRIAGenericBuilding");
                string GUIDs_ELVIRIARectangularVegetation = balise2string(lecture, "ELVIRIARectangularVegetation");
                string GUIDs_ELVIRIAPolyVegetation = balise2string(lecture, "ELVIRIAPolyVegetation");
                string GUIDs_ELVIRIAPolyBuilding = balise2string(lecture, "ELVIRIAPolyBuilding");
                string GUIDs_ELVIRIALibraryObject = balise2string(lecture, "ELVIRIALibraryObject");
                list_GUID_ELVIRIAGenericBuilding = GetListGuidfromString(GUIDs_ELVIRIAGenericBuilding);
                list_GUID_ELVIRIARectangularVegetation = GetListGuidfromString(GUIDs_ELVIRIARectangularVegetation);
                list_GUID_ELVIRIAPolyVegetation = GetListGuidfromString(GUIDs_ELVIRIAPolyVegetation);
                list_GUID_ELVIRIALibraryObject = GetListGuidfromString(GUIDs_ELVIRIALibraryObject);
                list_GUID_ELVIRIAPolyBuilding = GetListGuidfromString(GUIDs_ELVIRIAPolyBuilding);		
                
            }

            #region Proprietes
            public List<Ligne_GUID_color> list_GUID_ELVIRIAGenericBuilding
            {
                get;
                set;
            }

            public List<Ligne_GUID_color> list_GUID_ELVIRIARectangularVegetation
            {
                get;
                set;
            }

            public List<Ligne_GUID_color> list_GUID_ELVIRIAPolyVegetation
            {
                get;
                set;
            }

            public List<Ligne_GUID_color> list_GUID_ELVIRIAPolyBuilding
            {
                get;
                set;
            }

            public List<Ligne_GUID_color> list_GUID_ELVIRIALibraryObject
            {
                get;
                set;
            }
            #endregion
        }
    }
}
