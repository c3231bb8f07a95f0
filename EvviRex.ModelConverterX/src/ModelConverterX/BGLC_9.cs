using System.Diagnostics;
using System.IO;
using EvviRex.ObjectWriter;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// The FS2004 MDL compiler BGLC_9, which the SDK keeps beside MakeMDL.
    /// </summary>
    public static class BGLC_9
    {
        /// <summary>
        /// Compiles an ASM source into the MDL of the same name beside it; includes are found in
        /// the ASM's folder.
        /// </summary>
        public static void CompileASM(string asmFile)
        {
            ObjectWriterSettings settings = new ObjectWriterSettings();
            Process process = new Process();
            process.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(settings.MakeMDLPath), "BGLC_9.exe");
            process.StartInfo.Arguments = "/MDL \"" + asmFile + "\"";
            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(asmFile);
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            process.WaitForExit();
        }
    }
}
