using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DigitalRune.Windows.TextEditor;
using EvviRex.FXEditor;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;
using EvviRex.ObjectRenderer;
using EvviRex.ParticleEffects;
using EvviRex.Utils;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection("Renderer")]
    public class FXEditorTests : IDisposable
    {
        private const string Smoke = "[Emitter.0]\nLifetime=5.00, 5.00\nRate=10.00, 10.00\n[Particle.0]\nLifetime=2.00, 3.00\n"
            + "[ParticleAttributes.0]\nTexture=fx_smoke_w.bmp\nColor Start=200, 200, 200, 255\nColor End=100, 100, 100, 0\n";

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-fxeditor-" + Guid.NewGuid().ToString("N"));
        private readonly string file;
        /// <summary>
        /// Kept so Dispose can put the user's simulator settings back.
        /// </summary>
        private readonly FSVersion oldVersion;
        private readonly string oldFSXPath;
        private readonly Changes changes = new Changes();
        private readonly FXEditorForm form;

        /// <summary>
        /// What the editor sends to the preview.
        /// </summary>
        private class Changes : ReceiveObjectChanged
        {
            public readonly List<ObjectChangeLevel> Levels = new List<ObjectChangeLevel>();
            public readonly List<ObjectModel> Models = new List<ObjectModel>();

            public void OnObjectChanged(ObjectChangeLevel level, ObjectModel obj, object sender, string changeDescription)
            {
                // Only the editor's messages count, not those of other senders on the shared
                // distributor.
                if (sender is FXEditorForm)
                {
                    Levels.Add(level);
                    Models.Add(obj);
                }
            }
        }

        public FXEditorTests()
        {
            Directory.CreateDirectory(dir);
            file = Path.Combine(dir, "smoke.fx");
            File.WriteAllText(file, Smoke);
            // An existing simulator folder keeps the start from asking for one.
            FSSetting fs = new FSSetting();
            oldVersion = fs.PreferredFSVersion;
            oldFSXPath = fs.FSXPath;
            fs.PreferredFSVersion = FSVersion.FlightSimulatorX;
            fs.FSXPath = dir;
            new Renderer3DSettings().PlaySounds = false;
            // Registered before the form exists so the ModelLoaded message sent at load is not
            // missed.
            EventDistributor.Instance.RegisterComponent(changes);

            // Started with the file as its argument; it is loaded by the start timer.
            form = new FXEditorForm(new[] { file });
            form.Show();
            // The start timer only fires while messages are pumped. After 10 seconds the loop
            // gives up, so a failed load shows up as failing asserts instead of a hang.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (changes.Levels.Count == 0 && DateTime.Now < end)
            {
                Application.DoEvents();
            }
        }

        public void Dispose()
        {
            EventDistributor.Instance.UnRegisterComponent(changes);
            // The form and its preview stay registered with the shared distributor unless removed
            // here.
            EventDistributor.Instance.UnRegisterComponent(form);
            EventDistributor.Instance.UnRegisterComponent(RendererTests.Field<Renderer3DControl>(form, "fxPreview"));
            // A test may already have closed the form.
            if (!form.IsDisposed)
            {
                form.Close();
            }
            FSSetting fs = new FSSetting();
            fs.PreferredFSVersion = oldVersion;
            fs.FSXPath = oldFSXPath;
            Directory.Delete(dir, true);
        }

        private TextEditorControl Editor
        {
            get { return RendererTests.Field<TextEditorControl>(form, "fxEdit"); }
        }

        private ParticleEffect Previewed(AttachedEffect effect)
        {
            // Private fields are read by name, so renaming them in the form or renderer breaks
            // these lookups.
            object handler = RendererTests.Field<object>(RendererTests.Field<Renderer3DControl>(form, "fxPreview"), "previewHandler");
            return (ParticleEffect)RendererTests.Field<Dictionary<AttachedEffect, EffectComponent>>(handler, "particleEffectDict")[effect];
        }

        [Fact]
        public void OpenedEffectIsEditedPreviewedAndSaved()
        {
            Assert.Equal(Smoke, Editor.Text);
            Assert.Equal("FXEditor - " + file, form.Text);
            Assert.Equal(ObjectChangeLevel.ModelLoaded, Assert.Single(changes.Levels));
            Assert.Equal(file, changes.Models[0].FilePath);
            AttachedEffect effect = Assert.IsType<AttachedEffect>(changes.Models[0].RootNode);
            Assert.Equal("fx_smoke_w.bmp", Assert.Single(Previewed(effect).GetEmitters()).Texture);

            // The preview reads the edited text from the temp copy; the file itself is unchanged.
            Editor.Text = Smoke.Replace("fx_smoke_w", "fx_fire");
            // Checked without pumping messages, so setting the text sends the reload
            // synchronously.
            Assert.Equal(ObjectChangeLevel.FileReloaded, changes.Levels[changes.Levels.Count - 1]);
            AttachedEffect edited = (AttachedEffect)changes.Models[changes.Models.Count - 1].RootNode;
            Assert.Equal(effect.EffectName, edited.EffectName);
            Assert.Equal("fx_fire.bmp", Assert.Single(Previewed(edited).GetEmitters()).Texture);
            // The original file stays untouched until Save.
            Assert.Equal(Smoke, File.ReadAllText(file));

            RendererTests.Field<ToolStripButton>(form, "cmdSave").PerformClick();
            Assert.Equal(Editor.Text, File.ReadAllText(file));

            // Closing removes the temp copy.
            form.Close();
            Assert.False(File.Exists(effect.EffectName));
        }

        [Fact]
        public void TextThatDoesNotReadKeepsTheLastPreview()
        {
            int sent = changes.Levels.Count;
            // The edited text fails to read, so no FileReloaded is sent and the count stays the
            // same.
            Editor.Text = Smoke.Replace("Rate=10.00, 10.00", "Rate=1");
            Assert.Equal(sent, changes.Levels.Count);
        }
    }
}
