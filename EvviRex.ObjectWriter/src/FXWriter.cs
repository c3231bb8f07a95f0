/*
 * Writes a fixed text effect definition in an INI-like layout of bracketed sections and key=value
 * lines, where only the colour depends on the input. The static writeLightFX opens the target for
 * overwrite, emits an effect header, a properties section, one emitter, one particle and its
 * attribute section in that order, then closes the writer.
 */
using System;
using System.Drawing;

namespace EvviRex
{
    public class FXWriter
    {
        public static void writeLightFX(String fileName, Color color)
        {
            // Passing false for append truncates any existing file at fileName, so each call
            // writes the whole definition from scratch.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName, false);

            // Color exposes byte channels from 0 to 255, and widening them to int lets them go
            // straight into the format strings below; for example Color.FromArgb(255, 128, 0)
            // gives R=255, G=128, B=0, and the colour's own alpha channel is not used.
            int R = color.R;
            int G = color.G;
            int B = color.B;

            // The decimal values are literal strings, so the current culture's decimal separator
            // never changes them; only the two colour lines are formatted, and those contain
            // integers alone.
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
            writer.WriteLine("Static=1");
            writer.WriteLine("Face=1, 1, 1");
            writer.WriteLine("");
            writer.WriteLine("[ParticleAttributes.0]");
            writer.WriteLine("Blend Mode=2");
            writer.WriteLine("Texture=fx_2.bmp");
            writer.WriteLine("Bounce=0.00");
            // The same R, G, B triple goes into both the start and end colours, and only the
            // fourth value differs between the two lines; for R=255, G=128, B=0 this line reads
            // "Color Start=255, 128, 0, 180".
            writer.WriteLine("Color Start={0}, {1}, {2}, 180", R, G, B);
            writer.WriteLine("Color End={0}, {1}, {2}, 0", R, G, B);
            writer.WriteLine("Jitter Distance=0.00");
            writer.WriteLine("Jitter Time=0.00");
            writer.WriteLine("uv1=0.00, 0.00");
            writer.WriteLine("uv2=0.50, 0.50");
            writer.WriteLine("X Scale Goal=0.00");
            writer.WriteLine("Y Scale Goal=0.00");
            writer.WriteLine("Z Scale Goal=0.00");
            writer.WriteLine("Extrude Length=0.00");
            writer.WriteLine("Extrude Pitch Max=0.00");
            writer.WriteLine("Extrude Heading Max=0.00");

            // Close flushes the buffered text to disk; without it the end of the file could be
            // lost.
            writer.Close();
        }
    }
}
