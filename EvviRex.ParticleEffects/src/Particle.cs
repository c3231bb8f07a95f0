/*
 * Simulates one particle from values sampled out of a ParticleTemplate when it is created. Update
 * must be called regularly: it advances the particle by the wall-clock time since the last call
 * and recomputes the life fraction. Color, Expired and the frame animation all rely on that
 * fraction.
 */
using System;
using System.Linq;
using EvviRex.ObjectModel3D;

namespace EvviRex.ParticleEffects {
	public class Particle {
		/// <summary>
		/// Each template range is sampled once here, so particles from the same template may get
		/// different values, while fixed values are copied as they are.
		/// </summary>
		public Particle(ParticleTemplate template, Random rand, DateTime time) {
			position = new Vector3d(template.PositionX.GetNewValue(rand),template.PositionY.GetNewValue(rand),template.PositionZ.GetNewValue(rand));
			velocity = new Vector3d(template.VelocityX.GetNewValue(rand),template.VelocityY.GetNewValue(rand),template.VelocityZ.GetNewValue(rand));
			scale = new Vector3d(template.ScaleX.GetNewValue(rand),template.ScaleY.GetNewValue(rand),template.ScaleZ.GetNewValue(rand));
			scaleRate = new Vector3d(template.ScaleRateX.GetNewValue(rand),template.ScaleRateY.GetNewValue(rand),template.ScaleRateZ.GetNewValue(rand));
			scaleGoal = new Vector3d(template.ScaleGoalX,template.ScaleGoalY,template.ScaleGoalZ);

			lifetime = template.Lifetime.GetNewValue(rand);
			startColor = template.StartColor;
			endColor = template.EndColor;
			startColorRatio = template.StartColorRatio;
			endColorRatio = template.EndColorRatio;
			drag = template.Drag.GetNewValue(rand);
			fadeIn = template.FadeIn.GetNewValue(rand);
			fadeOut = template.FadeOut.GetNewValue(rand);
			uv1 = template.UV1;
			uv2 = template.UV2;
			tempK = template.TempK;
			tempRate = template.TempRate;
			fps = template.FPS;
			textureSize = template.TextureSize;
			cellSize = template.CellSize;
			cellStart = template.CellStart;
			cellEnd = template.CellEnd;
			groundNormal = template.GroundNormal;


			creationTime = time;
			timeLastUpdate = time;
		}

		Vector3d position;
		public Vector3d Position {
			get{
				return position;
			}
		}

		Vector3d velocity;
		Vector3d scale;
		public Vector3d Scale {
			get {
				return scale;
			}
		}

		Vector3d scaleRate;
		Vector3d scaleGoal;
		bool groundNormal;
		public bool GroundNormal {
			get {
				return groundNormal;
			}
		}

		double lifetime;
		DateTime creationTime;
		DateTime timeLastUpdate;

		Color startColor;
		Color endColor;
		double startColorRatio;
		double endColorRatio;
		double fadeIn;
		double fadeOut;
		double drag;

		Vector3d uv1;
		Vector3d uv2;

		/// <summary>
		/// This is age divided by lifetime, and only Update sets it.
		/// </summary>
		double timeRatio;

		double tempK;
		double tempRate;

		double fps;
		double textureSize;
		double cellSize;
		int cellStart;
		int cellEnd;

		/// <summary>
		/// Before startColorRatio the start colour is used, and after endColorRatio the end colour
		/// with the start alpha. In between the two are blended linearly: with ratios 0.2 and 0.6
		/// and a timeRatio of 0.4, the mix is half and half. With fade on, alpha rises from 0 until
		/// fadeIn and, after fadeOut, falls to 0 at timeRatio 1; with fadeOut at 0.8 and timeRatio
		/// 0.9, alpha is halved.
		/// </summary>
		public Color Color(bool fade) {
			var col = startColor;
			if (timeRatio < startColorRatio) {
				col = new Color(startColor.r, startColor.g, startColor.b, startColor.a, startColor.type);
			} else if (timeRatio > endColorRatio) {
				col = new Color(endColor.r, endColor.g, endColor.b, startColor.a, endColor.type);
			} else {
				var timeDiff = (endColorRatio - startColorRatio);
				var timeCur = (timeRatio - startColorRatio);

				if (timeDiff > 0) {
					var relativeTime = timeCur / timeDiff;
					var relativeTimeInv = 1 - relativeTime;
					col = new Color(startColor.r * relativeTimeInv + endColor.r * relativeTime,
						startColor.g * relativeTimeInv + endColor.g * relativeTime,
						startColor.b * relativeTimeInv + endColor.b * relativeTime,
						startColor.a, EvviRex.ObjectModel3D.Color.colorType.Diffuse);
				}
			}
			if (fade) {
				if (timeRatio < fadeIn) {
					col.a = col.a*(timeRatio/fadeIn);

				} else if (timeRatio > fadeOut) {
					col.a = col.a * (1-((timeRatio - fadeOut) / (1-fadeOut)));
				}
			}
			return col;
		}

