using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using EvviRex.ObjectModel3D;
using EvviRex.ParticleEffects;
using Xunit;

namespace EvviRex.Tests
{
    /// <summary>
    /// Shares the Settings collection with the reader tests, so xUnit never runs these alongside
    /// them.
    /// </summary>
    [Collection("Settings")]
    public class ParticleEffectTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder, and
        /// Dispose deletes it with all its contents.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evvirex-fx-" + Guid.NewGuid().ToString("N"));

        public ParticleEffectTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void WrittenLightEffectReadsBackAndEmitsItsColour()
        {
            string file = Path.Combine(dir, "light.fx");
            FXWriter.writeLightFX(file, new Color(1, 0.5, 0, Color.colorType.Diffuse));

            // The name without extension finds the .fx file.
            ParticleEffect effect = Assert.IsType<ParticleEffect>(new FXReader().Read(Path.Combine(dir, "light")));
            ParticleEmitter emitter = Assert.Single(effect.GetEmitters());
            Assert.True(emitter.Static);
            Assert.Equal("fx_2.bmp", emitter.Texture);
            Assert.Equal(2, emitter.BlendMode);

            effect.Update();
            // The two updates are 30 ms apart so that time passes between them; Particles[0] is
            // read only after the second.
            Thread.Sleep(30);
            effect.Update();
            Color c = emitter.Particles[0].Color(false);
            Assert.Equal(1.0, c.r, 6);
            // A green of 0.5 comes back as 127/255, not 128/255: 0.5 × 255 = 127.5, and the
            // fraction is dropped on the way through a byte.
            Assert.Equal(127 / 255.0, c.g, 6);
            Assert.Equal(0.0, c.b, 6);
            Assert.Equal(180 / 255.0, c.a, 6);

            // A deactivated effect stays off on later frames.
            effect.Deactivate();
            effect.Update();
            Assert.False(emitter.IsActive());
        }

        [Fact]
        public void EmitterAtAHighRateCatchesUpWithoutHanging()
        {
            FXWriter.writeLightFX(Path.Combine(dir, "light.fx"), new Color(1, 1, 1, Color.colorType.Diffuse));
            ParticleEffect effect = (ParticleEffect)new FXReader().Read(Path.Combine(dir, "light"));
            ParticleEmitter emitter = effect.GetEmitters()[0];
            emitter.Rate = 5000;

            effect.Update();
            Thread.Sleep(30);
            // The update runs on a task with a 10 s limit, so a catch-up loop that never ends
            // fails the test instead of stopping the whole run.
            Assert.True(Task.Run(() => effect.Update()).Wait(10000));
            Assert.NotEmpty(emitter.Particles);
        }

        [Fact]
        public void MissingEffectFileGivesAnEmptyEffect()
        {
            // A missing file still gives a ParticleEffect, with no emitters, rather than null or
            // an exception.
            ParticleEffect effect = Assert.IsType<ParticleEffect>(new FXReader().Read(Path.Combine(dir, "none")));
            Assert.Empty(effect.GetEmitters());
        }
    }
}
