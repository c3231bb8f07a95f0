using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace IxvaRex
{
    public partial class Form_principale : Form
    {
        #region remplacer Guid
        class Autogen_GUID
        {
            /// <summary>
            /// Plain holder for a GUID, a name and an index, with no behaviour.
            /// </summary>
            public string GUID { get; set; }
            public string Nom { get; set; }
            public int index { get; set; }

            public Autogen_GUID() { }
        }
        #region objet GUID_rempl
        public class GUID_rempl
        {
            //constructeur à partir des tags AGNxxxxxBuilding et AGNxxxxVegetation
            public GUID_rempl()
            {
                // All four lists start empty, never null, so callers can enumerate them before any
                // load.
                list_Ligne_AGNGenericBuilding = new List<Ligne_GUID_rempl>();
                list_Ligne_AGNRectangularVegetation = new List<Ligne_GUID_rempl>();
                list_Ligne_AGNPolyVegetation = new List<Ligne_GUID_rempl>();
                list_Ligne_AGNPolyBuilding = new List<Ligne_GUID_rempl>();
            }

            //constructeur à partir des tags AGNxxxxxBuilding et AGNxxxxVegetation
            public GUID_rempl(string Stg_AGNGenericBuilding, string stg_AGNRectangularVegetation,
                                string stg_AGNPolyVegetation, string stg_AGNPolyBuilding)
            {
                //initialisation des list<>
                list_Ligne_AGNGenericBuilding = new List<Ligne_GUID_rempl>();
                // These empty lists are replaced just below by the parsed results.
                list_Ligne_AGNRectangularVegetation = new List<Ligne_GUID_rempl>();
                list_Ligne_AGNPolyVegetation = new List<Ligne_GUID_rempl>();
                list_Ligne_AGNPolyBuilding = new List<Ligne_GUID_rempl>();
                //remplissage des list<>
                list_Ligne_AGNGenericBuilding = GetListGuidfromString(Stg_AGNGenericBuilding);
                list_Ligne_AGNRectangularVegetation = GetListGuidfromString(stg_AGNRectangularVegetation);
                list_Ligne_AGNPolyVegetation = GetListGuidfromString(stg_AGNPolyVegetation);
                list_Ligne_AGNPolyBuilding = GetListGuidfromString(stg_AGNPolyBuilding);
            }
            //constructeur à partir des lists de Ligne GUID

            public GUID_rempl(List<Ligne_GUID_rempl> list_Ligne_AGNGenericBuilding,
                    List<Ligne_GUID_rempl> list_Ligne_AGNRectangularVegetation,
                    List<Ligne_GUID_rempl> list_Ligne_AGNPolyVegetation,
                    List<Ligne_GUID_rempl> list_Ligne_AGNPolyBuilding)
            {
                //initialisation des list<>
                this.list_Ligne_AGNGenericBuilding = new List<Ligne_GUID_rempl>();
                // These fresh lists are replaced right away. After this constructor, the
                // properties refer to the caller's own List instances, so changes made through
                // either side are seen by both.
                this.list_Ligne_AGNRectangularVegetation = new List<Ligne_GUID_rempl>();
                this.list_Ligne_AGNPolyVegetation = new List<Ligne_GUID_rempl>();
                this.list_Ligne_AGNPolyBuilding = new List<Ligne_GUID_rempl>();
                //remplissage des list<>
                this.list_Ligne_AGNGenericBuilding = list_Ligne_AGNGenericBuilding;
                // The lists are shared by reference, not copied.
                this.list_Ligne_AGNRectangularVegetation = list_Ligne_AGNRectangularVegetation;
                this.list_Ligne_AGNPolyVegetation = list_Ligne_AGNPolyVegetation;
                this.list_Ligne_AGNPolyBuilding = list_Ligne_AGNPolyBuilding;

            }
            public List<Ligne_GUID_rempl> list_Ligne_AGNGenericBuilding { get; set; }
            public List<Ligne_GUID_rempl> list_Ligne_AGNRectangularVegetation { get; set; }
            public List<Ligne_GUID_rempl> list_Ligne_AGNPolyVegetation { get; set; }
            public List<Ligne_GUID_rempl> list_Ligne_AGNPolyBuilding { get; set; }

            //methode prvée pour récupérer les objets GUID_rempl à partir d'un string
            private List<Ligne_GUID_rempl> GetListGuidfromString(string stg_Total)
            {
                // Parses lines of the form "Nom_source {GUID_source} / Nom_rempl {GUID_rempl}",
                // one pair per line. The text before the first "\n" is skipped, so the content
                // must start with a line break (the tag is followed by a newline). Input shorter
                // than 40 characters gives an empty list. Each pass moves index_debut to the "\n"
                // found after the third brace, so one entry is added per line until fewer than
                // three characters are left.
                List<Ligne_GUID_rempl> list_GUID = new List<Ligne_GUID_rempl>();

                //si la taille du paramètre de la methode est inférieur à 40 on arrète
                if (stg_Total.Length < 40)
                    return list_GUID;
                //la syntaxe de la methode GetListGuidfromString doit etre de la forme GUID_source NomSource GUID_rempl Nom_rempl
                //index de la prmière fin de ligne
                int index_debut = stg_Total.IndexOf("\n", 0);
                //debut de la boucle
                while (index_debut + 2 < stg_Total.Length)
                {
                    //déclaration des variables 
                    //variables pour Nom_source et Nom_rempl
                    string Nom_rempl = "", Nom_source = "";
                    //index de la première accolade {
                    int index_acroche1 = 0;
                    //index de la seconde accolad }
                    int index_acroche2 = 0;
                    //position de la première /
                    int index_sep = 0;
                    //index de la troisième accolade {
                    int index_acroche3 = 0;
                    //index de la quatrième accolade }
                    int index_acroche4 = 0;
                    //index de la seconde fin de ligne
                    int index_fin = 0;
                    //incremente de 1 l'index du premier retour à la ligen (car elle est au début de la ligne)
                    index_debut++;
                    //détermination des variables
                    //index1 : index de la première accolade
                    index_acroche1 = stg_Total.IndexOf("{", index_debut);
                    if (index_acroche1 == -1)
                        break;
                    //index2 : index de la seconde accolade
                    index_acroche2 = stg_Total.IndexOf("}", index_acroche1);
                    //index_sep : index de la première /
                    index_sep = stg_Total.IndexOf("/", index_acroche2);
                    //index3 : index de la troisième accolade
                    index_acroche3 = stg_Total.IndexOf("{", index_sep);
                    //index4 : index de la quatre4ème accolade
                    index_acroche4 = stg_Total.IndexOf("}", index_acroche3);
                    //index-fin : index de la seconde fin de ligne
                    index_fin = stg_Total.IndexOf("\n", index_acroche3);
                    //si on a bien trouvé la première accolade alors le Nom de la source existe 
                    if (index_acroche1 > index_debut)
                    {//renplissage de la variable Nom_source
                        // The name stops one character before "{", which is the separator space,
                        // and Trim removes any other padding. The GUID that follows is cut on the
                        // assumption that exactly one character sits between "}" and "/". For
                        // example, in "{ABC} / x {DEF}" the first brace is at 0 and the slash at
                        // 6, so the length is 6-0-3 = 3, which gives "ABC".
                        Nom_source = stg_Total.Substring(index_debut, index_acroche1 - index_debut - 1);
                        Nom_source = Nom_source.Trim();

                    }
                    //renplissage de la variable GUID_source
                    string GUID_Source = stg_Total.Substring(index_acroche1 + 1, index_sep - index_acroche1 - 3);
                    //si on a bien trouvé la troisième accolade alors le Nom du rempl existe 
                    if (index_acroche3 > index_sep)
                    {
                        //renplissage de la variable Nom_rempl
                        Nom_rempl = stg_Total.Substring(index_sep + 1, index_acroche3 - index_sep - 1);
                        // The replacement GUID is the text strictly between the third and fourth
                        // braces. For "{DEF}" at positions 10 and 14, that is Substring(11, 3),
                        // which gives "DEF".
                        Nom_rempl = Nom_rempl.Trim();

                    }
                    //renplissage de la variable GUID_rempl
                    string GUID_Rempl = stg_Total.Substring(index_acroche3 + 1, index_acroche4 - index_acroche3 - 1);
                    //création d'une ligne GUID_rempl
                    Ligne_GUID_rempl ligne_guid = new Ligne_GUID_rempl(GUID_Source, Nom_source, GUID_Rempl, Nom_rempl);
                    //ajout de ligne dans la list<>
                    list_GUID.Add(ligne_guid);
                    //passage à la ligne suivante
                    if (index_fin == -1)
                        break;
                    index_debut = index_fin;
                }
                // Entries are kept in file order, and duplicates are added as they appear.
                return list_GUID;
            }
            //methode pour charger les GUIDS de rempl à partir d'un fichier texte
            public void FromFile(string chem_fichier)
            {
                //initialisation des list<>
                list_Ligne_AGNGenericBuilding = new List<Ligne_GUID_rempl>();
                // All four lists are reset first, so a tag missing from the file leaves its list
                // empty rather than keeping earlier entries. The file is read in the system ANSI
                // code page (Encoding.Default), not UTF-8.
                list_Ligne_AGNRectangularVegetation = new List<Ligne_GUID_rempl>();
                list_Ligne_AGNPolyVegetation = new List<Ligne_GUID_rempl>();
                list_Ligne_AGNPolyBuilding = new List<Ligne_GUID_rempl>();
                //création d'un streamreader pour ouvrir le fichier à exporter
                System.IO.StreamReader srLigneFicfrom = new System.IO.StreamReader(chem_fichier, Encoding.Default);
                //lecture du fichier
                string stg_fichier = srLigneFicfrom.ReadToEnd();
                //fermeture du fichier
                srLigneFicfrom.Close();
                //récupération de la balise AGNGenericVegetation
                string stg_AGNGenericBuilding = xml_balise2string(stg_fichier, "AGNGenericBuilding");
                //récupération de la balise AGNRectangularVegetation
                string stg_AGNRectangularVegetation = xml_balise2string(stg_fichier, "AGNRectangularVegetation");
                //récupération de la balise AGNPolyVegetation
                string stg_AGNPolyVegetation = xml_balise2string(stg_fichier, "AGNPolyVegetation");
                //récupération de la balise AGNPolyBuilding
                string stg_AGNPolyBuilding = xml_balise2string(stg_fichier, "AGNPolyBuilding");
                //remplissage des list<>
                list_Ligne_AGNGenericBuilding = GetListGuidfromString(stg_AGNGenericBuilding);
                // Each list is filled independently, so the order of these four calls does not
                // matter.
                list_Ligne_AGNPolyBuilding = GetListGuidfromString(stg_AGNPolyBuilding);
                list_Ligne_AGNRectangularVegetation = GetListGuidfromString(stg_AGNRectangularVegetation);
                list_Ligne_AGNPolyVegetation = GetListGuidfromString(stg_AGNPolyVegetation);
            }
            //methode privée pour récupérer une string entre balise (premier niveau de récurison inferieur à 2 caractères
            private string xml_balise2string(string stgAtrier, string balise)
            {
                // Only the first "<balise>" ... "</balise>" pair is read, and the tag must be
                // written exactly, with no attributes. The +2 skips "<" and ">". For
                // "AGNPolyBuilding" (19 characters), the content starts 21 characters after
                // the opening "<". If either tag is absent, the result is an empty string, and
                // GetListGuidfromString then returns an empty list.
                int index_debut = 0;
                int index_fin = 0;
                string stg_Resultat = "";
                //premier index de la balise de début
                index_debut = stgAtrier.IndexOf("<" + balise + ">", index_debut);
                //premier index de la balise de fin
                if (index_debut != -1)
                    index_fin = stgAtrier.IndexOf("</" + balise + ">", index_debut);
                //si les deux index ont des valeurs
                if (index_debut != -1 && index_fin != -1)
                {
                    //on incrémente le début de la longueur de la balise du début + 2 (<>)
                    index_debut = index_debut + balise.Length + 2;
                    //on récupère le contenu de la balise grace aux index
                    stg_Resultat = stgAtrier.Substring(index_debut, (index_fin - index_debut));
                }
                // Line breaks inside the tag are kept, which is what GetListGuidfromString relies
                // on to split the entries.
                return stg_Resultat;
            }
        }
        //objet ligne GUID_rempl
        public class Ligne_GUID_rempl
        {
            public Ligne_GUID_rempl(string GUID_source, string Nom_source, string GUID_rempl, string Nom_rempl)
            {
                //remplissage de la variable GUID_source
                this.GUID_source = GUID_source;
                //remplissage de la variable Nom_source
                this.Nom_source = Nom_source;
                //remplissage de la variable GUID_rempl
                this.GUID_rempl = GUID_rempl;
                //remplissage de la variable Nom_rempl
                this.Nom_rempl = Nom_rempl;
            }
            //variable contenant le Nom source
            public string Nom_source { get; set; }
            //variable contenant le GUID source
            public string GUID_source { get; set; }
            //variable contenant le Nom rempl
            public string Nom_rempl { get; set; }
            //contenant le GUID rempl
            public string GUID_rempl { get; set; }
        }
        #endregion
        #region objet GUID_color
        public class Ligne_GUID_color
        {
            public Ligne_GUID_color() { }
            public Ligne_GUID_color(List<String> list_GUID, int Red, int Green, int Blue)
            {
                // The list passed in is stored by reference, so the new list created on the line
                // above is discarded.
                this.list_GUID = new List<string>();
                this.list_GUID = list_GUID;
                // Color.FromArgb(r, g, b) sets alpha to 255. Each component must be 0 to 255, or
                // it throws ArgumentException.
                this.Color = Color.FromArgb(Red, Green, Blue);
            }
            public Ligne_GUID_color(List<String> list_GUID, System.Drawing.Color _Color)
            {
                // The caller's list is shared here as well, not copied.
                this.list_GUID = new List<string>();
                this.list_GUID = list_GUID;
                this.Color = _Color;
            }
            public List<String> list_GUID { get; set; }
            public System.Drawing.Color Color { get; set; }

        }
        public partial class GUID_color
        {
            //methode privée pour récupérer les index de LSystemBlock (2ème niveau de récurison)
            private List<AGN_zenreza_Tool.index_balise> list_balises(string stg_inter_balise, string balise)
            {
                //index de recherche
                int index_recherche = 0;
                //index de sauvegarde
                List<AGN_zenreza_Tool.index_balise> list_iblise = new List<AGN_zenreza_Tool.index_balise>();
                //création d'un objet index_appbalise
                AGN_zenreza_Tool.index_balise iblise = new AGN_zenreza_Tool.index_balise();
                //boucle tant qu'il existe des index
                while (iblise.index_next != -1)
                {
                    //appel de la methode balise2index pour remplir les int de objet iblise
                    iblise = balise2index(stg_inter_balise, balise, index_recherche);
                    //on enregistre les index localement
                    list_iblise.Add(iblise);
                    //l'index début de recherche est converti en index de fin de la recherche precedente
                    index_recherche = iblise.index_fin;

                }
                // The loop condition is tested after each entry is added, so the last block (whose
                // index_next is -1) is in the list. The next search resumes from the previous
                // index_fin.
                return list_iblise;
            }
            //methode privée pour récupérer une chaine de caractère à partir de ses index début et fin
            private string index2string(string stgAtrier, int index_debut, int index_fin)
            {

                //methode de récupération de la chaine de caractère
                //paramètre de la méthode Substring (indétermine) (index début, longueur)
                //on récupère le contenu de la balise grace aux index et méthode Substring
                string stg_element = stgAtrier.Substring(index_debut, (index_fin - index_debut));
                return stg_element;
            }

            //methode privée pour récupérer une string entre balise (premier niveau de récurison inferieur à 2 caractères
            private string balise2string(string stgAtrier, string balise)
            {
                // Returns an empty string when the opening tag is absent. Only the first
                // occurrence is read.
                int index_debut = 0;
                int index_fin = 0;
                string stg_Resultat = "";
                //premier index de la balise de début
                index_debut = stgAtrier.IndexOf("<" + balise, index_debut);
                if (index_debut != -1)
                {
                    //premier index de la balise de fin
                    index_fin = stgAtrier.IndexOf("</" + balise + ">", index_debut);
                    //on incrémente le début de la longueur de la balise du début + 2 (<>)
                    index_debut = index_debut + balise.Length + 2;
                    //on récupère le contenu de la balise grace aux index
                    stg_Resultat = stgAtrier.Substring(index_debut, (index_fin - index_debut));
                }
                return stg_Resultat;
            }
            //methode privée pour récupérer un index de balise
            private AGN_zenreza_Tool.index_balise balise2index(string stgAtrier, string balise, int index_recherche)
            {
                // The search for the closing tag starts at the opening tag, and the search for the
                // next opening tag starts at the closing tag. This way, a nested tag of the same
                // name inside the current block is never taken as the next one. The "<" + balise
                // search also matches tags that have attributes, or a longer name with the same
                // prefix.
                AGN_zenreza_Tool.index_balise index = new AGN_zenreza_Tool.index_balise();
                index.nom = balise;
                //premier index de la balise de début
                index.index_debut = stgAtrier.IndexOf("<" + balise, index_recherche);
                //premier index de la balise de fin
                index.index_fin = stgAtrier.IndexOf("</" + balise + ">", index.index_debut);
                //premier index de la balise de début suivante balise
                index.index_next = stgAtrier.IndexOf("<" + balise, index.index_fin);
                return index;
            }


        }
        #endregion
        #endregion
        #region evennements Guid
        /// <summary>
        /// Each picker button first points list_Guid_en_cours and the two txtB_*_en_cours fields at
        /// its own list and text boxes, and only then opens frm_guid_lst. These fields must be set
        /// before ShowDialog, which blocks until the picker closes. For PolyBuilding, slot 1 holds
        /// the Region list and slot 2 the Extrusion list, and slot 1 is shown.
        /// </summary>
        private void btn_Guid_PolyBuilding_dest_01_Click(object sender, EventArgs e)
        {
            //mise à jour des list_fichier_en_cours et txt_fichier_en_cours pour la listView
            //guids polyBuilding
            list_Guid_en_cours[1] = list_PolyBuilding_Region;
            list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_dest_01;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_Guid_dest_01;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[1]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyBuilding_source_02_Click(object sender, EventArgs e)
        {
            //mise à jour des list_fichier_en_cours et txt_fichier_en_cours pour la listView
            //guids polyBuilding
            list_Guid_en_cours[1] = list_PolyBuilding_Region;
            list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_source_02;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_Guid_source_02;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[1]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyBuilding_dest_02_Click(object sender, EventArgs e)
        {
            //mise à jour des list_fichier_en_cours et txt_fichier_en_cours pour la listView
            //guids polyBuilding
            list_Guid_en_cours[1] = list_PolyBuilding_Region;
            list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_dest_02;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_Guid_dest_02;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[1]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyBuilding_source_03_Click(object sender, EventArgs e)
        {
            //mise à jour des list_fichier_en_cours et txt_fichier_en_cours pour la listView
            //guids polyBuilding
            list_Guid_en_cours[1] = list_PolyBuilding_Region;
            list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_source_03;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_Guid_source_03;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[1]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyBuilding_dest_03_Click(object sender, EventArgs e)
        {
            //mise à jour des list_fichier_en_cours et txt_fichier_en_cours pour la listView
            //guids polyBuilding
            list_Guid_en_cours[1] = list_PolyBuilding_Region;
            list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_dest_03;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_Guid_dest_03;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[1]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyBuilding_source_04_Click(object sender, EventArgs e)
        {
            //mise à jour des list_fichier_en_cours et txt_fichier_en_cours pour la listView
            //guids polyBuilding
            list_Guid_en_cours[1] = list_PolyBuilding_Region;
            list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_source_04;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_Guid_source_04;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[1]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyBuilding_dest_04_Click(object sender, EventArgs e)
        {
            //mise à jour des list_fichier_en_cours et txt_fichier_en_cours pour la listView
            //guids polyBuilding
            list_Guid_en_cours[1] = list_PolyBuilding_Region;
            list_Guid_en_cours[2] = list_PolyBuilding_Extrusion;
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyBuilding_Nom_dest_04;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyBuilding_Guid_dest_04;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[1]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        /// <summary>
        /// Only this PolyVeget button fills slots 0 to 2 with the vegetation lists, and slot 0
        /// (Grouping) is shown.
        /// </summary>
        private void btn_Guid_PolyVeget_Defaut_Click(object sender, EventArgs e)
        {
            //mise à jour des list_fichier_en_cours et txt_fichier_en_cours pour la listView
            //guids polyVeget
            list_Guid_en_cours[0] = list_Vegetaux_Grouping;
            list_Guid_en_cours[1] = list_Vegetaux_Region;
            list_Guid_en_cours[2] = list_Vegetaux_Model;
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_Defaut;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_guid_Defaut;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        /// <summary>
        /// This handler and the other PolyVeget and RectVeget handlers below leave
        /// list_Guid_en_cours unchanged. They show whatever slot 0 was last set to by another
        /// button.
        /// </summary>
        private void btn_Guid_PolyVeget_source_01_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_source_01;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_Guid_source_01;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyVeget_dest_01_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_dest_01;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_Guid_dest_01;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyVeget_source_02_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_source_02;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_Guid_source_02;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyVeget_dest_02_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_dest_02;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_Guid_dest_02;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyVeget_source_03_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_source_03;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_Guid_source_03;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyVeget_dest_03_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_dest_03;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_Guid_dest_03;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyVeget_source_04_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_source_04;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_Guid_source_04;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_PolyVeget_dest_04_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_PolyVeget_Nom_dest_04;
            txtB_Guid_Guid_en_cours = txtB_Guid_PolyVeget_Guid_dest_04;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        /// <summary>
        /// The RectVeget buttons also reuse slot 0 as it was last set. No RectVeget list is
        /// assigned here.
        /// </summary>
        private void btn_Guid_RectVeget_Defaut_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_Defaut;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_guid_Defaut;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_RectVeget_source_01_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_source_01;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_Guid_source_01;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_RectVeget_dest_01_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_dest_01;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_Guid_dest_01;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_RectVeget_source_02_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_source_02;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_Guid_source_02;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_RectVeget_dest_02_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_dest_02;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_Guid_dest_02;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_RectVeget_source_03_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_source_03;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_Guid_source_03;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_RectVeget_dest_03_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_dest_03;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_Guid_dest_03;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_RectVeget_source_04_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_source_04;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_Guid_source_04;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }
        private void btn_Guid_RectVeget_dest_04_Click(object sender, EventArgs e)
        {
            //textBox source
            txtB_Guid_Nom_en_cours = txtB_Guid_RectVeget_Nom_dest_04;
            txtB_Guid_Guid_en_cours = txtB_Guid_RectVeget_Guid_dest_04;
            //guids en cours
            Maj_listV_Guid(list_Guid_en_cours[0]);
            //affichage de form_guid_lst
            frm_guid_lst.ShowDialog();
        }

        #endregion

        #region evennements
        /// <summary>
        /// Tab 0 is the tile folder, tab 1 the converted folder, and tab 2 the merge folder.
        /// Automatic conversion is enabled only on tab 0. Any other index leaves rep_en_cours as it
        /// was.
        /// </summary>
        private void tabControl_Dossier_SelectedIndexChanged(object sender, EventArgs e)
        {
            //dossier en cours : DALLE
            if (tabControl_Dossier.SelectedIndex == 0)
            {
                rep_en_cours = rep_dalle;
                MAJ_dossiers_conv(rep_en_cours);
                MAJ_fichiers_conv(rep_en_cours);
                btn_Convert_auto.Enabled = true;
            }
            //dossier en cours : CONVERTIS
            if (tabControl_Dossier.SelectedIndex == 1)
            {
                rep_en_cours = rep_convert;
                MAJ_dossiers_conv(rep_en_cours);
                MAJ_fichiers_conv(rep_en_cours);
                btn_Convert_auto.Enabled = false;
            }
            //dossier en cours : MIXER
            if (tabControl_Dossier.SelectedIndex == 2)
            {
                rep_en_cours = rep_merge;
                MAJ_dossiers_conv(rep_en_cours);
                MAJ_fichiers_conv(rep_en_cours);
                btn_Convert_auto.Enabled = false;
            }
        }
        private void btn_Convert_auto_MouseDown(object sender, MouseEventArgs e)
        {
            // Right-clicking opens the folder in the shell's file browser. Process.Start on a
            // directory path opens it rather than running it.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                System.Diagnostics.Process.Start(appPath + "\\" + rep_convert);
        }
        private void btn_mixage_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                System.Diagnostics.Process.Start(appPath + "\\" + rep_merge);
        }
        private void chkListB_Fichiers_Conv_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck is raised before CheckedItems changes. That is why the count is increased
            // by one for the item being checked. When an item is unchecked, the old count still
            // includes it.
            int selection = chkListB_Fichiers_Conv.CheckedItems.Count;
            if (e.NewValue == CheckState.Checked)
                lbl_nb_fichiers.Text = (selection + 1) + " / " + chkListB_Fichiers_Conv.Items.Count + " Fichiers.";
            else
                lbl_nb_fichiers.Text = (selection) + " / " + chkListB_Fichiers_Conv.Items.Count + " Fichiers.";
        }
        private void chkListB_Fichiers_Mixage_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Same reason as above: CheckedItems does not yet reflect this change.
            int selection = chkListB_Fichiers_Mixage.CheckedItems.Count;
            if (e.NewValue == CheckState.Checked)
                lbl_nb_fichiers_mix.Text = (selection + 1) + " / " + chkListB_Fichiers_Mixage.Items.Count + " Fichiers.";
            else
                lbl_nb_fichiers_mix.Text = (selection) + " / " + chkListB_Fichiers_Mixage.Items.Count + " Fichiers.";
        }
        #region pour form about
        private void btn_about_Click(object sender, EventArgs e)
        {
            frm_about.ShowDialog();
        }
        #endregion
        #region pour ouvrir/fermer le parametre FS9
        private void btn_parametres_FS9_Click(object sender, EventArgs e)
        {
            // frm_prefFS9_open toggles between hiding and showing the form, so the flag must stay
            // in step with the form's real visibility.
            if (frm_prefFS9_open)
            {
                frm_prefFS9.Hide();
                frm_prefFS9_open = false;
            }
            else
            {
                frm_prefFS9_open = true;
                // The FS9 form opens to the right of the main form, beyond the width of frm_pref,
                // with a 24-pixel gap. This keeps it from covering the preference form.
                frm_prefFS9.Location = new Point(this.Location.X + (this.Width) + frm_pref.Width + 24, this.Location.Y);
                frm_prefFS9.Show();
            }
        }
        #endregion
        #region save_file
        //boton de sauvegarde
        private void button1_Click(object sender, EventArgs e)
        {
            //cette methode sauvegarde les proprietes des text boxs
            //chemin complet du fichier sauvegarde
            string source = appPath + "\\collection.txt";
            //creation d'un stream de type "fichier texte"
            StreamWriter srLigneFicTo = new StreamWriter(source);
            //methode de recurcivité
            Parcourir_Ctrl(this, srLigneFicTo);
            // The sections are separated by "*" in this fixed order: this, frm_pref, frm_prefFS9,
            // frm_Groupe01, frm_guid_lst, tabCtrl_principale. button2_Click_1 reads the files
            // numbered 0 to 5 in the same order, so adding, removing or reordering a section here
            // must be matched there.
            srLigneFicTo.Write("*");
            Parcourir_Ctrl(frm_pref, srLigneFicTo);
            srLigneFicTo.Write("*");
            Parcourir_Ctrl(frm_prefFS9, srLigneFicTo);
            srLigneFicTo.Write("*");
            Parcourir_Ctrl(frm_Groupe01, srLigneFicTo);
            srLigneFicTo.Write("*");
            Parcourir_Ctrl(frm_guid_lst, srLigneFicTo);
            srLigneFicTo.Write("*");
            Parcourir_Ctrl_simple(tabCtrl_principale, srLigneFicTo);
            srLigneFicTo.Write("*");
            // This single "\n" splits the file into two lines. The first line holds control values
            // and the second holds tooltips, and the restore reads exactly two lines.
            srLigneFicTo.Write("\n");
            Parcourir_Ctrl_for_tooltip(this, srLigneFicTo);
            srLigneFicTo.Write("*");
            Parcourir_Ctrl_for_tooltip(frm_pref, srLigneFicTo);
            srLigneFicTo.Write("*");
            // The writer is opened with the default (overwrite) mode, so each save replaces the
            // whole previous file.
            srLigneFicTo.Close();
            srLigneFicTo.Dispose();
        }
        private void button2_Click_1(object sender, EventArgs e)
        {
            string collection = appPath + "\\collection.txt";
            string collectionTemp = appPath + "\\collection.temp";
            string collection0 = appPath + "\\collection0.temp";
            string collection1 = appPath + "\\collection1.temp";
            string collection2 = appPath + "\\collection2.temp";
            string collection3 = appPath + "\\collection3.temp";
            string collection4 = appPath + "\\collection4.temp";
            string collection5 = appPath + "\\collection5.temp";
            string tooltip = appPath + "\\tooltip.temp";
            string tooltip0 = appPath + "\\tooltip0.temp";
            string tooltip1 = appPath + "\\tooltip1.temp";
            // Restoring expects collection.txt from a previous save. The numbered temp files are
            // then read in the order the sections were written: 0 for this form, 1 for frm_pref, 2
            // for frm_prefFS9, 3 for the group forms, 4 for frm_guid_lst and 5 for the tab
            // control. On the tooltip line, tooltip0 and tooltip1 follow the same pattern.
            StreamReader srReadFile = new StreamReader(collection);
            string stline = srReadFile.ReadLine();
            SeparateByline(stline, collectionTemp, "|", "*");
            stline = srReadFile.ReadLine();
            SeparateByline(stline, tooltip, "|", "*");
            srReadFile.Close();
            srReadFile.Dispose();
            //remplissage des controles avec les valeurs enregistrées
            srReadFile = new StreamReader(tooltip);
            Remplir_Ctrl_for_tooltip(this, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
            srReadFile = new StreamReader(collection0);
            Remplir_Ctrl(this, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
            srReadFile = new StreamReader(collection1);
            Remplir_Ctrl(frm_pref, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
            srReadFile = new StreamReader(collection2);
            Remplir_Ctrl(frm_prefFS9, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
            srReadFile = new StreamReader(collection3);
            Remplir_Ctrl(frm_Groupe01, srReadFile);
            srReadFile.Close();

            // collection3 is read a second time so that frm_Groupe02 receives the same saved
            // values as frm_Groupe01. No separate section exists for it.
            srReadFile = new StreamReader(collection3);
            Remplir_Ctrl(frm_Groupe02, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
            srReadFile = new StreamReader(collection4);
            Remplir_Ctrl(frm_guid_lst, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
            srReadFile = new StreamReader(collection5);
            Remplir_Ctrl_simple(tabCtrl_principale, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
            srReadFile = new StreamReader(tooltip0);
            Remplir_Ctrl_for_tooltip(this, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
            srReadFile = new StreamReader(tooltip1);
            Remplir_Ctrl_for_tooltip(frm_pref, srReadFile);
            srReadFile.Close();
            srReadFile.Dispose();
        }
        #endregion
        #endregion
        /// <summary>
        /// The numeric keypad moves the selection to a neighbouring tile. 8 and 2 shift the tile
        /// centre by one cote_Lat north or south, and 4 and 6 shift it by one cote_Long west or
        /// east. Any other key leaves dd_new equal to the current tile, so the current item is
        /// selected again.
        /// </summary>
        private void tabCtrl_principale_KeyDown(object sender, KeyEventArgs e)
        {
            //Onglet convertir
            if (tabCtrl_principale.SelectedIndex == 0 && chkListB_Fichiers_Conv.SelectedItem != null)
            {
                string dallesource = chkListB_Fichiers_Conv.SelectedItem.ToString();
                GalsaLin.AGN_location dd_source = new GalsaLin.AGN_location(dallesource);
                GalsaLin.AGN_location dd_new = new GalsaLin.AGN_location(dallesource);
                if (e.KeyCode == Keys.NumPad8)
                    dd_new = new GalsaLin.AGN_location(dd_source.GetCentre_latitude().Decimal + cote_Lat, dd_source.GetCentre_longitude().Decimal);

                if (e.KeyCode == Keys.NumPad2)
                    dd_new = new GalsaLin.AGN_location(dd_source.GetCentre_latitude().Decimal - cote_Lat, dd_source.GetCentre_longitude().Decimal);

                if (e.KeyCode == Keys.NumPad4)
                    dd_new = new GalsaLin.AGN_location(dd_source.GetCentre_latitude().Decimal, dd_source.GetCentre_longitude().Decimal - cote_Long);

                if (e.KeyCode == Keys.NumPad6)
                    dd_new = new GalsaLin.AGN_location(dd_source.GetCentre_latitude().Decimal, dd_source.GetCentre_longitude().Decimal + cote_Long);

                // Selects the item whose text contains the new tile number. If several match, the
                // last one wins. If none matches, such as at the edge of the loaded set, the
                // selection stays where it was.
                for (int i = 0; i < chkListB_Fichiers_Conv.Items.Count; i++)
                {
                    if (chkListB_Fichiers_Conv.Items[i].ToString().IndexOf(dd_new.numDalletostring()) != -1)
                        chkListB_Fichiers_Conv.SelectedItem = chkListB_Fichiers_Conv.Items[i];
                }
            }
            // The merge tab uses the same neighbour stepping on its own list.
            if (tabCtrl_principale.SelectedIndex == 1 && chkListB_Fichiers_Mixage.SelectedItem != null)
            {
                string dallesource = chkListB_Fichiers_Mixage.SelectedItem.ToString();
                GalsaLin.AGN_location dd_source = new GalsaLin.AGN_location(dallesource);
                GalsaLin.AGN_location dd_new = new GalsaLin.AGN_location(dallesource);
                if (e.KeyCode == Keys.NumPad8)
                    dd_new = new GalsaLin.AGN_location(dd_source.GetCentre_latitude().Decimal + cote_Lat, dd_source.GetCentre_longitude().Decimal);

                if (e.KeyCode == Keys.NumPad2)
                    dd_new = new GalsaLin.AGN_location(dd_source.GetCentre_latitude().Decimal - cote_Lat, dd_source.GetCentre_longitude().Decimal);

                if (e.KeyCode == Keys.NumPad4)
                    dd_new = new GalsaLin.AGN_location(dd_source.GetCentre_latitude().Decimal, dd_source.GetCentre_longitude().Decimal - cote_Long);

                if (e.KeyCode == Keys.NumPad6)
                    dd_new = new GalsaLin.AGN_location(dd_source.GetCentre_latitude().Decimal, dd_source.GetCentre_longitude().Decimal + cote_Long);

                for (int i = 0; i < chkListB_Fichiers_Mixage.Items.Count; i++)
                {
                    if (chkListB_Fichiers_Mixage.Items[i].ToString().IndexOf(dd_new.numDalletostring()) != -1)
                        chkListB_Fichiers_Mixage.SelectedItem = chkListB_Fichiers_Mixage.Items[i];
                }
            }
        }
    }
}