		public Vector3d UV1 {
			get {
				if (fps == 0) {
					return uv1;
				}
				var frame = GetCurrentFrame();
				var cellsOnATexture = (int) (textureSize / cellSize);
				// A texture of 256 with cells of 64 holds 4 cells per row, so frame 5 is column 1,
				// row 1. UV1 is then (0.25, 0.25) and UV2 is (0.5, 0.5).
				var y = frame / cellsOnATexture;
				var x = frame % cellsOnATexture;
				var result = new Vector3d();
				result.x = (x*cellSize) / textureSize;
				result.y = (y*cellSize) / textureSize;
				return result;
			}
		}

		public Vector3d UV2 {
			get {
				if (fps == 0) {
					return uv2;
				}

				var frame = GetCurrentFrame();
				var cellsOnATexture = (int)(textureSize / cellSize);
				var y = frame / cellsOnATexture;
				var x = frame % cellsOnATexture;
				var result = new Vector3d();
				result.x = ((x+1) * cellSize) / textureSize;
				result.y = ((y+1) * cellSize) / textureSize;
				return result;
			}
		}
		private int GetCurrentFrame() {
			// TotalSeconds covers the whole span. With fps 30, one frame lasts 1/30 s, and the
			// frame index cycles through the cells from cellStart to cellEnd.
			var timeNow = (DateTime.Now - creationTime).TotalSeconds;
			double realFps = 1/fps;
			var relativeTime = (int)Math.Floor(timeNow/realFps);
			// With fps 10 after 2.35 s, 23 frames have passed, and cells 2 to 5 give a cycle of 4,
			// so the frame is 2 + 23 % 4 = 5. Max keeps the divisor at 1 or more when cellEnd is
			// below cellStart.
			return cellStart + relativeTime % Math.Max(1, cellEnd - cellStart + 1);
		}

		public void Update() {
			double deltaTime = (DateTime.Now - timeLastUpdate).TotalSeconds;
			if (lifetime > 0) {
				timeRatio = ((DateTime.Now - creationTime).TotalSeconds)/lifetime;
			} else {
				timeRatio = 0;
			}

			// Drag scales velocity once per call, not per second: a drag of 2 gives a factor of
			// 1.2, and -10 or less stops the particle.
			velocity = velocity*Math.Max(0,(1+drag/10));
			// A tempK above 107 accelerates the particle along z by 1.5 per second for each unit
			// over, and tempRate changes tempK by 8 times its value per second.
			velocity.z = velocity.z + (tempK-107)*1.5*deltaTime;
			position = position + 0.8*velocity*deltaTime;
			tempK = tempK + (tempRate*8)*deltaTime;

			// Each axis grows by its rate per second until it reaches its goal, and a goal of 0
			// leaves the growth unbounded.
			if (scale.x < scaleGoal.x || scaleGoal.x == 0) {
				scale.x = scale.x*(1 + scaleRate.x*deltaTime);
			}
			if (scale.y < scaleGoal.y || scaleGoal.y == 0) {
				scale.y = scale.y * (1 + scaleRate.y * deltaTime);
			}
			if (scale.z < scaleGoal.z || scaleGoal.z == 0) {
				scale.z = scale.z * (1 + scaleRate.z * deltaTime);
			}

			timeLastUpdate = DateTime.Now;
		}

		/// <summary>
		/// A lifetime that is not positive keeps timeRatio at 0, so such a particle never expires.
		/// </summary>
		public bool Expired() {
			if (timeRatio > 1) {
				return true;
			}
			return false;
		}

		public void MakeStatic(Vector3d emitPosition, Vector3d emitVelocity) {
			this.position = emitPosition;
			this.velocity = emitVelocity;
		}
	}
}
