/*
 * Writes a fixed effect file describing a single static light particle, where only the colour
 * changes between calls. The sections follow the layout FXReader parses: one emitter, one particle
 * and one attributes section. FXReader skips the library and properties sections.
 */
using System;
using System.IO;
using EvviRex.ObjectModel3D;

namespace EvviRex.ParticleEffects {
	public class FXWriter {
		public FXWriter() {
		}

		public static void writeLightFX(string fileName, Color color) {
			// Passing false overwrites any existing file at this path.
			StreamWriter writer = new StreamWriter(fileName, false);
			var r = color.R;
			var g = color.G;
			var b = color.B;

			writer.WriteLine("[Library Effect]");
			writer.WriteLine("Lifetime=5");
			writer.WriteLine("Version=2.00");
			writer.WriteLine("Display Name=Obstruction Light 2");
			writer.WriteLine("Radius=10000");
			writer.WriteLine("Priority=0");
			writer.WriteLine("");

			writer.WriteLine("[Properties]");
			writer.WriteLine("Spot=1");
			writer.WriteLine("Tower=1");
			writer.WriteLine("Map=1");
			writer.WriteLine("");

			writer.WriteLine("[Emitter.0]");
			// FXReader takes the second value of the emitter's Lifetime and Rate, so these pairs
			// give a lifetime of 1 and a rate of 0.5.
			writer.WriteLine("Lifetime=1.00, 1.00");
			writer.WriteLine("Delay=0.00, 0.00");
			writer.WriteLine("Bounce=0.00");
			writer.WriteLine("No Interpolate=1");
			writer.WriteLine("Rate=0.50, 0.50");
			writer.WriteLine("X Emitter Velocity=0.00, 0.00");
			writer.WriteLine("Y Emitter Velocity=0.00, 0.00");
			writer.WriteLine("Z Emitter Velocity=0.00, 0.00");
			writer.WriteLine("Drag=0.00, 0.00");
			writer.WriteLine("X Particle Velocity=0.00, 0.00");
			writer.WriteLine("Y Particle Velocity=0.00, 0.00");
			writer.WriteLine("Z Particle Velocity=0.00, 0.00");
			writer.WriteLine("X Rotation=0.00, 0.00");
			writer.WriteLine("Y Rotation=0.00, 0.00");
			writer.WriteLine("Z Rotation=0.00, 0.00");
			writer.WriteLine("X Offset=0.00, 0.00");
			writer.WriteLine("Y Offset=0.00, 0.00");
			writer.WriteLine("Z Offset=0.00, 0.00");
			writer.WriteLine("Pitch=0.00, 0.00");
			writer.WriteLine("Bank=0.00, 0.00");
			writer.WriteLine("Heading=0.00, 0.00");
			writer.WriteLine("");

			writer.WriteLine("[Particle.0]");
			writer.WriteLine("Lifetime=0.00, 0.00");
			writer.WriteLine("Type=19");
			writer.WriteLine("X Scale=0.50, 0.50");
			writer.WriteLine("Y Scale=0.50, 0.50");
			writer.WriteLine("Z Scale=0.00, 0.00");
			writer.WriteLine("X Scale Rate=0.00, 0.00");
			writer.WriteLine("Y Scale Rate=0.00, 0.00");
			writer.WriteLine("Z Scale Rate=0.00, 0.00");
			writer.WriteLine("Drag=0.00, 0.00");
			writer.WriteLine("Color Rate=0.00, 0.00");
			writer.WriteLine("X Offset=0.00, 0.00");
			writer.WriteLine("Y Offset=0.00, 0.00");
			writer.WriteLine("Z Offset=0.00, 0.00");
			writer.WriteLine("Fade In=0.00, 0.00");
			writer.WriteLine("Fade Out=0.00, 0.00");
			writer.WriteLine("Rotation=0.00, 0.00");
			// When read back, Static=1 marks the emitter as static.
			writer.WriteLine("Static=1");
			writer.WriteLine("Face=1, 1, 1");
			writer.WriteLine("");

			writer.WriteLine("[ParticleAttributes.0]");
			writer.WriteLine("Blend Mode=2");
			writer.WriteLine("Texture=fx_2.bmp");
			writer.WriteLine("Bounce=0.00");
			// FXReader divides each component by 255 when it reads these lines back. The alpha
			// runs from 180 at the start to 0 at the end.
			writer.WriteLine("Color Start={0}, {1}, {2}, 180", r, g, b);
			writer.WriteLine("Color End={0}, {1}, {2}, 0", r, g, b);
			writer.WriteLine("Jitter Distance=0.00");
			writer.WriteLine("Jitter Time=0.00");
			writer.WriteLine("uv1=0.00, 0.00");
			// With uv1 at 0 and uv2 at 0.5, the particle uses a quarter of the texture, from 0 to
			// 0.5 on both axes.
			writer.WriteLine("uv2=0.50, 0.50");
			writer.WriteLine("X Scale Goal=0.00");
			writer.WriteLine("Y Scale Goal=0.00");
			writer.WriteLine("Z Scale Goal=0.00");
			writer.WriteLine("Extrude Length=0.00");
			writer.WriteLine("Extrude Pitch Max=0.00");
			writer.WriteLine("Extrude Heading Max=0.00");

			// Close flushes the buffered text to the file, and without it the file could be left
			// incomplete.
			writer.Close();
		}
	}
}
