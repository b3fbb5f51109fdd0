/*
 * Reads a text mesh file that is split into sections by keyword lines, and turns it into a list of
 * nodes and a list of typed elements. Error messages are collected through Module1.GetMessage for
 * the chosen leng. ReadFile scans the file once. It sorts each trimmed, lowercased line into a
 * bucket for the current section and reads the dimension value. It then passes the vertex bucket
 * to ParseNodes and the five element buckets to ParseElements, in that order, and stops at the
 * first step that fails. Both parsers split lines on spaces and tabs and drop empty tokens through
 * RemoveBlankLines, and the results stay in the public fields for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace mshConductor
{
    /// <summary>
    /// Its public fields are filled by ReadFile through the two private parsers.
    /// </summary>
    class CmeshConductor
    {
        /// <summary>
        /// Passed to Module1.GetMessage with every error code, so it selects the text of each
        /// message written to ErrorArr.
        /// </summary>
        public mshConductorLeng leng;
        /// <summary>
        /// Filled by ParseNodes in file order, so after a successful read the node numbered i in
        /// the file sits at index i - 1, which is what the 0-based element indices refer to.
        /// </summary>
        public List<mshNode> NodeArr;
        /// <summary>
        /// Elements are appended in the order edges, triangles, quadrilaterals, tetrahedra,
        /// hexahedra, whatever order the sections had in the file. Unlike NodeArr it is never
        /// reset, so a second ReadFile on the same instance appends to the first result.
        /// </summary>
        public List<ElementLira> ElementLiraArr;
        /// <summary>
        /// Accumulates messages across calls and is never cleared. It can hold per-line element
        /// errors even when ReadFile returns true.
        /// </summary>
        public List<string> ErrorArr;

        /// <summary>
        /// Starts with empty lists so callers can read them even if ReadFile is never called or
        /// fails early.
        /// </summary>
        public CmeshConductor(mshConductorLeng l)
        {
            this.ErrorArr = new List<string>();
            this.ElementLiraArr = new List<ElementLira>();
            this.NodeArr = new List<mshNode>();

            this.leng = l;
        }

        /// <summary>
        /// Returns true only when nodes and elements were both parsed. On false, the last entry
        /// added to ErrorArr names the step that failed.
        /// </summary>
        public bool ReadFile(string path)
        {
            string str;
            // A path that is null or shorter than four characters goes straight to the
            // INCORRECTFILENAME error at the end of the method.
            if ((path != null) && (path.Length >= 4))
            {
                // int.Parse and double.Parse below use the current culture, so under a culture
                // whose decimal separator is not a period a value written as 1.5 would not be read
                // as intended; the read is refused instead.
                string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (!decimalSeparator.Equals("."))
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NOTCORRECTSEPDECIMAL));
                    GC.KeepAlive(this);
                    return false;
                }
                // Used when the file has no dimension section or its value cannot be parsed.
                short dimension = 2;
                List<string> vertexLines = new List<string>();
                List<string> edgeLines = new List<string>();
                List<string> triangleLines = new List<string>();
                List<string> quadrilateralLines = new List<string>();
                List<string> tetrahedronLines = new List<string>();
                List<string> hexahedronLines = new List<string>();
                // A missing file raises no error here: all buckets stay empty and the vertex check
                // below reports absent nodes.
                if (File.Exists(path))
                {
                    StreamReader reader = File.OpenText(path);
                    try
                    {
                        str = null;
                        // Every keyword line resets all of these flags, so at most one is true at
                        // a time; it marks the section the following data lines belong to.
                        bool inDimension = false;
                        bool inVertices = false;
                        bool inEdges = false;
                        bool inTriangles = false;
                        bool inQuadrilaterals = false;
                        bool inTetrahedra = false;
                        bool inHexahedra = false;
                        while (true)
                        {
                            str = reader.ReadLine();
                            if (str == null)
                            {
                                break;
                            }
                            // Keywords are matched after lowercasing and trimming, so "Vertices"
                            // and "  VERTICES " both open the vertex section. Data lines are
                            // stored in this same normalized form.
                            str = str.ToLower();
                            str = str.Trim();
                            // The value may follow the keyword on the same line: "Dimension 3"
                            // becomes "3" after the nine-character keyword is cut off, and it
                            // falls through to the dimension branch below. A bare "Dimension"
                            // continues, and the value is read from the next line.
                            if (str.Equals("dimension") || str.StartsWith("dimension ") || str.StartsWith("dimension\t"))
                            {
                                inDimension = true;
                                inVertices = false;
                                inEdges = false;
                                inTriangles = false;
                                inQuadrilaterals = false;
                                inTetrahedra = false;
                                inHexahedra = false;
                                str = str.Substring(9).Trim();
                                if (str.Length == 0)
                                {
                                    continue;
                                }
                            }
                            if (str.Equals("vertices"))
                            {
                                inDimension = false;
                                inVertices = true;
                                inEdges = false;
                                inTriangles = false;
                                inQuadrilaterals = false;
                                inTetrahedra = false;
                                inHexahedra = false;
                                continue;
                            }
                            if (str.Equals("edges"))
                            {
                                inDimension = false;
                                inVertices = false;
                                inEdges = true;
                                inTriangles = false;
                                inQuadrilaterals = false;
                                inTetrahedra = false;
                                inHexahedra = false;
                                continue;
                            }
                            if (str.Equals("triangles"))
                            {
                                inDimension = false;
                                inVertices = false;
                                inEdges = false;
                                inTriangles = true;
                                inQuadrilaterals = false;
                                inTetrahedra = false;
                                inHexahedra = false;
                                continue;
                            }
                            if (str.Equals("quadrilaterals"))
                            {
                                inDimension = false;
                                inVertices = false;
                                inEdges = false;
                                inTriangles = false;
                                inQuadrilaterals = true;
                                inTetrahedra = false;
                                inHexahedra = false;
                                continue;
                            }
                            if (str.Equals("tetrahedra"))
                            {
                                inDimension = false;
                                inVertices = false;
                                inEdges = false;
                                inTriangles = false;
                                inQuadrilaterals = false;
                                inTetrahedra = true;
                                inHexahedra = false;
                                continue;
                            }
                            if (str.Equals("hexaedra"))
                            {
                                inDimension = false;
                                inVertices = false;
                                inEdges = false;
                                inTriangles = false;
                                inQuadrilaterals = false;
                                inTetrahedra = false;
                                inHexahedra = true;
                                continue;
                            }
                            // These keywords close the current section without opening a new one.
                            // Their data lines match no flag and are dropped, as are lines before
                            // the first keyword.
                            if (str.Equals("end") || str.Equals("normals") || str.Equals("tangents") || str.Equals("normalatvertices") || str.Equals("normalattrianglevertices") || str.Equals("normalatquadrilateralvertices") || str.Equals("tangentatedges"))
                            {
                                inDimension = false;
                                inVertices = false;
                                inEdges = false;
                                inTriangles = false;
                                inQuadrilaterals = false;
                                inTetrahedra = false;
                                inHexahedra = false;
                                continue;
                            }
                            // A line with more than one token is skipped and the flag stays set,
                            // so the next line is tried. An unparsable single token logs an error
                            // and keeps the previous dimension.
                            if (inDimension)
                            {
                                string[] parts = str.Split(new char[2]
                                {
                                    ' ',
                                    '\t'
                                });
                                if (parts.Length != 1)
                                {
                                    continue;
                                }
                                try
                                {
                                    dimension = (short)int.Parse(parts[0]);
                                }
                                catch (FormatException)
                                {
                                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.DIMENSIONISABSENT) + str));
                                }
                                // Any value other than 2 or 3 is replaced by 2, so ParseNodes
                                // receives only those two.
                                if (dimension != 2)
                                {
                                    dimension = ((dimension == 3) ? dimension : ((short)2));
                                }
                                inDimension = false;
                                continue;
                            }
                            // Section lines, blank ones included, are kept as lowercased and
                            // trimmed text. The parsers expect the first line of each section to
                            // be its count.
                            if (inVertices)
                            {
                                vertexLines.Add(str);
                                continue;
                            }
                            if (inEdges)
                            {
                                edgeLines.Add(str);
                                continue;
                            }
                            if (inTriangles)
                            {
                                triangleLines.Add(str);
                                continue;
                            }
                            if (inQuadrilaterals)
                            {
                                quadrilateralLines.Add(str);
                                continue;
                            }
                            if (inTetrahedra)
                            {
                                tetrahedronLines.Add(str);
                                continue;
                            }
                            if (inHexahedra)
                            {
                                hexahedronLines.Add(str);
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.FAILEDTOLOADASTRINGFROMTHEFILE));
                        GC.KeepAlive(this);
                        return false;
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                    }
                }
                // An empty vertex bucket covers both a missing file and a file without a vertices
                // section.
                if (vertexLines.Count == 0)
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NODESAREABSENT));
                    GC.KeepAlive(this);
                    return false;
                }
                // At least one element section must have collected a line; ParseElements then
                // applies its own stricter check on the number of lines.
                if (((edgeLines.Count == 0) && (triangleLines.Count == 0)) && ((quadrilateralLines.Count == 0) && (tetrahedronLines.Count == 0)) && (hexahedronLines.Count == 0))
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.ELEMENTSAREABSENT));
                    GC.KeepAlive(this);
                    return false;
                }
                // Nodes are parsed first; element parsing runs only if they succeeded.
                if (!this.ParseNodes(vertexLines, dimension))
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NODESCANNOTBEREAD));
                    GC.KeepAlive(this);
                    return false;
                }
                vertexLines.Clear();
                if (!this.ParseElements(edgeLines, triangleLines, quadrilateralLines, tetrahedronLines, hexahedronLines))
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.ELEMENTSCANNOTBEREAD));
                    GC.KeepAlive(this);
                    return false;
                }
                edgeLines.Clear();
                triangleLines.Clear();
                quadrilateralLines.Clear();
                tetrahedronLines.Clear();
                hexahedronLines.Clear();
                GC.KeepAlive(this);
                return true;
            }

            this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.INCORRECTFILENAME));
            GC.KeepAlive(this);
            return false;
        }


        /// <summary>
        /// Builds a new NodeArr from the vertex bucket. Any malformed coordinate line aborts the
        /// whole parse, whereas ParseElements skips bad lines one by one.
        /// </summary>
        private bool ParseNodes(List<string> MeshVertices, int MeshDimension)
        {
            // Needs the count line plus at least two more lines; fewer give the
            // NUMBEROFNODESISABSENT error.
            if ((MeshVertices != null) && (MeshVertices.Count >= 3))
            {
                int count = 0;
                try
                {
                    // The first line holds the declared number of nodes.
                    count = int.Parse(MeshVertices[0]);
                }
                catch (FormatException)
                {
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFNODESISABSENT) + MeshVertices[0]));
                    return false;
                }
                this.NodeArr = new List<mshNode>((count - 1));
                // Runs over the declared count but reads only lines that exist. With a count of 5
                // and three coordinate lines, only three nodes are added; lines after the declared
                // count are ignored.
                for (int i = 1; i <= count; i++)
                {
                    if (i < MeshVertices.Count)
                    {
                        string[] parts = MeshVertices[i].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        // Consecutive spaces or tabs leave empty tokens after Split; removing them
                        // keeps the coordinates at positions 0, 1 and 2.
                        parts = this.RemoveBlankLines(parts);
                        mshNode node = new mshNode();
                        if ((MeshDimension != 3) && (MeshDimension != 2))
                        {
                            this.NodeArr.Add(node);
                            continue;
                        }
                        // 2D lines need two coordinates and 3D lines three; any tokens after those
                        // are ignored.
                        if ((MeshDimension == 3) ? (parts.Length < 3) : (parts.Length < 2))
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINNODESURCEFILE) + MeshVertices[i]));
                            return false;
                        }
                        node.src = MeshVertices[i];
                        try
                        {
                            // number is the 1-based position in the section, the same numbering
                            // element lines use before they subtract 1.
                            node.number = i;
                            node.x = double.Parse(parts[0]);
                            node.y = double.Parse(parts[1]);
                            if (MeshDimension == 2)
                            {
                                // 2D meshes get z = 0, so every node carries three coordinates.
                                node.z = 0;
                            }
                            else
                            {
                                node.z = double.Parse(parts[2]);
                            }
                        }
                        catch (FormatException)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINNODESURCEFILE) + MeshVertices[i]));
                            return false;
                        }
                        this.NodeArr.Add(node);
                    }
                }
                GC.KeepAlive(this);
                return true;
            }
            this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NUMBEROFNODESISABSENT));
            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Reads each section the same way: a count line, then up to that many element lines, each
        /// turned into an ElementLira with 0-based node indices. A malformed element line is logged
        /// and skipped. An unreadable count line returns false, leaving elements from earlier
        /// sections already in ElementLiraArr.
        /// </summary>
        private bool ParseElements(List<string> MeshEdges, List<string> MeshTriangles, List<string> MeshQuadrilaterals, List<string> MeshTetrahedra, List<string> MeshHexaedra)
        {
            // Fewer than two lines in total cannot hold a count plus one element.
            if ((((MeshEdges.Count + MeshTriangles.Count) + MeshQuadrilaterals.Count) + MeshTetrahedra.Count) + MeshHexaedra.Count < 2)
            {
                this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT));
                GC.KeepAlive(this);
                return false;
            }
            ElementLira edge;
            // A section is read only if it has its count line and at least one element line.
            if (MeshEdges.Count > 1)
            {
                int count = 0;
                try
                {
                    count = int.Parse(MeshEdges[0]);
                }
                catch (FormatException)
                {
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + MeshEdges[0]));
                    GC.KeepAlive(this);
                    return false;
                }
                // As with nodes, the declared count limits the lines read, and missing lines are
                // skipped without an error.
                for (int i = 1; i <= count; i++)
                {
                    if (i < MeshEdges.Count)
                    {
                        string[] parts = MeshEdges[i].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        parts = this.RemoveBlankLines(parts);
                        // Tokens beyond the required node numbers are ignored.
                        if (parts.Length < 2)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshEdges[i]));
                            continue;
                        }
                        edge = new ElementLira();
                        edge.elType = ElType.FE_SEGMENT;
                        try
                        {
                            // File node numbers are 1-based; subtracting 1 gives an index into
                            // NodeArr, so the line "4 7" stores 3 and 6.
                            edge.Nodes.Add((int.Parse(parts[0]) - 1));
                            edge.Nodes.Add((int.Parse(parts[1]) - 1));
                            edge.src = MeshEdges[i];
                            // korrekt is set only after every index has parsed. If a parse fails,
                            // the element is skipped before it is added.
                            edge.korrekt = true;
                        }
                        catch (FormatException)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshEdges[i]));
                            continue;
                        }
                        this.ElementLiraArr.Add(edge);
                    }
                }
            }
            // The remaining sections repeat the edge pattern. They differ only in the required
            // token count, the element type and the node order.
            if (MeshTriangles.Count > 1)
            {
                int count = 0;
                try
                {
                    count = int.Parse(MeshTriangles[0]);
                }
                catch (FormatException)
                {
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + MeshTriangles[0]));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int i = 1; i <= count; i++)
                {
                    if (i < MeshTriangles.Count)
                    {
                        string[] parts = MeshTriangles[i].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        parts = this.RemoveBlankLines(parts);
                        if (parts.Length < 3)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshTriangles[i]));
                            continue;
                        }
                        ElementLira triangle = new ElementLira();
                        triangle.elType = ElType.FE_TRIANGLE;
                        try
                        {
                            triangle.Nodes.Add((int.Parse(parts[0]) - 1));
                            triangle.Nodes.Add((int.Parse(parts[1]) - 1));
                            triangle.Nodes.Add((int.Parse(parts[2]) - 1));
                            triangle.src = MeshTriangles[i];
                            triangle.korrekt = true;
                        }
                        catch (FormatException)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshTriangles[i]));
                            continue;
                        }
                        this.ElementLiraArr.Add(triangle);
                    }
                }
            }
            if (MeshQuadrilaterals.Count > 1)
            {
                int count = 0;
                try
                {
                    count = int.Parse(MeshQuadrilaterals[0]);
                }
                catch (FormatException)
                {
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + MeshQuadrilaterals[0]));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int i = 1; i <= count; i++)
                {
                    if (i < MeshQuadrilaterals.Count)
                    {
                        string[] parts = MeshQuadrilaterals[i].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        parts = this.RemoveBlankLines(parts);
                        if (parts.Length < 4)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshQuadrilaterals[i]));
                            continue;
                        }
                        ElementLira quadrilateral = new ElementLira();
                        quadrilateral.elType = ElType.FE_BILINEARQUADRILATERAL;
                        try
                        {
                            quadrilateral.Nodes.Add((int.Parse(parts[0]) - 1));
                            quadrilateral.Nodes.Add((int.Parse(parts[1]) - 1));
                            // Positions 2 and 3 are swapped: the line "1 2 3 4" is stored as 0, 1,
                            // 3, 2.
                            quadrilateral.Nodes.Add((int.Parse(parts[3]) - 1));
                            quadrilateral.Nodes.Add((int.Parse(parts[2]) - 1));
                            quadrilateral.src = MeshQuadrilaterals[i];
                            quadrilateral.korrekt = true;
                        }
                        catch (FormatException)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshQuadrilaterals[i]));
                            continue;
                        }
                        this.ElementLiraArr.Add(quadrilateral);
                    }
                }
            }

            if (MeshTetrahedra.Count > 1)
            {
                int count = 0;
                try
                {
                    count = int.Parse(MeshTetrahedra[0]);
                }
                catch (FormatException)
                {
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + MeshTetrahedra[0]));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int i = 1; i <= count; i++)
                {
                    if (i < MeshTetrahedra.Count)
                    {
                        string[] parts = MeshTetrahedra[i].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        parts = this.RemoveBlankLines(parts);
                        if (parts.Length < 4)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshTetrahedra[i]));
                            continue;
                        }
                        ElementLira tetrahedron = new ElementLira();
                        tetrahedron.elType = ElType.FE_LINEARTETRAHEDRON;
                        try
                        {
                            tetrahedron.Nodes.Add((int.Parse(parts[0]) - 1));
                            tetrahedron.Nodes.Add((int.Parse(parts[1]) - 1));
                            tetrahedron.Nodes.Add((int.Parse(parts[2]) - 1));
                            tetrahedron.Nodes.Add((int.Parse(parts[3]) - 1));
                            tetrahedron.src = MeshTetrahedra[i];
                            tetrahedron.korrekt = true;
                        }
                        catch (FormatException)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshTetrahedra[i]));
                            continue;
                        }
                        this.ElementLiraArr.Add(tetrahedron);
                    }
                }
            }
            if (MeshHexaedra.Count > 1)
            {
                int count = 0;
                try
                {
                    count = int.Parse(MeshHexaedra[0]);
                }
                catch (FormatException)
                {
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + MeshHexaedra[0]));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int i = 1; i <= count; i++)
                {
                    if (i < MeshHexaedra.Count)
                    {
                        string[] parts = MeshHexaedra[i].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        parts = this.RemoveBlankLines(parts);
                        if (parts.Length < 8)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshHexaedra[i]));
                            continue;
                        }
                        ElementLira hexahedron = new ElementLira();
                        hexahedron.elType = ElType.FE_TRILINEARHEXAHEDRON;
                        try
                        {
                            // Each group of four nodes gets the same swap as quadrilaterals: "1 2
                            // 3 4 5 6 7 8" is stored as 0, 1, 3, 2, 4, 5, 7, 6.
                            hexahedron.Nodes.Add((int.Parse(parts[0]) - 1));
                            hexahedron.Nodes.Add((int.Parse(parts[1]) - 1));
                            hexahedron.Nodes.Add((int.Parse(parts[3]) - 1));
                            hexahedron.Nodes.Add((int.Parse(parts[2]) - 1));
                            hexahedron.Nodes.Add((int.Parse(parts[4]) - 1));
                            hexahedron.Nodes.Add((int.Parse(parts[5]) - 1));
                            hexahedron.Nodes.Add((int.Parse(parts[7]) - 1));
                            hexahedron.Nodes.Add((int.Parse(parts[6]) - 1));
                            hexahedron.src = MeshHexaedra[i];
                            hexahedron.korrekt = true;
                        }
                        catch (FormatException)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshHexaedra[i]));
                            continue;
                        }
                        this.ElementLiraArr.Add(hexahedron);
                    }
                }
            }
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Returns the non-empty tokens of strArr in their original order; a null or empty array is
        /// returned unchanged. For example, Split turns "1  2" into "1", "", "2", which becomes
        /// "1", "2".
        /// </summary>
        private string[] RemoveBlankLines(string[] strArr)
        {
            if (strArr != null)
            {
                int length = strArr.Length;
                if (length > 0)
                {
                    // Sized for the case where no token is empty, then copied into an array of
                    // exactly count elements.
                    string[] words = new string[length];
                    int count = 0;
                    for (int i = 0; i < strArr.Length; i++)
                    {
                        if (strArr[i].Length > 0)
                        {
                            words[count] = strArr[i];
                            count++;
                        }
                    }
                    string[] result = new string[count];
                    for (int i = 0; i < count; i++)
                    {
                        result[i] = words[i];
                    }
                    GC.KeepAlive(this);
                    return result;
                }
            }
            return strArr;
        }
    }
}
