using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Text;

namespace KML_Zenreza
{
    /// <summary>
    /// A point of a KML file: longitude, latitude and altitude.
    /// </summary>
    public class Kml_point
    {
        private readonly string kml;

        public Kml_point(double longitude, double latitude, double altitude)
        {
            // The invariant culture keeps '.' as the decimal mark, because ',' separates the three
            // values: (2.5, 48.75, 0) gives "2.5,48.75,0".
            kml = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", longitude, latitude, altitude);
        }

        public string toTxt()
        {
            return kml;
        }
    }

    /// <summary>
    /// The points of a ring or a line.
    /// </summary>
    public class Kml_coordinates
    {
        private readonly List<Kml_point> points;

        public Kml_coordinates(List<Kml_point> points)
        {
            this.points = points;
        }

        public string toTxt()
        {
            // KML separates tuples with whitespace, so points are joined with single spaces.
            return "<coordinates>" + string.Join(" ", points.ConvertAll(point => point.toTxt())) + "</coordinates>";
        }
    }

    /// <summary>
    /// A named place: a polygon (its first ring the outline, the others holes) or a point.
    /// </summary>
    public class Placemark
    {
        private readonly string entete;
        private readonly string geometrie;

        public Placemark(string name, int visibility, string styleUrl, List<Kml_coordinates> coordinates, int tessellate, string geometry)
        {
            entete = Entete(name, visibility, styleUrl);
            // The geometry argument is used as the element name. Tessellate is written as the
            // integer given.
            StringBuilder kml = new StringBuilder("<" + geometry + "><tessellate>" + tessellate + "</tessellate>");
            for (int i = 0; i < coordinates.Count; i++)
            {
                // Only the first ring is written as the outline. Every later ring becomes a hole.
                string bord = i == 0 ? "outerBoundaryIs" : "innerBoundaryIs";
                kml.Append("<" + bord + "><LinearRing>" + coordinates[i].toTxt() + "</LinearRing></" + bord + ">");
            }
            geometrie = kml.Append("</" + geometry + ">").ToString();
        }

        public Placemark(string name, int visibility, string styleUrl, Kml_point point)
        {
            entete = Entete(name, visibility, styleUrl);
            geometrie = "<Point><coordinates>" + point.toTxt() + "</coordinates></Point>";
        }

        private static string Entete(string name, int visibility, string styleUrl)
        {
            // The name is escaped so characters such as '&' or '<' keep the XML well-formed. This
            // header leaves Placemark open, and toTxt closes it.
            return "<Placemark><name>" + SecurityElement.Escape(name) + "</name><visibility>" + visibility + "</visibility><styleUrl>" + styleUrl + "</styleUrl>";
        }

        public string toTxt()
        {
            return entete + geometrie + "</Placemark>\r\n";
        }
    }

    /// <summary>
    /// A style of icons, labels, lines and polygons; colours are aabbggrr, an empty one is left out.
    /// </summary>
    public class Style
    {
        private readonly string kml;

        public Style(string id, float iconScale, float labelScale, string iconColor, string lineColor, string polyColor, string labelColor, int iconHeading, int lineWidth, string iconHref)
        {
            // The invariant culture writes scales with '.'. An empty colour or icon href omits its
            // element entirely.
            kml = string.Format(CultureInfo.InvariantCulture,
                "<Style id=\"{0}\"><IconStyle>{1}<scale>{2}</scale><heading>{3}</heading>{4}</IconStyle><LabelStyle>{5}<scale>{6}</scale></LabelStyle><LineStyle>{7}<width>{8}</width></LineStyle><PolyStyle>{9}</PolyStyle></Style>\r\n",
                id, Couleur(iconColor), iconScale, iconHeading, iconHref.Length > 0 ? "<Icon><href>" + iconHref + "</href></Icon>" : "",
                Couleur(labelColor), labelScale, Couleur(lineColor), lineWidth, Couleur(polyColor));
        }

        private static string Couleur(string couleur)
        {
            return couleur.Length > 0 ? "<color>" + couleur + "</color>" : "";
        }

        public string toTxt()
        {
            return kml;
        }
    }

    /// <summary>
    /// The styles of a place when shown normally and when highlighted.
    /// </summary>
    public class StyleMap
    {
        private readonly string kml;

        public StyleMap(string id, string normalStyleUrl, string highlightStyleUrl)
        {
            kml = "<StyleMap id=\"" + id + "\"><Pair><key>normal</key><styleUrl>" + normalStyleUrl + "</styleUrl></Pair><Pair><key>highlight</key><styleUrl>" + highlightStyleUrl + "</styleUrl></Pair></StyleMap>\r\n";
        }

        public string toTxt()
        {
            return kml;
        }
    }

    /// <summary>
    /// A folder of places.
    /// </summary>
    public class Folder
    {
        private readonly string kml;

        public Folder(string name, int open, int visibility, List<Placemark> placemarks)
        {
            // The text is built once here, so placemarks added to the list afterwards are not
            // included.
            kml = Dossier(name, open, visibility, string.Concat(placemarks.ConvertAll(placemark => placemark.toTxt())));
        }

        public string toTxt()
        {
            return kml;
        }

        internal static string Dossier(string name, int open, int visibility, string contenu)
        {
            return "<Folder><name>" + SecurityElement.Escape(name) + "</name><open>" + open + "</open><visibility>" + visibility + "</visibility>\r\n" + contenu + "</Folder>\r\n";
        }
    }

    /// <summary>
    /// A folder of folders.
    /// </summary>
    public class Folder_Parent
    {
        private readonly string kml;

        /// <summary>
        /// Visibility comes before open here, the reverse of Folder's constructor.
        /// </summary>
        public Folder_Parent(string name, int visibility, int open, List<Folder> folders)
        {
            kml = Folder.Dossier(name, open, visibility, string.Concat(folders.ConvertAll(folder => folder.toTxt())));
        }

        public string toTxt()
        {
            return kml;
        }
    }

    /// <summary>
    /// A whole KML file: its styles and its folders.
    /// </summary>
    public class Document
    {
        private readonly string kml;

        public Document(string name, int open, List<Style> styles, List<StyleMap> styleMaps, List<Folder_Parent> folders)
        {
            // Styles and style maps are written before the folders, all inside a single Document
            // element.
            kml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<kml xmlns=\"http://www.opengis.net/kml/2.2\">\r\n<Document><name>" + SecurityElement.Escape(name) + "</name><open>" + open + "</open>\r\n"
                + string.Concat(styles.ConvertAll(style => style.toTxt())) + string.Concat(styleMaps.ConvertAll(map => map.toTxt()))
                + string.Concat(folders.ConvertAll(folder => folder.toTxt())) + "</Document>\r\n</kml>\r\n";
        }

        /// <summary>
        /// The text of the KML file.
        /// </summary>
        public string toTxt()
        {
            return kml;
        }
    }
}
