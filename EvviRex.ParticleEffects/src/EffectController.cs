/*
 * Schedules and restarts a group of child effects loaded from effect files, each with its own
 * sampled position offset and delay range. EffectComponent is the shared base, and
 * EffectController is itself one, so controllers can nest. AddEffect fills three stores keyed by
 * the child instance, and RestartEffect reads from them on every restart.
 */
using System;
using System.Collections.Generic;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.ParticleEffects {
	public abstract class EffectComponent {
		internal Random rand;
		public EffectComponent() {
			rand = new Random();
		}
		public abstract void Update();
		public abstract void Restart();
		public abstract void Activate();
		public abstract bool IsActive();

		public Vector3d Position {get; set;}
		public ParticlePropertyRange Delay {get; set;}
		public double Lifetime { get; set; }

	}

	public class EffectController : EffectComponent{
		public EffectController() {
			effects = new List<EffectComponent>();
			offsetDict = new Dictionary<EffectComponent, ParticlePropertyRangeVector>();
			delayDict = new Dictionary<EffectComponent, ParticlePropertyRange>();
			timeNextUpdate = System.DateTime.Now;
		}

		List<EffectComponent> effects;
		Dictionary<EffectComponent, ParticlePropertyRangeVector> offsetDict;
		Dictionary<EffectComponent, ParticlePropertyRange> delayDict;

		public List<EffectComponent> GetActiveSubEffects() {
			var result = new List<EffectComponent>();
			foreach (EffectComponent ef in effects) {
				if (ef.IsActive()) {
					result.Add(ef);
				}
			}
			return result;
		}
		public int Type { get; set; }

		bool active = false;
		public override void Activate() {
			active = true;
			Restart();
			timeNextUpdate = System.DateTime.Now;
		}
		public override bool IsActive() {
			return active;
		}

		private DateTime timeNextUpdate;
		/// <summary>
		/// Once the scheduled time passes, this restarts the children and schedules the next
		/// restart after a freshly sampled Delay in seconds, so a sample of 1.5 gives 1500 ms.
		/// Activate sets the schedule to now, so the first Update after it restarts again.
		/// </summary>
		public override void Update() {
			if (System.DateTime.Now >= timeNextUpdate) {
				Restart();
				timeNextUpdate = System.DateTime.Now + new TimeSpan(0, 0, 0, 0, (int)(Delay.GetNewValue(this.rand)*1000));

			}
		}

		/// <summary>
		/// The child's position is re-sampled from its offset range on every restart, and Activate
		/// runs after Restart; for a child controller, Activate restarts it once more.
		/// </summary>
		private void RestartEffect(EffectComponent effect) {
			effect.Position = offsetDict[effect].GetNewValue(this.rand);
			effect.Delay = delayDict[effect];
			effect.Restart();
			effect.Activate();
		}

		/// <summary>
		/// Type 1 restarts one randomly chosen child, and any other value restarts all of them.
		/// </summary>
		public override void Restart() {
			if (this.Type == 1) { 
				int num = rand.Next(0, effects.Count);
				RestartEffect(effects[num]);
			} else {
				foreach (var effect in effects) {
					RestartEffect(effect);
				}
			}
		}

		public void AddEffect(string fxName, ParticlePropertyRangeVector offset, ParticlePropertyRange delay) {
			var reader = new FXReader();
			var effect = (EffectComponent)reader.Read(fxName);
			effects.Add(effect);
			offsetDict.Add(effect, offset);
			delayDict.Add(effect, delay);
		}

	}
}
