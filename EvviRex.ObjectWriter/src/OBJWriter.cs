/*
 * Exports an in-memory 3D model as a Wavefront OBJ geometry file plus a companion MTL material
 * file. Write logs the start and reports progress 0. It then writes the material library beside
 * the target path with an .mtl extension, writes the geometry, and finishes with a log entry and
 * progress 1. Both writers use the single outFile field, each opening and closing it in turn, so
 * they have to run one after another. Materials are named by their position in the model's
 * material list, and that naming links usemtl lines in the OBJ to newmtl entries in the MTL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvviRex.Interfaces;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectWriter
{
    public class OBJWriter : IObjectWriter, TransmitEventLogMessage, TransmitProgressMessage
    {

        public event EventLogMessage EventLogMessage;
        public event ProgressMessage ProgressMessage;

        /// <summary>
        /// Shared by WriteMTLFile and WriteOBJFile; each method replaces and closes it, so calls
        /// must not overlap.
        /// </summary>
        StreamWriter outFile;
        /// <summary>
        /// Running count of v lines written so far in the current OBJ file. Faces of later parts
        /// are offset by it.
        /// </summary>
        int vertexCount;

        public OBJWriter()
        {
            // Registered for the object's lifetime; the finalizer below undoes it.
            EventDistributor.Instance.RegisterComponent(this);
        }

        ~OBJWriter()
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        public string[] GetDescription() {
            string[] description = new string[] { "Wavefront OBJ" };
            return description;
        }
        
        public string[] GetExtension() {
            string[] description = new string[] { "OBJ" };
            return description;
        }
        
        public bool Validate(ObjectModel objectModel)  {
            // Every model is accepted; no checks are made before Write.
            return true;
        }

        public bool CheckSettingsCorrectForUsage(bool visualFeedback) {
            return true;
        }
        
        private void raiseLogEvent(string message, EventLogLevel level) {
            // Without subscribers the message is dropped.
            if (EventLogMessage != null)
                EventLogMessage(message, "OBJWriter", DateTime.Now, level);

        }
        
        private void raiseProgressEvent(double p){
            if (ProgressMessage != null)
                ProgressMessage(p, "Writing OBJ");
        }
        
        private void raiseProgressEvent(object sender, ProgressArgs args)
        {
            raiseProgressEvent(args.percentage * .9);  // leave 10% for the file writing
        }
        
        public void Write(string fileName, ObjectModel objectModel) {
            raiseLogEvent("Starting writing of file " + fileName, EventLogLevel.Information);
            raiseProgressEvent(0);

            // The MTL is written first, under the same base name, so the mtllib line in the OBJ
            // points at a file that already exists.
            WriteMTLFile(Path.ChangeExtension(fileName, ".mtl"), objectModel.MaterialList);            
            WriteOBJFile(fileName, objectModel);

            raiseLogEvent("Finished writing of file " + fileName, EventLogLevel.Information);
            raiseProgressEvent(1);

        }

        private void WriteMTLFile(string filename, List<Material> matList)
        {
            outFile = new StreamWriter(filename, false);

            // Color values below use the invariant culture, so the decimal separator is always a
            // dot whatever the machine's locale.
            outFile.WriteLine("# {0} created by ModelConverterX on {1}", filename, DateTime.Now.ToString());
            outFile.WriteLine("#");

            IFormatProvider inv = System.Globalization.NumberFormatInfo.InvariantInfo;

            foreach (Material mat in matList)
            {
                outFile.WriteLine("#");
                // Position 7 becomes mat007. WriteModelPart builds the same name from
                // MaterialList.IndexOf, so the two stay in step.
                outFile.WriteLine("newmtl mat{0}", matList.IndexOf(mat).ToString("000"));

                Texture tex = mat.Texture;
                Color diff = mat.Find(Color.colorType.Diffuse);
                Color ambi = mat.Find(Color.colorType.Ambient);
                Color spec = mat.Find(Color.colorType.Specular);
                Color emis = mat.Find(Color.colorType.Emissive);

                if (ambi != null) 
                    outFile.WriteLine("Ka {0} {1} {2}", ambi.r.ToString("0.000", inv), ambi.g.ToString("0.000", inv), ambi.b.ToString("0.000", inv));

                if (diff != null)
                    outFile.WriteLine("Kd {0} {1} {2}", diff.r.ToString("0.000", inv), diff.g.ToString("0.000", inv), diff.b.ToString("0.000", inv));
                
                if (spec != null)
                    outFile.WriteLine("Ks {0} {1} {2}", spec.r.ToString("0.000", inv), spec.g.ToString("0.000", inv), spec.b.ToString("0.000", inv));
                
                if (emis != null)
                    outFile.WriteLine("Ke {0} {1} {2}", emis.r.ToString("0.000", inv), emis.g.ToString("0.000", inv), emis.b.ToString("0.000", inv));
                
                // The material's main texture file becomes the diffuse map. Specular and bump
                // sub-textures are added only when present.
                if (tex != null)
                    outFile.WriteLine("map_Kd {0}", tex.FileName);

                if (tex != null && tex.HasSubTexture(Texture.TextureType.Specular))
                    outFile.WriteLine("map_Ks {0}", tex.GetSubTexture(Texture.TextureType.Specular));

                if (tex != null && tex.HasSubTexture(Texture.TextureType.Bump))
                    outFile.WriteLine("map_bump {0}", tex.GetSubTexture(Texture.TextureType.Bump));

            }

            outFile.Close();
        }

        private void WriteOBJFile(string filename, ObjectModel obj)
        {
            outFile = new StreamWriter(filename, false);
            // must keep track of the vertices written 
            vertexCount = 0;  

            outFile.WriteLine("# {0} created by ModelConverterX on {1}", filename, DateTime.Now.ToString());
            outFile.WriteLine("#");
            // Only the file name is written, not the full path, so the OBJ expects the MTL in its
            // own folder.
            outFile.WriteLine("mtllib {0}", Path.ChangeExtension(Path.GetFileName(filename), ".mtl"));

            Transformation t;
            int partIndex, matIndex;
            // With ExportHighestLOD only the parts of the model's highest LOD are written.
            ObjectWriterSettings settings = new ObjectWriterSettings();
            int highestLOD = obj.GetHighestLOD();

            foreach (ModelPart mp in obj.ModelPartList)
            {
                // Parts with an empty LOD are always skipped. When ExportHighestLOD is off, all
                // other parts are written.
                if (!mp.EmptyLOD && (!settings.ExportHighestLOD || mp.LOD == highestLOD))
                {
                    // The part's total transformation is applied to the vertices it writes.
                    t = obj.RootNode.GetTotalTransformation(mp);
                    partIndex = obj.ModelPartList.IndexOf(mp);
                    matIndex = obj.MaterialList.IndexOf(mp.Material);
                    // Progress is raised before each part is written. With 4 parts, part 2 reports
                    // 0.5, and the last part reports 0.75 until Write raises 1.
                    raiseProgressEvent((double)partIndex / obj.ModelPartList.Count);
                    WriteModelPart(mp, t, partIndex, matIndex);
                }
            }
            
            outFile.Close();

        }

        private void WriteModelPart(ModelPart p, Transformation t, int index, int matIndex)
        {
            
            outFile.WriteLine("#");
            outFile.WriteLine("# part {0}", index);
            outFile.WriteLine("#");
            
            // Vertices are not shared: each triangle writes its own three v, vn and vt lines, so
            // positions repeat where triangles meet.
            foreach (Triangle tri in p.TriangleList) {

                foreach(Vertex v in t.Apply(tri).Vertices) {
                    outFile.WriteLine("v {0} {1} {2}",
                            v.Coor.x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo),
                            v.Coor.y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo),
                            v.Coor.z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));

                    outFile.WriteLine("vn {0} {1} {2}",
                            v.Normal.x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo),
                            v.Normal.y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo),
                            v.Normal.z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));

                    outFile.WriteLine("vt {0} {1} {2}",
                            v.TexCoor.x.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo),
                            v.TexCoor.y.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo),
                            v.TexCoor.z.ToString("0.00000", System.Globalization.NumberFormatInfo.InvariantInfo));
                }
            }

            // A single material applies to every face of the part, so usemtl comes once, before
            // the f lines.
            outFile.WriteLine("usemtl mat{0}", matIndex.ToString("000"));

            // OBJ indices are 1-based and count across the whole file. If 3 earlier triangles left
            // vertexCount at 9, a 2-triangle part writes faces 10/11/12 and 13/14/15 and leaves
            // vertexCount at 15. This relies on each transformed triangle having yielded exactly
            // three vertices above.
            for (int i = 0; i < p.TriangleList.Count; i++)
            {
                // use the same index for all three points
                outFile.WriteLine("f {0}/{0}/{0} {1}/{1}/{1} {2}/{2}/{2}", vertexCount + 1, vertexCount + 2, vertexCount + 3);
                vertexCount += 3;
            }            

        }

    }

}
