using System.Collections.Generic;

namespace AGN_zenreza_Tool
{
    /// <summary>
    /// One tile file "&lt;tile&gt;an.agn" of a sub-folder of a main folder, with its paths relative to
    /// the program's folder.
    /// </summary>
    public class AGN_info_mono
    {
        public AGN_info_mono(string nom_fichier, string dossier_pal, string dossier_uniq)
        {
            Nom_Long = nom_fichier;
            Nom_Court = nom_fichier.Substring(0, nom_fichier.Length - "an.agn".Length);
            Dossier_pal = dossier_pal;
            Dossiers_uniq = dossier_uniq;
            Chem_Dossier_AGN = dossier_pal + "\\" + dossier_uniq;
            Chem_Dossier_txt = "work\\" + dossier_pal + "\\" + dossier_uniq + "\\txt";
        }

        public string Nom_Long { get; set; }
        public string Nom_Court { get; set; }
        public string Dossier_pal { get; set; }
        public string Dossiers_uniq { get; set; }

        /// <summary>
        /// The folder of the tile file.
        /// </summary>
        public string Chem_Dossier_AGN { get; set; }

        /// <summary>
        /// The folder of the tile's text form.
        /// </summary>
        public string Chem_Dossier_txt { get; set; }
    }

    /// <summary>
    /// The tile files of one sub-folder.
    /// </summary>
    public class AGN_info_by_Folder
    {
        public string Nom_Dossier { get; set; }
        public List<AGN_info_mono> list_Agn_info { get; set; }
    }

    /// <summary>
    /// One tile and the sub-folders of a main folder that hold a file of it, in order; index_chklist
    /// is its place in the list that shows it.
    /// </summary>
    public class AGN_par_dossier
    {
        public AGN_par_dossier()
        {
        }

        public AGN_par_dossier(string nom_long, string dossier_pal, List<string> dossiers)
        {
            Nom_Long = nom_long;
            Nom_Court = nom_long.Substring(0, nom_long.Length - "an.agn".Length);
            Dossier_pal = dossier_pal;
            List_Dossiers = dossiers;
        }

        public string Nom_Court { get; set; }
        public string Nom_Long { get; set; }
        public string Dossier_pal { get; set; }
        public List<string> List_Dossiers { get; set; }
        public int index_chklist { get; set; }
    }
}
