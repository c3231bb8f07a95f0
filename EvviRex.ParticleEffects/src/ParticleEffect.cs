/*
 * Groups particle emitters into one effect that starts them after a random delay and drives their
 * updates each frame. Activate or Restart stamps the start time and draws a delay. Update then
 * activates every inactive emitter once that delay has passed. It updates all emitters on every
 * call, so their particles keep animating after Deactivate.
 */
using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;

namespace EvviRex.ParticleEffects {
    public class ParticleEffect : EffectComponent {
        List<ParticleEmitter> emitters;
        DateTime timeCreation;
        bool active;
        bool stopped;
        double currentDelay;

        /// <summary>
        /// Before Activate, stopped is false and currentDelay is zero, so Update starts the
        /// emitters as soon as any time has passed.
        /// </summary>
        public ParticleEffect() {
            emitters = new List<ParticleEmitter>();
            timeCreation = DateTime.Now;
            currentDelay = 0;
			
            this.Position = new Vector3d();
        }

        public void AddEmitter(ParticleEmitter emitter) {
            emitters.Add(emitter);
        }

        public override void Activate() {
            active = true;
            stopped = false;
            Restart();
        }

        public void Deactivate() {
            active = false;
            stopped = true;
            foreach (ParticleEmitter emitter in emitters) {
                emitter.Deactivate();
            }
        }

        public override bool IsActive() {
            return active;
        }

        public IList<ParticleEmitter> GetEmitters() {
            return emitters.AsReadOnly();
        }
		
        public override void Update() {
            // This check runs every frame, so an emitter that goes inactive while the effect runs
            // is reactivated, which clears its particles.
            if (!stopped && (DateTime.Now - timeCreation).TotalSeconds > currentDelay) {
                foreach (ParticleEmitter emitter in emitters) {
                    if (emitter.IsActive() == false) {
                        emitter.Activate();
                    }
                }
            }
			
            foreach (ParticleEmitter emitter in emitters) {
                emitter.Update();
            }
        }
        public override void Restart() {
            timeCreation = DateTime.Now;
            currentDelay = Delay.GetNewValue(rand);
            foreach (ParticleEmitter emitter in emitters) {
                // Emitters are stopped here so that Update restarts them only after the newly
                // drawn delay.
                emitter.Deactivate();
            }
        }
        public string SoundFile { get; set; }
        public bool SoundLooping { get; set; }
    }
}
