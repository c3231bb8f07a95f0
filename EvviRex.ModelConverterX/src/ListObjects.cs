using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Lists the loaded objects by name; selecting one asks the main window to show it.
    /// </summary>
    public partial class ListObjects : Form, ReceiveObjectListChanged
    {
        public delegate void ObjectChangeHandler(int index);
        public event ObjectChangeHandler OnObjectChange;

        public ListObjects(List<ObjectModel> objects)
        {
            InitializeComponent();
            UpdateList(objects);
            EventDistributor.Instance.RegisterComponent(this);
        }

        public void OnObjectListChanged(List<ObjectModel> objects)
        {
            UpdateList(objects);
        }

        /// <summary>
        /// A null list empties the form. The rows keep the order of the list, so a row's index
        /// is the object's index.
        /// </summary>
        public void UpdateList(List<ObjectModel> objects)
        {
            lstObjects.Items.Clear();
            if (objects != null)
            {
                foreach (ObjectModel obj in objects)
                {
                    lstObjects.Items.Add(obj.Name);
                }
            }
        }

        private void lstObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstObjects.SelectedIndex != -1 && OnObjectChange != null)
            {
                OnObjectChange(lstObjects.SelectedIndex);
            }
        }

        private void ListObjects_FormClosing(object sender, FormClosingEventArgs e)
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }
    }
}
