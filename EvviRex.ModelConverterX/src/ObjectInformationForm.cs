using System;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Shows the current object's name, GUID, size, LOD statistics, materials, textures,
    /// attached objects and animation, and follows the object the main window shows.
    /// </summary>
    public partial class ObjectInformationForm : Form, ReceiveObjectChanged
    {
        public ObjectInformationForm(ObjectModel obj)
        {
            InitializeComponent();
            SetObject(obj);
            // Registered after the first fill, so the list already shows the object before any
            // change message arrives.
            EventDistributor.Instance.RegisterComponent(this);
        }

        public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
        {
            // View settings and animation steps leave the figures as they are.
            if (level < ObjectChangeLevel.ViewSettings)
            {
                SetObject(obj);
            }
        }

        public void SetObject(ObjectModel obj)
        {
            // Clearing before the null check means a null object leaves an empty list, not the
            // previous object's rows.
            lstInfo.Items.Clear();
            if (obj == null)
            {
                return;
            }
            AddInfo("Name", obj.Name);
            AddInfo("GUID", obj.GUID.ToString());
            AddInfo("File", obj.FilePath);
            BoundingBox box = obj.GetBoundingBox();
            // Each figure is max minus min of the bounding box. For example, min.x -2 and max.x
            // 3.127 gives 5.13 m, because "0.##" keeps at most two decimals.
            AddInfo("Size (x, y, z)", string.Format("{0:0.##} x {1:0.##} x {2:0.##} m", box.max.x - box.min.x, box.max.y - box.min.y, box.max.z - box.min.z));
            AddInfo("Radius", string.Format("{0:0.##} m", obj.GetRadius()));
            ObjectStatistics stats = obj.GetStatistics();
            foreach (StatisticsLOD lod in stats.LOD)
            {
                // One row per LOD, in the order the statistics list them.
                AddInfo("LOD " + lod.Value, string.Format("{0} triangles, {1} vertices, {2} drawcalls", lod.Triangles, lod.Vertices, lod.DrawCalls));
            }
            AddInfo("Materials", obj.MaterialList.Count.ToString());
            foreach (string texture in obj.TextureList)
            {
                AddInfo("Texture", texture);
            }
            AddInfo("Attached objects", obj.AttachedObjectList.Count.ToString());
            AddInfo("Animation length", obj.HasAnimation() ? obj.GetAnimationLength().ToString() : "no animation");
        }

        private void AddInfo(string property, string value)
        {
            ListViewItem item = new ListViewItem(property);
            item.SubItems.Add(value);
            lstInfo.Items.Add(item);
        }

        private void ObjectInformationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The distributor holds the form only weakly, so without this a closed form would keep
            // getting OnObjectChanged and refilling a disposed list until it is collected.
            EventDistributor.Instance.UnRegisterComponent(this);
        }
    }
}
