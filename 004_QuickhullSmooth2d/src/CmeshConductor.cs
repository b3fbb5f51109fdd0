using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace mshConductor
{
    class CmeshConductor
    {
        public mshConductorLeng leng;
        public List<mshNode> NodeArr;
        public List<ElementLira> ElementLiraArr;
        public List<string> ErrorArr;

        public CmeshConductor(mshConductorLeng l)
        {
            this.ErrorArr = new List<string>();
            this.ElementLiraArr = new List<ElementLira>();
            this.NodeArr = new List<mshNode>();

            this.leng = l;
        }

        public bool ReadFile(string path)
        {
            string str;
            if ((path != null) && (path.Length >= 4))
            {
                string text1 = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (!text1.Equals("."))
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NOTCORRECTSEPDECIMAL));
                    GC.KeepAlive(this);
                    return false;
                }
                short num1 = 2;
                List<string> list1 = new List<string>();
                List<string> list2 = new List<string>();
                List<string> list3 = new List<string>();
                List<string> list4 = new List<string>();
                List<string> list5 = new List<string>();
                List<string> list6 = new List<string>();
                if (File.Exists(path))
                {
                    StreamReader reader1 = File.OpenText(path);
                    try
                    {
                        str = null;
                        bool flag1 = false;
                        bool flag2 = false;
                        bool flag3 = false;
                        bool flag4 = false;
                        bool flag5 = false;
                        bool flag6 = false;
                        bool flag7 = false;
                        while (true)
                        {
                            str = reader1.ReadLine();
                            if (str == null)
                            {
                                break;
                            }
                            str = str.ToLower();
                            str = str.Trim();
                            if (str.Equals("dimension") || str.StartsWith("dimension ") || str.StartsWith("dimension\t"))
                            {
                                flag1 = true;
                                flag2 = false;
                                flag3 = false;
                                flag4 = false;
                                flag5 = false;
                                flag6 = false;
                                flag7 = false;
                                str = str.Substring(9).Trim();
                                if (str.Length == 0)
                                {
                                    continue;
                                }
                            }
                            if (str.Equals("vertices"))
                            {
                                flag1 = false;
                                flag2 = true;
                                flag3 = false;
                                flag4 = false;
                                flag5 = false;
                                flag6 = false;
                                flag7 = false;
                                continue;
                            }
                            if (str.Equals("edges"))
                            {
                                flag1 = false;
                                flag2 = false;
                                flag3 = true;
                                flag4 = false;
                                flag5 = false;
                                flag6 = false;
                                flag7 = false;
                                continue;
                            }
                            if (str.Equals("triangles"))
                            {
                                flag1 = false;
                                flag2 = false;
                                flag3 = false;
                                flag4 = true;
                                flag5 = false;
                                flag6 = false;
                                flag7 = false;
                                continue;
                            }
                            if (str.Equals("quadrilaterals"))
                            {
                                flag1 = false;
                                flag2 = false;
                                flag3 = false;
                                flag4 = false;
                                flag5 = true;
                                flag6 = false;
                                flag7 = false;
                                continue;
                            }
                            if (str.Equals("tetrahedra"))
                            {
                                flag1 = false;
                                flag2 = false;
                                flag3 = false;
                                flag4 = false;
                                flag5 = false;
                                flag6 = true;
                                flag7 = false;
                                continue;
                            }
                            if (str.Equals("hexaedra"))
                            {
                                flag1 = false;
                                flag2 = false;
                                flag3 = false;
                                flag4 = false;
                                flag5 = false;
                                flag6 = false;
                                flag7 = true;
                                continue;
                            }
                            if (str.Equals("end") || str.Equals("normals") || str.Equals("tangents") || str.Equals("normalatvertices") || str.Equals("normalattrianglevertices") || str.Equals("normalatquadrilateralvertices") || str.Equals("tangentatedges"))
                            {
                                flag1 = false;
                                flag2 = false;
                                flag3 = false;
                                flag4 = false;
                                flag5 = false;
                                flag6 = false;
                                flag7 = false;
                                continue;
                            }
                            if (flag1)
                            {
                                string[] textArray1 = str.Split(new char[2]
                                {
                                    ' ',
                                    '\t'
                                });
                                if (textArray1.Length != 1)
                                {
                                    continue;
                                }
                                try
                                {
                                    num1 = (short)int.Parse(textArray1[0]);
                                }
                                catch (FormatException exception1)
                                {
                                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.DIMENSIONISABSENT) + str));
                                }
                                if (num1 != 2)
                                {
                                    short num5 = ((num1 == 3) ? num1 : ((short)2));
                                    num1 = num5;
                                }
                                flag1 = false;
                                continue;
                            }
                            if (flag2)
                            {
                                list1.Add(str);
                                continue;
                            }
                            if (flag3)
                            {
                                list2.Add(str);
                                continue;
                            }
                            if (flag4)
                            {
                                list3.Add(str);
                                continue;
                            }
                            if (flag5)
                            {
                                list4.Add(str);
                                continue;
                            }
                            if (flag6)
                            {
                                list5.Add(str);
                                continue;
                            }
                            if (flag7)
                            {
                                list6.Add(str);
                            }
                        }
                    }
                    catch (FormatException exception2)
                    {
                        this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.FAILEDTOLOADASTRINGFROMTHEFILE));
                        GC.KeepAlive(this);
                        return false;
                    }
                    finally
                    {
                        if (reader1 != null)
                        {
                            ((IDisposable)reader1).Dispose();
                        }
                    }
                }
                if (list1.Count == 0)
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NODESAREABSENT));
                    GC.KeepAlive(this);
                    return false;
                }
                if (((list2.Count == 0) && (list3.Count == 0)) && ((list4.Count == 0) && (list5.Count == 0)) && (list6.Count == 0))
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.ELEMENTSAREABSENT));
                    GC.KeepAlive(this);
                    return false;
                }
                if (!this.ParseNodes(list1, num1))
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NODESCANNOTBEREAD));
                    GC.KeepAlive(this);
                    return false;
                }
                list1.Clear();
                if (!this.ParseElements(list2, list3, list4, list5, list6))
                {
                    this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.ELEMENTSCANNOTBEREAD));
                    GC.KeepAlive(this);
                    return false;
                }
                list2.Clear();
                list3.Clear();
                list4.Clear();
                list5.Clear();
                list6.Clear();
                GC.KeepAlive(this);
                return true;
            }

            this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.INCORRECTFILENAME));
            GC.KeepAlive(this);
            return false;
        }


        private bool ParseNodes(List<string> MeshVertices, int MeshDimension)
        {
            if ((MeshVertices != null) && (MeshVertices.Count >= 3))
            {
                int num1 = 0;
                try
                {
                    num1 = int.Parse(MeshVertices[0]);
                }
                catch (FormatException exception1)
                {
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFNODESISABSENT) + MeshVertices[0]));
                    return false;
                }
                this.NodeArr = new List<mshNode>((num1 - 1));
                for (int num2 = 1; num2 <= num1; num2++)
                {
                    if (num2 < MeshVertices.Count)
                    {
                        string[] textArray1 = MeshVertices[num2].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        textArray1 = this.RemoveBlankLines(textArray1);
                        mshNode node1 = new mshNode();
                        if ((MeshDimension != 3) && (MeshDimension != 2))
                        {
                            this.NodeArr.Add(node1);
                            continue;
                        }
                        if ((MeshDimension == 3) ? (textArray1.Length < 3) : (textArray1.Length < 2))
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINNODESURCEFILE) + MeshVertices[num2]));
                            return false;
                        }
                        node1.src = MeshVertices[num2];
                        try
                        {
                            node1.number = num2;
                            node1.x = double.Parse(textArray1[0]);
                            node1.y = double.Parse(textArray1[1]);
                            if (MeshDimension == 2)
                            {
                                node1.z = 0;
                            }
                            else
                            {
                                node1.z = double.Parse(textArray1[2]);
                            }
                        }
                        catch (FormatException exception2)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINNODESURCEFILE) + MeshVertices[num2]));
                            return false;
                        }
                        this.NodeArr.Add(node1);
                    }
                }
                GC.KeepAlive(this);
                return true;
            }
            this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NUMBEROFNODESISABSENT));
            GC.KeepAlive(this);
            return false;
        }

        private bool ParseElements(List<string> MeshEdges, List<string> MeshTriangles, List<string> MeshQuadrilaterals, List<string> MeshTetrahedra, List<string> MeshHexaedra)
        {
            if ((((MeshEdges.Count + MeshTriangles.Count) + MeshQuadrilaterals.Count) + MeshTetrahedra.Count) + MeshHexaedra.Count < 2)
            {
                this.ErrorArr.Add(Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT));
                GC.KeepAlive(this);
                return false;
            }
            ElementLira ele_1;
            if (MeshEdges.Count > 1)
            {
                int num1 = 0;
                try
                {
                    num1 = int.Parse(MeshEdges[0]);
                }
                catch (FormatException exception1)
                {
                    string text1 = MeshEdges[0];
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + text1));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int num2 = 1; num2 <= num1; num2++)
                {
                    if (num2 < MeshEdges.Count)
                    {
                        string[] textArray1 = MeshEdges[num2].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        textArray1 = this.RemoveBlankLines(textArray1);
                        if (textArray1.Length < 2)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshEdges[num2]));
                            continue;
                        }
                        ele_1 = new ElementLira();
                        ele_1.elType = ElType.FE_SEGMENT;
                        try
                        {
                            ele_1.Nodes.Add((int.Parse(textArray1[0]) - 1));
                            ele_1.Nodes.Add((int.Parse(textArray1[1]) - 1));
                            ele_1.src = MeshEdges[num2];
                            ele_1.korrekt = true;
                        }
                        catch (FormatException exception2)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshEdges[num2]));
                            continue;
                        }
                        this.ElementLiraArr.Add(ele_1);
                    }
                }
            }
            if (MeshTriangles.Count > 1)
            {
                int num3 = 0;
                try
                {
                    num3 = int.Parse(MeshTriangles[0]);
                }
                catch (FormatException exception3)
                {
                    string text2 = MeshTriangles[0];
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + text2));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int num4 = 1; num4 <= num3; num4++)
                {
                    if (num4 < MeshTriangles.Count)
                    {
                        string[] textArray2 = MeshTriangles[num4].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        textArray2 = this.RemoveBlankLines(textArray2);
                        if (textArray2.Length < 3)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshTriangles[num4]));
                            continue;
                        }
                        ElementLira ele_2 = new ElementLira();
                        ele_2.elType = ElType.FE_TRIANGLE;
                        try
                        {
                            ele_2.Nodes.Add((int.Parse(textArray2[0]) - 1));
                            ele_2.Nodes.Add((int.Parse(textArray2[1]) - 1));
                            ele_2.Nodes.Add((int.Parse(textArray2[2]) - 1));
                            ele_2.src = MeshTriangles[num4];
                            ele_2.korrekt = true;
                        }
                        catch (FormatException exception4)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshTriangles[num4]));
                            continue;
                        }
                        this.ElementLiraArr.Add(ele_2);
                    }
                }
            }
            if (MeshQuadrilaterals.Count > 1)
            {
                int num5 = 0;
                try
                {
                    num5 = int.Parse(MeshQuadrilaterals[0]);
                }
                catch (FormatException exception5)
                {
                    string text3 = MeshQuadrilaterals[0];
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + text3));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int num6 = 1; num6 <= num5; num6++)
                {
                    if (num6 < MeshQuadrilaterals.Count)
                    {
                        string[] textArray3 = MeshQuadrilaterals[num6].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        textArray3 = this.RemoveBlankLines(textArray3);
                        if (textArray3.Length < 4)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshQuadrilaterals[num6]));
                            continue;
                        }
                        ElementLira ele_3 = new ElementLira();
                        ele_3.elType = ElType.FE_BILINEARQUADRILATERAL;
                        try
                        {
                            ele_3.Nodes.Add((int.Parse(textArray3[0]) - 1));
                            ele_3.Nodes.Add((int.Parse(textArray3[1]) - 1));
                            ele_3.Nodes.Add((int.Parse(textArray3[3]) - 1));
                            ele_3.Nodes.Add((int.Parse(textArray3[2]) - 1));
                            ele_3.src = MeshQuadrilaterals[num6];
                            ele_3.korrekt = true;
                        }
                        catch (FormatException exception6)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshQuadrilaterals[num6]));
                            continue;
                        }
                        this.ElementLiraArr.Add(ele_3);
                    }
                }
            }

            if (MeshTetrahedra.Count > 1)
            {
                int num7 = 0;
                try
                {
                    num7 = int.Parse(MeshTetrahedra[0]);
                }
                catch (FormatException exception7)
                {
                    string text4 = MeshTetrahedra[0];
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + text4));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int num8 = 1; num8 <= num7; num8++)
                {
                    if (num8 < MeshTetrahedra.Count)
                    {
                        string[] textArray4 = MeshTetrahedra[num8].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        textArray4 = this.RemoveBlankLines(textArray4);
                        if (textArray4.Length < 4)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshTetrahedra[num8]));
                            continue;
                        }
                        ElementLira ele_4 = new ElementLira();
                        ele_4.elType = ElType.FE_LINEARTETRAHEDRON;
                        try
                        {
                            ele_4.Nodes.Add((int.Parse(textArray4[0]) - 1));
                            ele_4.Nodes.Add((int.Parse(textArray4[1]) - 1));
                            ele_4.Nodes.Add((int.Parse(textArray4[2]) - 1));
                            ele_4.Nodes.Add((int.Parse(textArray4[3]) - 1));
                            ele_4.src = MeshTetrahedra[num8];
                            ele_4.korrekt = true;
                        }
                        catch (FormatException exception8)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshTetrahedra[num8]));
                            continue;
                        }
                        this.ElementLiraArr.Add(ele_4);
                    }
                }
            }
            if (MeshHexaedra.Count > 1)
            {
                int num9 = 0;
                try
                {
                    num9 = int.Parse(MeshHexaedra[0]);
                }
                catch (FormatException exception9)
                {
                    string text5 = MeshHexaedra[0];
                    this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.NUMBEROFELEMENTSISABSENT) + text5));
                    GC.KeepAlive(this);
                    return false;
                }
                for (int num10 = 1; num10 <= num9; num10++)
                {
                    if (num10 < MeshHexaedra.Count)
                    {
                        string[] textArray5 = MeshHexaedra[num10].Split(new char[2]
                        {
                            ' ',
                            '\t'
                        });
                        textArray5 = this.RemoveBlankLines(textArray5);
                        if (textArray5.Length < 8)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshHexaedra[num10]));
                            continue;
                        }
                        ElementLira ele_5 = new ElementLira();
                        ele_5.elType = ElType.FE_TRILINEARHEXAHEDRON;
                        try
                        {
                            ele_5.Nodes.Add((int.Parse(textArray5[0]) - 1));
                            ele_5.Nodes.Add((int.Parse(textArray5[1]) - 1));
                            ele_5.Nodes.Add((int.Parse(textArray5[3]) - 1));
                            ele_5.Nodes.Add((int.Parse(textArray5[2]) - 1));
                            ele_5.Nodes.Add((int.Parse(textArray5[4]) - 1));
                            ele_5.Nodes.Add((int.Parse(textArray5[5]) - 1));
                            ele_5.Nodes.Add((int.Parse(textArray5[7]) - 1));
                            ele_5.Nodes.Add((int.Parse(textArray5[6]) - 1));
                            ele_5.src = MeshHexaedra[num10];
                            ele_5.korrekt = true;
                        }
                        catch (FormatException exception10)
                        {
                            this.ErrorArr.Add((Module1.GetMessage(this.leng, mshMsg.ERRORINELEMENTSURCEFILE) + MeshHexaedra[num10]));
                            continue;
                        }
                        this.ElementLiraArr.Add(ele_5);
                    }
                }
            }
            GC.KeepAlive(this);
            return true;
        }

        private string[] RemoveBlankLines(string[] strArr)
        {
            if (strArr != null)
            {
                int num1 = strArr.Length;
                if (num1 > 0)
                {
                    string[] textArray1 = new string[num1];
                    int num4 = 0;
                    for (int num2 = 0; num2 < strArr.Length; num2++)
                    {
                        if (strArr[num2].Length > 0)
                        {
                            textArray1[num4] = strArr[num2];
                            num4++;
                        }
                    }
                    string[] textArray2 = new string[num4];
                    for (int num3 = 0; num3 < num4; num3++)
                    {
                        textArray2[num3] = textArray1[num3];
                    }
                    GC.KeepAlive(this);
                    return textArray2;
                }
            }
            return strArr;
        }
    }
}
