/*
 * Runs a configuration file of STEP|arg|arg lines against processing steps found by reflection.
 * Step instances are built once and looked up by the name each returns. A file is validated in
 * full before anything runs, and a single invalid line stops processing. Valid lines then run in
 * file order over one shared list of grid cells, with each step cleaned after use and its time
 * added to a total for its name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using EvviRex.Interfaces;
using System.Diagnostics;

namespace EvviRex.scenProc
{
	public class SceneryProcessor : TransmitEventLogMessage
	{
		/// <summary>
		/// Holds the configuration lines that are neither empty nor comments, in file order.
		/// </summary>
		private List<string> commandList;
		
		/// <summary>
		/// Keeps one shared instance per step name, reused for every line that names it.
		/// </summary>
		private Dictionary<string,ProcStep> stepDict;
		/// <summary>
		/// Seconds spent per step name, added up over repeated lines.
		/// </summary>
		private Dictionary<string,double> timeDict;
		
		public SceneryProcessor() {
			EventDistributor.Instance.RegisterComponent(this);
			
			InitSteps();
		}
		
		#region TransmitEventLogMessage implementation
		public event EventLogMessage EventLogMessage;
		#endregion
		
		#region private Methods
		private void RaiseEventLogMessage(string message, EventLogLevel level) {
			if(EventLogMessage != null) {
				EventLogMessage(message, "SceneryProcessor", DateTime.Now, level);
			}
		}
		#endregion
		
		/// <summary>
		/// Unregisters from the event distributor the constructor registered with.
		/// </summary>
		~SceneryProcessor() {
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		/// <summary>
		/// Looks through this assembly for every type assignable to ProcStep, other than ProcStep
		/// itself.
		/// </summary>
		private void InitSteps() {
			stepDict = new Dictionary<string, ProcStep>();
			
			Assembly assem = Assembly.GetExecutingAssembly();
			Type baseStepType = typeof(ProcStep);
			
			foreach (Type t in assem.GetTypes()) {
				if (baseStepType.IsAssignableFrom(t) && t != baseStepType) {
					ConstructorInfo[] constructors = t.GetConstructors();
					if (constructors.Length > 0) {
						object[] constructorArgs = new object[]{};
						// Invokes the first public constructor with no arguments.
						ProcStep step = (ProcStep)constructors[0].Invoke(constructorArgs);
						
						// If a second type returns a name already present, Dictionary.Add throws.
						stepDict.Add(step.Name(),step);
					}
				}
			}
		}
		#region Public Methods
		
		/// <summary>
		/// Relative paths in later commands resolve against the configuration file's folder; a bare
		/// file name leaves the current directory unchanged.
		/// </summary>
		public static void SetWorkingFolder(string filename) {
			if (Path.GetDirectoryName(filename) != string.Empty)
				Directory.SetCurrentDirectory(Path.GetDirectoryName(filename));
		}
		
		public AttributeType GetAttributeType(string step, int numAttribute) {
			if (stepDict.ContainsKey(step)) {
				return stepDict[step].GetAttributeType(numAttribute);
			}
			
			return AttributeType.None;
		}
		
		public void ProcessFile(string filename) {
			if (File.Exists(filename)) {
				SetWorkingFolder(filename);
				
				ParseCommandList(filename);
				// Nothing runs unless every line is valid.
				if (Validate()) {
					Process();
					PrintTimeUsage();
				}
			}
		}
		
		public void ValidateFile(string filename) {
			if (File.Exists(filename)) {
				SetWorkingFolder(filename);
				
				RaiseEventLogMessage("Validating configuration file", EventLogLevel.Information);

				ParseCommandList(filename);
				Validate();
				
				RaiseEventLogMessage("Done validating configuration file", EventLogLevel.Information);
			}
		}
		#endregion
		#region Private Methods
		private void ParseCommandList(string confFile) {
			commandList = new List<string>();
			
			using (StreamReader file = new StreamReader(confFile)) {
				while (!file.EndOfStream) {
					string line = file.ReadLine();
					line = line.Trim();
					if (line.Length > 0 && !line.StartsWith("#"))
						commandList.Add(line);
				}
			}
		}
		
		/// <summary>
		/// Everything after the step name becomes an argument: "CREATEPOLYGON|f|255;0;0" gives the
		/// arguments "f" and "255;0;0".
		/// </summary>
		public bool ValidateLine(string cmd) {
			string[] lineParts = cmd.Split(new char[]{'|'});
			
			if (stepDict.ContainsKey(lineParts[0])) {
				string[] arguments = new string[lineParts.Length-1];
				for (int i=1; i<lineParts.Length; i++) {
					arguments[i-1] = lineParts[i];
				}

				bool result = stepDict[lineParts[0]].Validate(arguments);
				// Cleaned after each use because the same instance serves later lines.
				stepDict[lineParts[0]].Clean();
				
				return result;
			} else {
				RaiseEventLogMessage(String.Format("Failed to find processing step {0}", lineParts[0]), EventLogLevel.Error);
				return false;
			}
		}
		
		private bool Validate() {
			bool allValid = true;
			
			// Keeps going after a failure so that every invalid line gets logged.
			foreach (string cmd in commandList) {
				bool lineIsValid = ValidateLine(cmd);
				if (!lineIsValid)
					allValid = false;
			}
			
			return allValid;
		}
		
		private void Process() {
			// The same cell list goes to every step in order, so each step works on what earlier
			// steps left in it.
			List<GridCell> cells = new List<GridCell>();
			timeDict = new Dictionary<string, double>();
			
			foreach (string cmd in commandList) {
				string[] lineParts = cmd.Split(new char[]{'|'});
				
				if (stepDict.ContainsKey(lineParts[0])) {
					try {
						DateTime start = DateTime.Now;
						string[] arguments = new string[lineParts.Length - 1];
						for (int i=1; i<lineParts.Length; i++) {
							arguments[i-1]=lineParts[i];
						}
						
						stepDict[lineParts[0]].Process(cells, arguments);
						stepDict[lineParts[0]].Clean();
						
						DateTime finish = DateTime.Now;
						
						if (!timeDict.ContainsKey(lineParts[0]))
							timeDict.Add(lineParts[0], 0);
						
						// A step that throws records no time.
						timeDict[lineParts[0]] += (finish - start).TotalSeconds;
					} catch (Exception exc) {
						RaiseEventLogMessage(String.Format("Error while performing step {0}", lineParts[0]), EventLogLevel.Error);
						RaiseEventLogMessage(exc.Message, EventLogLevel.Error);
					}
				} else {
					RaiseEventLogMessage(String.Format("Failed to find processing step {0}", lineParts[0]), EventLogLevel.Error);
				}
			}
		}
		
		private void PrintTimeUsage() {
			double total = 0;
			
			RaiseEventLogMessage("scenProc finished processing", EventLogLevel.Information);
			
			foreach (KeyValuePair<string, double> kvp in timeDict) {
				// Each value is right-aligned in eight characters with two decimals, for example "
				// 1.50 seconds for CREATEPOLYGON".
				RaiseEventLogMessage(String.Format("{0,8} seconds for {1}", kvp.Value.ToString("0.00"), kvp.Key), EventLogLevel.Information);
				total += kvp.Value;
			}
			RaiseEventLogMessage(String.Format("{0,8} seconds total", total.ToString("0.00")), EventLogLevel.Information);
		}
		#endregion
	}
}
