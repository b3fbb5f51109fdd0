/*
 * Opens exported model files in external programs and prepares data for the export. OpenInVisor
 * starts LiraFEM.exe directly, or falls back to a shell open of the file. OpenInSapfir starts a
 * SapfirApplication and imports both files together, or whichever one exists. ExportToS2LFile
 * writes the model to a temporary file, writes a small script that points at it, and hands that
 * script to OpenInSapfir. FindSectionRotation turns an element's analytical local axes into a
 * section angle. CreateCompatibleToRevitCrossSection picks section options for framing and column
 * elements.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;

using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Structure;

using System.Windows.Forms;
using System.Threading;

using RalriZoFormSupport;

using RalriZo.RalriZoResources;

using RalriZo.Exceptions;

namespace RalriZo
{
    public partial class ExportToLira : IExternalCommand
    {
        void OpenInVisor(string FileName)
        {
            if (!System.IO.File.Exists(FileName))
                throw new ExportToLiraException(ExportToLiraException.Coz.kErrorNoLiraKmFile, FileName);

            Mutex m = null;

            try
            {
                // OpenExisting throws when no such mutex exists; the empty catch leaves m null,
                // and only then is a direct start attempted.
                m = Mutex.OpenExisting(Utility.GetLiraRegistryProduct().ToUpper());
            }
            catch
            {
            }

            Process p = null;

            if (m == null)
            {
                ProcessStartInfo psi = new ProcessStartInfo();

                psi.FileName = Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kLiraDir_Base) + @"\LiraFEM.exe";
                psi.WindowStyle = ProcessWindowStyle.Normal;

                psi.Arguments = FileName;

                // Quoting a path that contains spaces keeps it a single command-line argument.
                if (FileName.IndexOf(' ') > -1)
                    psi.Arguments = "\"" + psi.Arguments + "\"";

                psi.UseShellExecute = false;

                try
                {
                    p = System.Diagnostics.Process.Start(psi);
                }
                catch
                {
                }
            }

            // This fallback runs when the mutex was found, or when the direct start threw or
            // returned no process.
            if (m != null || p == null)
            {
                Utility.ShellExecuteInfo execInfo = new Utility.ShellExecuteInfo();

                execInfo.Size = Marshal.SizeOf(execInfo);
                // In ShellExecuteEx, mask 1 tells the call to use the Class field. The file is
                // then opened through the LiraFEM.Document class whatever its extension; Show 1 is
                // a normal window.
                execInfo.Mask = 1;
                execInfo.Verb = "open";
                execInfo.File = FileName;
                execInfo.Show = 1;
                execInfo.Class = "LiraFEM.Document";

                // ShellExecuteEx returns zero on failure.
                if (Utility.ShellExecuteEx(ref execInfo) == 0)
                    throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpenVisor, null);
            }
        }

        void OpenInSapfir(string LiraKmFileName, string IfcFileName)
        {
            SapfirApplication sapApp = new SapfirApplication(true);
            sapApp.RunApp();

            bool bIfc = System.IO.File.Exists(IfcFileName);
            bool bLiraKm = System.IO.File.Exists(LiraKmFileName);

            // An IFC file and a LiraKm file together go through ImportRevitModel in a new
            // document; a single existing file is imported on its own.
            if (bIfc && bLiraKm)
                sapApp.NewDocument().ImportRevitModel(IfcFileName, LiraKmFileName);

            else if (bIfc || bLiraKm)
                sapApp.ImportFile(bLiraKm ? LiraKmFileName : IfcFileName);

            else
                throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpen0Files, null);
        }

        void ExportToS2LFile(string FileName, bool bDoIntersect, bool bDoMesh, bool bVisibleOnly)
        {
            string FN1 = System.IO.Path.GetTempFileName();

            ExportToLiraKmFile(FN1, bVisibleOnly);

            FileInfo fi = new FileInfo(FN1);

            // An empty export returns before any script is written or Sapfir is started.
            if (fi.Length < 1)
                return;

            string KmScriptFileName = System.IO.Path.GetTempFileName();

            String[] Scipt =
            {
                "[KmImport]",
                "ModelFile = "   + FN1,
                "Mode = "        + "PassModelFromRevit",
                "DoIntersect = " + (bDoIntersect ? 1 : 0).ToString(),
                "DoMesh = "      + (bDoMesh ? 1 : 0).ToString(),
                "S2LFileName = " + FileName,
                "RcNorms = "     + 7.ToString()
            };

            // Encoding.Unicode writes UTF-16 with a byte-order mark.
            System.IO.File.WriteAllLines(KmScriptFileName, Scipt, Encoding.Unicode);

            // The IFC name is empty, so File.Exists is false for it. The existing script therefore
            // goes through ImportFile.
            OpenInSapfir(KmScriptFileName, "");
        }

        double FindSectionRotation(RevitFamilyReference Inst, XYZ Beg, XYZ End, ref bool bReverse)
        {
            // The early returns give 0 and leave bReverse unchanged.
            if (Inst.El == null || Beg == null || End == null)
            {
                return 0.0;
            }

            AnalyticalModelStick am = (object)GetAnalyticalModel(Inst.El) as AnalyticalModelStick;

            if (am == null)
            {
                return 0.0;
            }

            Transform TrB = am.GetLocalCoordinateSystem(Beg);
            Transform TrE = am.GetLocalCoordinateSystem(End);

            if (TrB == null || TrE == null)
            {
                return 0.0;
            }

            KM.Point3D pb = (KM.Point3D)(MathD.Point3D)Beg;
            KM.Point3D pe = (KM.Point3D)(MathD.Point3D)End;

            KM.IKmUcs Ucs = KmCreator.New("Km.KmUcs") as KM.KmUcs;
            Ucs.SetFromPoints(ref pb, ref pe, 0.0);

            // The local Y axes at both ends are summed and normalised, then expressed in a UCS
            // built along Beg→End. The y and z parts of that vector form the in-section direction.
            KM.Vector3D v = (KM.Vector3D)((MathD.Vector3D)TrB.BasisY + (MathD.Vector3D)TrE.BasisY).Norm();
            v = Ucs.TransformVector(ref v, null);

            MathD.Vector2D a = new MathD.Vector2D(1, 0);

            MathD.Vector2D b = new MathD.Vector2D(v.y, v.z);

            if (Inst.FacingFlipped)
                b = -b;

            // The angle is measured from (1,0). For example, v = (0,0,1) in the UCS gives b =
            // (0,1), the angle between the two axes; a flipped facing negates b first.
            double dAngle = MathD.Vector2D.Angle(a, b);

            bReverse = Inst.FacingFlipped;

            return (dAngle);
        }

        /// <summary>
        /// Only structural framing and structural columns are handled, each with its own section
        /// options; any other category returns false.
        /// </summary>
        bool CreateCompatibleToRevitCrossSection(RevitFamilyReference Inst, ref SecData Dat)
        {
            if (Value(Inst.Symbol.Category.Id) == (long)BuiltInCategory.OST_StructuralFraming)
                return CreateCompatibleToRevitCrossSection(Inst, m_Ops.FrmSecs, ref Dat);

            if (Value(Inst.Symbol.Category.Id) == (long)BuiltInCategory.OST_StructuralColumns)
                return CreateCompatibleToRevitCrossSection(Inst, m_Ops.ColSecs, ref Dat);

            return false;
        }

    }

}
