/*
 * Loads an effect definition text file into a ParticleEffect, or into an EffectController when the
 * file has a controller section. Read resolves the name by adding a default .fx extension and then
 * the simulator's effects folder. ParseFile strips comments and blank lines, SplitSections groups
 * the lines under each bracketed header, and ProcessSections dispatches each group by header
 * prefix. The parse methods share the current effect, emitter, template and controller fields, so
 * a particle or attributes section writes into whichever emitter section came before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;

namespace EvviRex.ParticleEffects {
	public class FXReader {

		public FXReader() {
		}

		private List<string> fxLines;
		private ParticleEffect currentEffect;
		private ParticleEmitter currentEmitter;
		private ParticleTemplate currentTemplate;
		private EffectController currentController;

		private List<List<string>> fxSections;

		/// <summary>
		/// If the resolved file doesn't exist, nothing is parsed and the newly created
		/// ParticleEffect is returned with nothing read into it.
		/// </summary>
		public EffectComponent Read(string filename) {
			currentEffect = new ParticleEffect();
			filename = EnsureExtension(filename);
			filename = EnsureFSPath(filename);
			if (File.Exists(filename)) {
				ParseFile(filename);
				SplitSections();
				ProcessSections();
			}
			return ReturnEffect();
		}

		private EffectComponent ReturnEffect() {
			if (currentController != null) {
				return currentController;
			}
			return currentEffect;
		}

		/// <summary>
		/// Headers are matched case-insensitively and by prefix, so "[Emitter.0]" and "[emitter.3]"
		/// both go to ParseEmitter. Headers such as "[Library Effect]" or "[Properties]" match no
		/// branch and are ignored.
		/// </summary>
		private void ProcessSections() {
			foreach (var section in fxSections) {
				if (section[0].ToLower().StartsWith("[emitter.")) {
					ParseEmitter(section);
				} else if (section[0].ToLower().StartsWith("[particle.")) {
					ParseParticle(section);
				} else if (section[0].ToLower().StartsWith("[particleattributes.")) {
					ParseParticleAttributes(section);
				} else if (section[0].ToLower().StartsWith("[sound]")) {
					ParseSound(section);
				} else if (section[0].ToLower().StartsWith("[controller.")) {
					ParseController(section);
				}
			}
		}

		/// <summary>
		/// Splitting on both separators puts the key in element 0 and the values after it, so
		/// "Rate=0.50, 0.50" yields "Rate", "0.50" and " 0.50". Keys must match the cases exactly,
		/// with no space before '=', while leading spaces on numbers are accepted by the
		/// conversion.
		/// </summary>
		private string[] SplitLine(string line) {
			return line.Split(new char[] { '=', ',' });
		}

		private void ParseController(List<string> section) {
			currentController = new EffectController();
			for (int i = 1; i < section.Count; i++) {
				var line = SplitLine(section[i]);
				switch (line[0].ToLower()) {
					case "lifetime":
						// Only the second value of "Lifetime=a, b" is used.
						currentController.Lifetime = ToDouble(line[2]);
						break;
					case "type":
						currentController.Type = Convert.ToInt32(line[1]);
						break;
					case "delay":
						currentController.Delay = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					default:
						break;
				}

				// An "Effect." line holds a child file name, a position, a spread and a delay
				// range, and the file's second and third numbers of each vector go to z and y. For
				// "Effect.0=smoke, 1, 2, 3, 0, 0, 0, 0.5, 2" the vectors are (1, 3, 2) and (0, 0,
				// 0), and the delay range is 0.5 to 2.
				if (line[0].ToLower().StartsWith("effect.")) {
					var position = new Vector3d(ToDouble(line[2]), ToDouble(line[4]), ToDouble(line[3]));
					var deltaPos = new Vector3d(ToDouble(line[5]), ToDouble(line[7]), ToDouble(line[6]));
					var offset = new ParticlePropertyRangeVector(position, deltaPos);
					var delay = new ParticlePropertyRange(ToDouble(line[8]), ToDouble(line[9]));
					// AddEffect reads each child with a new FXReader, so a child file can itself
					// contain a controller.
					currentController.AddEffect(line[1], offset, delay);
				}
			}
			// Restarting here gives the children their first positions, delays and active state as
			// soon as the file is read.
			currentController.Restart();
		}

		private void ParseSound(List<string> section) {
			for (int i = 1; i < section.Count; i++) {
				var line = SplitLine(section[i]);
				switch (line[0].ToLower()) {
					case "looping":
						currentEffect.SoundLooping = Convert.ToBoolean(line[1]);
						break;
					case "filename":
						// The sound name is placed under the simulator's Sound folder, and its
						// extension is forced to .wav.
						currentEffect.SoundFile = Path.ChangeExtension(GetBaseSoundFolder() + line[1], ".wav");
						break;
				}
			}
		}

		private string GetBaseSoundFolder() {
			var setting = new FSSetting();
			if (setting.PreferredFSVersion == FSVersion.FlightSimulatorX) {
				return setting.FSXPath + @"\Sound\";
			}
			return setting.FS2004Path + @"\Sound\";
		}

		/// <summary>
		/// Each emitter section creates a new emitter and template and makes them current, so the
		/// sections that follow fill this emitter whatever their own index. The file's Y and Z axes
		/// are stored as Z and Y, here and in the later sections.
		/// </summary>
		private void ParseEmitter(List<string> section) {
			currentEmitter = new ParticleEmitter();
			currentEffect.AddEmitter(currentEmitter);
			currentTemplate = new ParticleTemplate();
			currentEmitter.SetTemplate(currentTemplate);
			for (int i = 1; i < section.Count; i++) {
				var line = SplitLine(section[i]);
				switch (line[0].ToLower()) {
					case "lifetime":
						currentEmitter.Lifetime = ToDouble(line[2]);
						break;
					case "delay":
						currentEmitter.Delay = ToDouble(line[2]);
						break;
					case "rate":
						currentEmitter.Rate = ToDouble(line[2]);
						break;
					case "x particle velocity":
						currentTemplate.VelocityX = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "y particle velocity":
						currentTemplate.VelocityZ = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "z particle velocity":
						currentTemplate.VelocityY = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
				}
			}
		}

		/// <summary>
		/// This relies on currentTemplate and currentEmitter from the last emitter section, so one
		/// must come earlier in the file. "Static" and "Ground Normal" are only switched on by a
		/// value of 1.
		/// </summary>
		private void ParseParticle(List<string> section) {
			for (int i = 1; i < section.Count; i++) {
				var line = SplitLine(section[i]);
				switch (line[0].ToLower()) {
					case "lifetime":
						currentTemplate.Lifetime = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "x scale":
						currentTemplate.ScaleX = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "y scale":
						currentTemplate.ScaleZ = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "z scale":
						currentTemplate.ScaleY = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "x scale rate":
						currentTemplate.ScaleRateX = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "y scale rate":
						currentTemplate.ScaleRateZ = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "z scale rate":
						currentTemplate.ScaleRateY = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "drag":
						currentTemplate.Drag = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "color rate":
						currentTemplate.StartColorRatio = ToDouble(line[1]);
						currentTemplate.EndColorRatio = ToDouble(line[2]);
						break;
					case "x offset":
						currentTemplate.PositionX = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "y offset":
						currentTemplate.PositionZ = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "z offset":
						currentTemplate.PositionY = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "fade in":
						currentTemplate.FadeIn = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "fade out":
						currentTemplate.FadeOut = new ParticlePropertyRange(ToDouble(line[1]), ToDouble(line[2]));
						break;
					case "static":
						if (Convert.ToInt32(line[1]) == 1) {
							currentEmitter.Static = true;
						}
						break;
					case "ground normal":
						if (Convert.ToInt32(line[1]) == 1) {
							currentTemplate.GroundNormal = true;
						}
						break;
				}
			}
		}

		private void ParseParticleAttributes(List<string> section) {
			for (int i = 1; i < section.Count; i++) {
				var line = SplitLine(section[i]);
				switch (line[0].ToLower()) {
					case "texture":
						currentEmitter.Texture = line[1];
						break;
					case "color start":
						// Colour channels are read on a 0 to 255 scale and divided down to 0 to 1,
						// so 255 becomes 1.0 and 180 about 0.71.
						currentTemplate.StartColor = new Color(
							ToDouble(line[1])/255,
							ToDouble(line[2])/255,
							ToDouble(line[3])/255,
							ToDouble(line[4])/255,
							EvviRex.ObjectModel3D.Color.colorType.Diffuse);
						break;
					case "color end":
						currentTemplate.EndColor = new Color(
							ToDouble(line[1]) / 255,
							ToDouble(line[2]) / 255,
							ToDouble(line[3]) / 255,
							ToDouble(line[4]) / 255,
							EvviRex.ObjectModel3D.Color.colorType.Diffuse);
						break;
					case "uv1":
						currentTemplate.UV1 = new Vector3d(ToDouble(line[1]), ToDouble(line[2]),0);
						break;
					case "uv2":
						currentTemplate.UV2 = new Vector3d(ToDouble(line[1]), ToDouble(line[2]),0);
						break;
					case "x scale goal":
						currentTemplate.ScaleGoalX = ToDouble(line[1]);
						break;
					case "y scale goal":
						currentTemplate.ScaleGoalZ = ToDouble(line[1]);
						break;
					case "z scale goal":
						currentTemplate.ScaleGoalY = ToDouble(line[1]);
						break;
					case "tempk":
						currentTemplate.TempK = ToDouble(line[1]);
						break;
					case "temprate":
						currentTemplate.TempRate = ToDouble(line[1]);
						break;
					case "blend mode":
						currentEmitter.BlendMode = Convert.ToInt32(line[1]);
						break;
					case "fps":
						currentTemplate.FPS = ToDouble(line[1]);
						break;
					case "texturesize":
						currentTemplate.TextureSize = Convert.ToInt32(line[1]);
						break;
					case "cellsize":
						currentTemplate.CellSize = Convert.ToInt32(line[1]);
						break;
					case "cellstart":
						currentTemplate.CellStart = Convert.ToInt32(line[1]);
						break;
					case "cellend":
						currentTemplate.CellEnd = Convert.ToInt32(line[1]);
						break;
				}
			}
		}

		/// <summary>
		/// Each line starting with '[' opens a new section whose first element is that header.
		/// Lines before the first header go into a list that is never stored, so they are ignored.
		/// </summary>
		private void SplitSections() {
			this.fxSections = new List<List<string>>();
			var section = new List<string>();
			foreach (var line in fxLines) {
				if (line.StartsWith("[")) {
					section = new List<string>();
					this.fxSections.Add(section);
				}
				section.Add(line);
			}
		}


		/// <summary>
		/// Lines starting with "//" are dropped, and any other "//" cuts off the rest of its line.
		/// Lines left empty after trimming are skipped, so every stored line has text.
		/// </summary>
		private void ParseFile(string filename) {
			this.fxLines = new List<string>();
			using (var reader = new StreamReader(filename)) {
				while (!(reader.EndOfStream)) {
					var line = reader.ReadLine();
					if (!line.StartsWith("//")) {
						if (line.Contains("//")) {
							line = line.Substring(0, line.IndexOf("//"));
						}

						line = line.Trim();

						if (line.Length > 0) {
							this.fxLines.Add(line);
						}
					}
				}
			}
		}

		/// <summary>
		/// A null name, or one that already has an extension, is returned unchanged.
		/// </summary>
		private static string EnsureExtension(string filename) {
			if ((filename != null) && (Path.GetExtension(filename).Length == 0)) {
				return Path.ChangeExtension(filename, ".fx");
			}
			return filename;
		}

		/// <summary>
		/// If the name doesn't exist as given, it is placed under the preferred simulator's effects
		/// folder when that folder exists. After EnsureExtension, "light" becomes "&lt;FSX
		/// path&gt;\effects\light.fx"; otherwise the name is returned unchanged.
		/// </summary>
		private static string EnsureFSPath(string filename) {
			if (!File.Exists(filename)) {
				var setting = new FSSetting();
				if ((setting.PreferredFSVersion == FSVersion.FlightSimulatorX) && Directory.Exists(setting.FSXPath)) {
					return string.Format(@"{0}\effects\{1}", setting.FSXPath, filename);
				}
				if ((setting.PreferredFSVersion == FSVersion.FS2004) && Directory.Exists(setting.FS2004Path)) {
					return string.Format(@"{0}\effects\{1}", setting.FS2004Path, filename);
				}
				return filename;
			}
			return filename;
		}

		/// <summary>
		/// Invariant format keeps '.' as the decimal separator, whatever the system culture.
		/// </summary>
		private double ToDouble(string s) {
			return Convert.ToDouble(s, System.Globalization.NumberFormatInfo.InvariantInfo);
		}
	}
}
