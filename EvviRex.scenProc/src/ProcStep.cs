/*
 * Base class for processing steps: subclasses give their name, help text and how many arguments of
 * which types they take, and do the work in Process. Validate uses those declarations to check a
 * command's arguments, logging each problem through the EventLogMessage event, while long steps
 * report progress through ProgressMessage. Each step registers with the shared EventDistributor
 * when it is built and unregisters in its finalizer.
 */
#region Using directives

using System;
using System.IO;
using System.Collections.Generic;


using EvviRex.ObjectWriter;
using EvviRex.ObjectModel3D;
using EvviRex.Utils;
using EvviRex.Interfaces;

#endregion

namespace EvviRex.scenProc
{
    public abstract class ProcStep : TransmitProgressMessage, TransmitEventLogMessage
    {
        public ProcStep()
        {
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// Finalizers run whenever the garbage collector decides, so a discarded step stays
        /// registered for an unknown time.
        /// </summary>
        ~ProcStep()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        public abstract void Process(List<GridCell> cells, string[] arguments);
        public abstract string SampleLine();
        public abstract string DescriptionText();
        public abstract void Clean();
        public abstract string Name();
        public abstract int MinimumAttributes();
        public abstract int MaximumAttributes();
        public abstract AttributeType GetAttributeType(int attributeNum);

        public event ProgressMessage ProgressMessage;
        public event EventLogMessage EventLogMessage;

        /// <summary>
        /// The count is checked first; for IMPORTDXF, which takes 3 or 4, two arguments log
        /// "IMPORTDXF requires between 3 and 4 arguments". After that every argument is checked
        /// against the type for its position without stopping at the first failure, so all problems
        /// are logged in one pass.
        /// </summary>
        public bool Validate(string[] arguments)
        {

            if (arguments.Length < MinimumAttributes() || arguments.Length > MaximumAttributes())
            {
                if (MinimumAttributes() == MaximumAttributes())
                    RaiseEventLogMessage(String.Format("{0} requires {1} arguments", Name(), MinimumAttributes()), EventLogLevel.Error);
                else
                    RaiseEventLogMessage(String.Format("{0} requires between {1} and {2} arguments", Name(), MinimumAttributes(), MaximumAttributes()), EventLogLevel.Error);

                return false;

            }

            bool returnValue = true;

            //validity check of the different elements
            for (int i = 0; i < arguments.Length; i++)
            {
                bool attr = ValidateArgument(arguments[i], GetAttributeType(i));
                if (attr == false)
                    returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Double.TryParse uses the current culture, so the accepted decimal separator follows the
        /// system settings.
        /// </summary>
        private bool ValidateNumber(string value)
        {
            double tempValue;
            bool returnValue = Double.TryParse(value, out tempValue);
            if (returnValue == false)
                RaiseEventLogMessage(String.Format("Attribute {0} is not a valid number", value), EventLogLevel.Error);

            return returnValue;
        }

        /// <summary>
        /// Needs exactly expectedArguments parts split on ';', for example "1;2" for Number2.
        /// "1;2;3" fails on the count and "1;x" on its second value; checking stops at the first
        /// bad value.
        /// </summary>
        private bool ValidateNumberList(string value, int expectedArguments)
        {
            string[] list = value.Split(new char[] { ';' });

            if (list.Length != expectedArguments)
            {
                RaiseEventLogMessage(String.Format("Argument {0} should provide {1} values", value, expectedArguments), EventLogLevel.Error);
                return false;
            }

            for (int i = 0; i < list.Length; i++)
            {
                bool returnValue = ValidateNumber(list[i]);
                if (returnValue == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The Guid constructor throws on a malformed string, and the catch turns that into a
        /// logged error and a false result.
        /// </summary>
        private bool ValidateGUID(string value)
        {
            try
            {
                Guid gd = new Guid(value);

                return true;
            }
            catch
            {
                RaiseEventLogMessage(String.Format("Guid {0} is not valid", value), EventLogLevel.Error);
            }

            return false;
        }

        private bool ValidateFolder(string value)
        {
            if (Directory.Exists(value) == false)
            {
                RaiseEventLogMessage("Directory specified does not exist", EventLogLevel.Error);
                return false;
            }
            return true;
        }

        private bool ValidateFilename(string value)
        {
            if (File.Exists(value) == false)
            {
                RaiseEventLogMessage("File specified does not exist", EventLogLevel.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts a bare name only: "roads" passes, "out/roads" fails on its folder part, and
        /// "roads.bgl" or "my.roads" fails because any dot is refused.
        /// </summary>
        private bool ValidateBaseFilename(string value)
        {
            if (Path.GetDirectoryName(value) != String.Empty)
            {
                RaiseEventLogMessage(String.Format("Argument {0} should not contain path information", value), EventLogLevel.Error);
                return false;
            }

            if (Path.GetExtension(value) != String.Empty || value.Contains("."))
            {
                RaiseEventLogMessage(String.Format("Argument {0} should not contain a file extension", value), EventLogLevel.Error);
                return false;
            }

            return true;
        }

        private bool ValidateGridSize(string value)
        {
            //the value "AGN" means a grid size of a V3facility covering the whole globe
            //so we can simply allow it, since it will be validated in the appropriate processing step
            if (value == "AGN")
                return true;

            // With a ';' two numbers are required, such as "0.5;0.25"; otherwise a single number.
            if (value.Contains(";"))
                return ValidateNumberList(value, 2);
            else
                return ValidateNumber(value);
        }

        /// <summary>
        /// Only the form is checked: "NOREPROJ" or any text starting with "+proj" passes, and the
        /// rest of the string is not parsed here.
        /// </summary>
        private bool ValidateProjection(string value)
        {
            if (value == "NOREPROJ")
                return true;

            if (value.StartsWith("+proj"))
                return true;

            RaiseEventLogMessage(String.Format("{0} is not a valid projection string", value), EventLogLevel.Error);    
            
            return false;
        }

        /// <summary>
        /// Either "*" or four numbers separated by ';'.
        /// </summary>
        private bool ValidateBoundingBox(string value)
        {
            if (value == "*")
                return true;

            return ValidateNumberList(value, 4);
        }

        /// <summary>
        /// Types without a case here, such as String and Any, are accepted as they are.
        /// </summary>
        public bool ValidateArgument(string value, AttributeType attributeType)
        {
            switch (attributeType)
            {
                case AttributeType.Number: return ValidateNumber(value);
                case AttributeType.Number2: return ValidateNumberList(value, 2);
                case AttributeType.Number3: return ValidateNumberList(value, 3);
                case AttributeType.Number4: return ValidateNumberList(value, 4);
                case AttributeType.VegetationGUID: return ValidateGUID(value);
                case AttributeType.LibraryObjectGUID: return ValidateGUID(value);
                case AttributeType.RoofGUID: return ValidateGUID(value);
                case AttributeType.PolyBuildingGUID: return ValidateGUID(value);
                case AttributeType.Folder: return ValidateFolder(value);
                case AttributeType.Filename: return ValidateFilename(value);
                case AttributeType.BaseFilename: return ValidateBaseFilename(value);
                case AttributeType.GridSize: return ValidateGridSize(value);
                case AttributeType.Projection: return ValidateProjection(value);
                case AttributeType.BoundingBox: return ValidateBoundingBox(value);
                case AttributeType.FSVersion: return ValidateFSVersion(value);
                default: return true;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on "FSX" or "FS2004".
        /// </summary>
        private bool ValidateFSVersion(string value)
        {
            if (value == "FSX")
                return true;
            else if (value == "FS2004")
                return true;

            RaiseEventLogMessage(String.Format("{0} is not a valid FS version", value), EventLogLevel.Error);
            return false;

        }

        /// <summary>
        /// Events without subscribers drop the message.
        /// </summary>
        internal void RaiseProgressMessage(double progress, string action)
        {
            if (ProgressMessage != null)
                ProgressMessage(progress, action);
        }

        /// <summary>
        /// Each message carries the step's Name() and the local time of the call.
        /// </summary>
        internal void RaiseEventLogMessage(string message, EventLogLevel level)
        {
            if (EventLogMessage != null)
                EventLogMessage(message, Name(), DateTime.Now, level);
        }

        public string HelpText()
        {
            return SampleLine() + Environment.NewLine + DescriptionText();
        }

    }
}
