using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectRenderer;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// The renderer and the effects editor change the stored renderer settings and talk through the
    /// one event distributor, so their tests run alone, after the parallel ones.
    /// </summary>
    [CollectionDefinition("Renderer", DisableParallelization = true)]
    public class RendererCollection
    {
    }

    [Collection("Renderer")]
    public class RendererTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder; Dispose deletes it together with the images.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-renderer-" + Guid.NewGuid().ToString("N"));
        private readonly Form host = new Form();
        private readonly Renderer3DControl control = new Renderer3DControl();
        private readonly Sender sender = new Sender();
        private readonly List<string> log = new List<string>();
        private readonly LogReceiver receiver;

        /// <summary>
        /// Sends models to the renderer the way the programs do, through the event distributor.
        /// </summary>
        private class Sender : TransmitObjectChanged
        {
            public event ObjectChanged ObjectChanged;

            public void Send(ObjectChangeLevel level, ObjectModel obj)
            {
                // Raising an event with no handler attached throws, so Send is used only after the
                // sender is registered.
                ObjectChanged(level, obj, this, "test");
            }
        }

        private class LogReceiver : ReceiveEventLogMessage
        {
            private readonly List<string> log;

            public LogReceiver(List<string> log)
            {
                this.log = log;
            }

            public void OnEventLogMessage(string message, string sender, DateTime time, EventLogLevel level)
            {
                log.Add(level + " " + message);
            }
        }

        public RendererTests()
        {
            Directory.CreateDirectory(dir);
            // These settings are stored and outlive a test, so each test resets them first:
            // textured, free rotation, grid on, normals and bounding box off. The toggle test
            // counts on these starting values.
            Renderer3DSettings settings = new Renderer3DSettings();
            settings.RenderMode = RenderMode.Textured;
            settings.ViewMode = ViewMode.FreeRotate;
            settings.ShowGrid = true;
            settings.ShowNormals = false;
            settings.ShowBoundingBox = false;
            host.ClientSize = new Size(320, 240);
            control.Dock = DockStyle.Fill;
            host.Controls.Add(control);
            host.Show();
            // Pumping the pending messages lets the shown form lay out and create the control's
            // window before models arrive and images are saved.
            Application.DoEvents();
            receiver = new LogReceiver(log);
            EventDistributor.Instance.RegisterComponent(sender);
            EventDistributor.Instance.RegisterComponent(receiver);
        }

        public void Dispose()
        {
            EventDistributor.Instance.UnRegisterComponent(sender);
            EventDistributor.Instance.UnRegisterComponent(receiver);
            // The distributor is one shared instance, so every component is taken off it, the
            // control included. Otherwise a later test's models would still reach this closed
            // control.
            EventDistributor.Instance.UnRegisterComponent(control);
            host.Close();
            host.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A private field of the object, declared by its class or by a base class.
        /// </summary>
        internal static T Field<T>(object obj, string name)
        {
            Type type = obj.GetType();
            // GetField with NonPublic does not find a private field declared by a base class, so
            // the loop climbs the base types. A name that no type declares drives type to null,
            // and the next call throws.
            while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        private T Item<T>(string name)
        {
            return Field<T>(control, name);
        }

        private object Handler
        {
            get { return Field<object>(control, "previewHandler"); }
        }

        /// <summary>
        /// One part with one triangle spanning the box (0,0,0)-(10,20,30), with the given texture.
        /// </summary>
        private static ObjectModel Model(string texture)
        {
            ObjectModel obj = new ObjectModel();
            Material mat = new Material(1, 1, 1);
            if (texture != null)
            {
                mat.DiffuseTexture = texture;
            }
            ModelPart part = obj.GetPart(obj.RootNode, mat, 100);
            part.TriangleList.Add(new Triangle(new Vertex(0, 0, 0), new Vertex(10, 0, 0), new Vertex(0, 20, 30)));
            return obj;
        }

        private void AssertCameraFitsModel()
        {
            // The box (0,0,0)-(10,20,30) has centre (5,10,15) and half-diagonal sqrt(350) ≈ 18.71.
            // A fitted camera therefore has a zoom of about 37.42 and is moved by minus the
            // centre.
            double radius = Math.Sqrt(5 * 5 + 10 * 10 + 15 * 15);
            Assert.Equal(2 * radius, Field<double>(Handler, "zoom"), 4);
            Vector3d tran = Field<Vector3d>(Handler, "tran");
            Assert.Equal(new[] { -5.0, -10.0, -15.0 }, new[] { tran.x, tran.y, tran.z });
        }

        private void Wheel(int delta)
        {
            ((Renderer3DHandlerType)Handler).MouseWheel(Item<CSGL12.CSGL12Control>("previewControl"), new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta));
        }

        private static void AssertColour(System.Drawing.Color expected, System.Drawing.Color actual)
        {
            // The image is a JPEG, so each channel may be a few steps off.
            Assert.InRange(actual.R - expected.R, -8, 8);
            Assert.InRange(actual.G - expected.G, -8, 8);
            Assert.InRange(actual.B - expected.B, -8, 8);
        }

        [Fact]
        public void RenderModeButtonsSwitchTheModeAndTheSavedImageShowsIt()
        {
            sender.Send(ObjectChangeLevel.ModelLoaded, Model(null));
            Renderer3DSetting stored = new Renderer3DSetting();

            Item<ToolStripButton>("tlstiNightTexture").PerformClick();
            // A new settings object reads the stored value, so this shows the click was saved and
            // not only shown.
            Assert.Equal(RenderMode.Textured_Night, new Renderer3DSettings().RenderMode);
            Assert.True(Item<ToolStripButton>("tlstiNightTexture").Checked);
            Assert.False(Item<ToolStripButton>("tlstiTextured").Checked);
            string night = Path.Combine(dir, "night.jpg");
            control.SaveImage(night);
            using (Bitmap image = new Bitmap(night))
            {
                // The saved image has the size of the 3D view, not of the whole control with its
                // toolbars.
                Assert.Equal(Item<CSGL12.CSGL12Control>("previewControl").ClientSize, image.Size);
                AssertColour(stored.BackgroundColorNight, image.GetPixel(image.Width / 2, image.Height / 2));
            }

            Item<ToolStripButton>("tlstiWireframe").PerformClick();
            Assert.Equal(RenderMode.Wireframe, new Renderer3DSettings().RenderMode);
            Assert.False(Item<ToolStripButton>("tlstiNightTexture").Checked);
            string day = Path.Combine(dir, "day.jpg");
            control.SaveImage(day);
            using (Bitmap image = new Bitmap(day))
            {
                AssertColour(stored.BackgroundColorDay, image.GetPixel(image.Width / 2, image.Height / 2));
            }
        }

        [Fact]
        public void ResetViewFitsTheBoundingBoxAndDefaultViewDoesNot()
        {
            sender.Send(ObjectChangeLevel.ModelLoaded, Model(null));
            AssertCameraFitsModel();

            Wheel(120);
            // 2 * sqrt(350) is the fitted zoom; the wheel must have moved the camera off it.
            Assert.NotEqual(2 * Math.Sqrt(350), Field<double>(Handler, "zoom"), 4);
            Item<ToolStripMenuItem>("defaultViewToolStripMenuItem").PerformClick();
            // The default view ignores the model: zoom 1000 and no depth shift.
            Assert.Equal(1000, Field<double>(Handler, "zoom"));
            Assert.Equal(0, Field<Vector3d>(Handler, "tran").z);

            Item<ToolStripSplitButton>("tlstiResetView").PerformButtonClick();
            AssertCameraFitsModel();

            // A fixed view turns the camera to its axis and fits the box again.
            Wheel(120);
            Item<ToolStripMenuItem>("topToolStripMenuItem1").PerformClick();
            Assert.Equal(ViewMode.Top, new Renderer3DSettings().ViewMode);
            Assert.Equal("Top", Item<ToolStripStatusLabel>("lblViewMode").Text);
            Assert.Equal(0, Field<double>(Handler, "rotx"));
            AssertCameraFitsModel();
        }

        [Fact]
        public void ToolbarTogglesReachTheHandlerOnTheNextPaint()
        {
            sender.Send(ObjectChangeLevel.ModelLoaded, Model(null));

            // Each click flips one of the constructor's values: grid on becomes off, and normals
            // and bounding box off become on.
            Item<ToolStripButton>("tlstiShowGrid").PerformClick();
            Item<ToolStripButton>("tlstiShowNormals").PerformClick();
            Item<ToolStripButton>("tlstiShowBoundingBox").PerformClick();

            Renderer3DSetting painted = Field<Renderer3DSetting>(Handler, "setting");
            Assert.False(painted.ShowGrid);
            Assert.True(painted.ShowNormals);
            Assert.True(painted.ShowBoundingBox);
            Assert.False(Item<ToolStripButton>("tlstiShowGrid").Checked);
            Assert.True(Item<ToolStripButton>("tlstiShowNormals").Checked);
            Assert.True(Item<ToolStripButton>("tlstiShowBoundingBox").Checked);
        }

        [Fact]
        public void ObjectChangeLevelsDecideWhatIsRedone()
        {
            // A fresh file name cannot exist, so the load fails and writes an error line that no
            // other test writes.
            string texture = "missing-" + Guid.NewGuid().ToString("N") + ".dds";
            string failed = "Error Failed to load texture: " + texture;
            ObjectModel obj = Model(texture);

            sender.Send(ObjectChangeLevel.ModelLoaded, obj);
            Assert.Single(log, failed);
            AssertCameraFitsModel();

            // Material only reloads the cached textures and keeps the camera.
            Wheel(120);
            double zoom = Field<double>(Handler, "zoom");
            sender.Send(ObjectChangeLevel.Material, obj);
            Assert.Single(log, failed);

            // A texture change (a livery switch) drops the textures, so the missing one is looked
            // for again; the camera stays.
            sender.Send(ObjectChangeLevel.TextureChanged, obj);
            Assert.Equal(2, log.FindAll(delegate(string line) { return line == failed; }).Count);
            // The zoom is the same as after the wheel, so the texture change did not refit the
            // camera.
            Assert.Equal(zoom, Field<double>(Handler, "zoom"));

            // View settings change nothing in the renderer's data.
            sender.Send(ObjectChangeLevel.ViewSettings, obj);
            Assert.Equal(2, log.FindAll(delegate(string line) { return line == failed; }).Count);
        }
    }
}
