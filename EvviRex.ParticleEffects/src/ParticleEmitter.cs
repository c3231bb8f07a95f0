/*
 * Emits particles on a fixed time step from a template and keeps them until they expire. Update
 * removes expired particles, creates every particle whose scheduled time has passed, then updates
 * the rest. Particles are only emitted while the emitter is active. Activate clears the list and
 * schedules the first particle after the delay, while Deactivate only stops new particles.
 */
using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.ParticleEffects {
    public class ParticleEmitter {

        private TimeSpan emissionStep;
        private TimeSpan delay;
        private TimeSpan lifetime;
        private List<Particle> particles;
        private DateTime timeLastUpdate;
        private DateTime timeNextParticle;
        private DateTime timeStart;
        private ParticleTemplate particleTemplate;
        private Vector3d position;
        private Vector3d velocity;
		private Random rand;
		private bool active;

        public ParticleEmitter() {
            // The default step is 10 ms, which is 100 particles per second until Rate is set.
            emissionStep = new TimeSpan(0, 0, 0, 0, 10);
            particles = new List<Particle>();
            timeStart = DateTime.Now;
            timeLastUpdate = timeStart;
            timeNextParticle = timeStart;
            position = new Vector3d();
            velocity = new Vector3d();
			rand = new Random();
            Texture = "fx_1.bmp";
        }

        public void Update() {
            RemoveExpiredParticles();
            CreateNewParticles();
            UpdateParticles();
			timeLastUpdate = DateTime.Now;
        }

        private void Restart() {
            particles.Clear();
            timeStart = DateTime.Now;
            timeLastUpdate = timeStart;
            timeNextParticle = timeStart + delay;
        }

        public void Activate() {
            active = true;
            Restart();
        }

        public void Deactivate() {
            active = false;
        }

        public bool IsActive() {
            return active;
        }

        private void CreateNewParticles() {
			if (active == false)
				return;

            DateTime timeNow = DateTime.Now;
            DateTime timeBoundary = timeStart + delay + lifetime;

            // A lifetime of zero means emission never ends. Otherwise the clock is capped at start
            // plus delay plus lifetime, so no particle is scheduled past that boundary even after
            // a long pause between updates.
            if (lifetime.TotalSeconds != 0 && timeBoundary < timeNow) {
                timeNow = timeBoundary;
            }
			
            // Catches up on missed steps, stamping each particle with its scheduled time rather
            // than now. With a 20 ms step and now 50 ms after timeNextParticle, particles are
            // created at +0, +20 and +40 ms, and the next is due at +60.
            while (timeNextParticle < timeNow) {
                Particle particle = new Particle(particleTemplate, rand, timeNextParticle);
                particles.Add(particle);
                timeNextParticle += emissionStep;

                if (Static == true) {
                	particle.MakeStatic(position, velocity);
                }
            }
        }

        private void UpdateParticles() {
            foreach (Particle particle in particles) {
                particle.Update();
            }
        }

        private void RemoveExpiredParticles() {
            // Walks backwards so that RemoveAt does not shift unvisited items and skip one.
            for (int i = particles.Count - 1; i >= 0; --i) {
                if (particles[i].Expired() == true) {
                    particles.RemoveAt(i);
                }
            }
        }

        public Vector3d Position {
            get {
                return position;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<Particle> Particles {
            get {
                return particles;
            }
        }

        public void SetTemplate(ParticleTemplate template) {
            particleTemplate = template;
        }

        public double Rate {
            set {
                // A rate of zero or below is ignored and the previous step is kept. The step is
                // 1000 / rate milliseconds, at least 1 ms, so a rate of 50 gives 20 ms.
                if (value > 0)
                    emissionStep = new TimeSpan(0, 0, 0, 0, Math.Max(1, Convert.ToInt32(1000 / value)));
            }
        }

        public double Delay {
            set {
                // Seconds are converted to whole milliseconds, so 0.25 gives 250 ms. The pending
                // emission time is also pushed back by the new delay.
                delay = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(value * 1000));
                timeNextParticle += delay;
            }
        }

        public double Lifetime {
            set {
                lifetime = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(value * 1000));
            }
        }

        public string Texture { get; set; }

        public int BlendMode { get; set; }

		public bool Static { get; set; }
    }
}
