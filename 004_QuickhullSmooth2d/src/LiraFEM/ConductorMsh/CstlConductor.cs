/*
 * Exports a mesh of nodes and elements to an ASCII STL text file. Callers fill NodeArr and
 * ElementLiraArr, whose node lists index into NodeArr. WriteFile checks each element, splits
 * quadrilaterals into two triangles and passes each triangle to WriteFacet, which computes its
 * unit normal. Problems found while checking are added to ErrorArr as messages from Module1.aas
 * with leng, and convertMshToLiraElement fills ElementLiraArr from ElementArr in the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace mshConductor
{
    class CstlConductor
    {
        List<mshElement> ElementArr;
        mshConductorLeng leng;

        public List<mshNode> NodeArr;
        public List<ElementLira> ElementLiraArr;
        public List<String> ErrorArr;

        public CstlConductor(mshConductorLeng l)
        {
            ErrorArr = new List<String>();
            ElementLiraArr = new List<ElementLira>();
            NodeArr = new List<mshNode>();
            ElementArr = new List<mshElement>();
            leng = l;
        }

        public Boolean WriteFile(String path)
        {
            // A null path or one shorter than 4 characters is rejected before any file is created.
            if ((path == null) || (path.Length < 4))
            {
                ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_TAB_INT));
                return false;
            }
            // Обработчик числовых констант.
            if (!Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals("."))
            {
                // Doubles are joined into text with the current culture, so any separator other
                // than "." would put it into the STL numbers; the export is refused.
                ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_CMD_LINE));
                return false;
            }
            using (StreamWriter fs_str = File.CreateText(path))
            {
                fs_str.WriteLine("solid mesh");
                for (Int32 i = 0; i < ElementLiraArr.Count; i++)
                {
                    List<int> nd = ElementLiraArr[i].Nodes;
                    // Only 3-node elements, or 4-node elements typed Quadrilateral, are written; a
                    // 4-node element of another type is reported and skipped.
                    bool ok = (nd.Count == 3) || (nd.Count == 4 && ElementLiraArr[i].elType == ElType.Quadrilateral);
                    for (Int32 j = 0; ok && j < nd.Count; j++)
                    {
                        // Every node index must lie in 0..NodeArr.Count-1.
                        ok = (nd[j] >= 0) && (nd[j] < NodeArr.Count);
                    }
                    if (!ok)
                    {
                        // The message ends with the element index i, and the loop goes on, so one
                        // bad element does not stop the file.
                        ErrorArr.Add(Module1.aas(leng, mshMsg.MSH_FILE_ERROR_ELEMENT_N) + i);
                        continue;
                    }
                    // четырехугольник в порядке Лиры [0,1,3,2] - две грани
                    WriteFacet(fs_str, NodeArr[nd[0]], NodeArr[nd[1]], NodeArr[nd[nd.Count - 1]]);
                    // For a quad nd[Count-1] is nd[3], so the facets are 0,1,3 and 0,3,2, split
                    // along the 0-3 diagonal; for a triangle it is nd[2].
                    if (nd.Count == 4)
                    {
                        WriteFacet(fs_str, NodeArr[nd[0]], NodeArr[nd[3]], NodeArr[nd[2]]);
                    }
                }
                fs_str.WriteLine("endsolid mesh");
            }
            return true;
        }

        private static void WriteFacet(StreamWriter fs_str, mshNode a, mshNode b, mshNode c)
        {
            double ux = b.x - a.x, uy = b.y - a.y, uz = b.z - a.z;
            double vx = c.x - a.x, vy = c.y - a.y, vz = c.z - a.z;
            // The normal is (b−a)×(c−a); for a=(0,0,0), b=(1,0,0), c=(0,1,0) it is (0,0,1).
            double nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
            double len = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            // A degenerate triangle has length 0 and is written with normal 0 0 0 instead of
            // dividing by zero.
            if (len > 0)
            {
                nx /= len; ny /= len; nz /= len;
            }
            fs_str.WriteLine("facet normal " + nx + " " + ny + " " + nz);
            fs_str.WriteLine("outer loop");
            fs_str.WriteLine("vertex " + a.x + " " + a.y + " " + a.z);
            fs_str.WriteLine("vertex " + b.x + " " + b.y + " " + b.z);
            fs_str.WriteLine("vertex " + c.x + " " + c.y + " " + c.z);
            fs_str.WriteLine("endloop");
            fs_str.WriteLine("endfacet");
        }

        private Boolean convertMshToLiraElement()
        {
            Int32 k;
            for (k = 0; k < ElementArr.Count; k++)
            {
                ElementLira ll;
                ll = ElementArr[k].getElementLira();
                // Elements that are not correct add their own msgErr and are left out; the method
                // returns true either way.
                if (!ll.korrekt)
                {
                    ErrorArr.Add(ll.msgErr);
                }
                else
                {
                    ElementLiraArr.Add(ll);
                }
            }
            return true;
        }
    }
}
