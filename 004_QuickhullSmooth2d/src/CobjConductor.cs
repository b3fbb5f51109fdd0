/*
 * Loads a Wavefront OBJ mesh and its MTL material library into lists, turns the faces into
 * ElementLira elements, and can write vertices and those elements back out as OBJ. ReadFile parses
 * the file line by line into NodeArr, NodeArrVN, NodeArrVT and the private ElementArr. When an
 * mtllib line appears it loads MaterialsArr through ReadMtlFile. After the last line it calls
 * convertMshToLiraElement, which checks node indices, resolves material names and fills
 * ElementLiraArr. WriteFile uses only NodeArr and ElementLiraArr. Most problems are appended to
 * ErrorArr as messages chosen by leng and reading goes on; a short path, a missing file, a non-dot
 * decimal separator or a FormatException make ReadFile return false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

using System.Threading;

namespace mshConductor
{
    /// <summary>
    /// Holds parse results in public lists that callers read after ReadFile returns. Nothing in
    /// this class clears them, so a second ReadFile on the same instance appends to the data of the
    /// first one.
    /// </summary>
    class CobjConductor
    {
        // Таблица информации об координатах узлов.
        public List<mshNode> NodeArr;
        /// <summary>
        /// Raw faces as parsed, with 0-based node, texture and normal indices. They reach callers
        /// only after convertMshToLiraElement copies the valid ones into ElementLiraArr.
        /// </summary>
        private List<mshElement> ElementArr;
        /// <summary>
        /// Faces that passed conversion, in file order without the rejected ones; WriteFile writes
        /// only these.
        /// </summary>
        public List<ElementLira> ElementLiraArr;

        // Таблица временных сообщений об ошибках.
        public List<string> ErrorArr;
        /// <summary>
        /// Language selector passed to Module1.aas together with each message id to produce the
        /// text stored in ErrorArr.
        /// </summary>
        mshConductorLeng leng;

        /// <summary>
        /// Texture coordinates from vt lines in file order; the numberNodeVT entries of a face
        /// index into this list.
        /// </summary>
        public List<mshNode> NodeArrVT;
        /// <summary>
        /// Normals from vn lines in file order; the numberNodeVN entries of a face index into this
        /// list.
        /// </summary>
        public List<mshNode> NodeArrVN;

        /// <summary>
        /// Materials in newmtl order; the position in this list is what convertMshToLiraElement
        /// stores in ElementLira.material.
        /// </summary>
        public List<MtlMaterial> MaterialsArr;

        #region Методы для работы с файлом *.obj

        /// <summary>
        /// Every list is created here, so callers can read them even when ReadFile fails.
        /// </summary>
        public CobjConductor(mshConductorLeng l)
        {
            ErrorArr = new List<string>();

            ElementLiraArr = new List<ElementLira>();

            NodeArr = new List<mshNode>();

            ElementArr = new List<mshElement>();

            leng = l;
            NodeArrVT = new List<mshNode>();
            NodeArrVN = new List<mshNode>();
            MaterialsArr = new List<MtlMaterial>();
        }

        /// <summary>
        /// Returns true only when the file was read to the end without a FormatException and
        /// conversion ran; unknown keywords and bad faces only add messages. A path shorter than
        /// four characters gets the same message as a missing file.
        /// </summary>
        public bool ReadFile(string path)
        {
            if ((path != null) && (path.Length >= 4))
            {
                // Обработчик числовых констант.

                string s_delimiter = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // Double.Parse below uses the current culture, and WriteFile formats doubles with
                // it too, so a culture whose decimal separator is not a dot is refused before the
                // file is opened; such a culture would not read "1.5" as one and a half.
                if (s_delimiter.Equals(".") == false)
                {
                    ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_CMD_LINE));
                    GC.KeepAlive(this);
                    return false;
                }// if ==

                // Name from the most recent usemtl line. Each face takes the value current when it
                // is read, and null before any usemtl.
                string mtlUseSt = null;

                DateTime calculationStart = System.DateTime.Now;

                if (File.Exists(path))
                {
                    // Создание потока:
                    StreamReader fs_str = File.OpenText(path);

                    // Обработка ошибочных ситуаций создания потока:
                    try
                    {
                        // Переменные:
                        string str = null;
                        List<string> s_strArr;

                        int i;
                        while (true)
                        {
                            // Инициализация строки s_str:
                            str = fs_str.ReadLine();

                            if (str == null) break;

                            // Обработка строки:
                            str = str.ToLower();
                            str = str.Trim();
                            // Lower-casing first makes keyword tests and material names
                            // case-insensitive. Splitting on space and tab leaves empty strings
                            // between repeated separators, which the loop below drops, so "v  1 2
                            // 3" yields four tokens.
                            string[] strArr = str.Split('\x20', '\x09');

                            s_strArr = new List<string>();

                            for (i = 0; i < strArr.Length; i += 1)
                            {
                                strArr[i] = strArr[i].Trim();
                                if (strArr[i].Length > 0)
                                {
                                    s_strArr.Add(strArr[i]);
                                }
                            }// for i==

                            #region Точки

                            // Only a v line with at least three coordinates is taken here. A
                            // shorter one falls through every later check and is reported as an
                            // unknown keyword, since "v" is not in the skip list; extra tokens
                            // after z are ignored.
                            if (s_strArr.Count >= 4)
                            {
                                if (s_strArr[0].Equals("v"))
                                {
                                    double x = 0, y = 0, z = 0;
                                    // An unparsable coordinate becomes 0 instead of aborting the
                                    // read, so "v 1 abc 3" yields 1, 0, 3.
                                    try
                                    {
                                        x = Double.Parse(s_strArr[1]);
                                    }
                                    catch (FormatException)
                                    {
                                        x = 0;
                                    }
                                    try
                                    {
                                        y = Double.Parse(s_strArr[2]);
                                    }
                                    catch (FormatException)
                                    {
                                        y = 0;
                                    }
                                    try
                                    {
                                        z = Double.Parse(s_strArr[3]);
                                    }
                                    catch (FormatException)
                                    {
                                        z = 0;
                                    }
                                    // The second and third file values are passed to mshNode as x,
                                    // z, y rather than in file order; WriteFile writes x, z, y
                                    // back, which pairs with this.
                                    mshNode n = new mshNode(x, z, y);
                                    NodeArr.Add(n);
                                    // number is set after Add, so the first vertex gets 2 and the
                                    // second 3; face indices do not use it, they index NodeArr
                                    // directly.
                                    n.number = NodeArr.Count + 1;
                                    continue;
                                }
                            }
                            // normal
                            if (s_strArr.Count >= 4)
                            {
                                // Normals use the same parsing, zero fallback and x, z, y argument
                                // order as vertices and need three components.
                                if (s_strArr[0].Equals("vn"))
                                {
                                    double x = 0, y = 0, z = 0;
                                    try
                                    {
                                        x = Double.Parse(s_strArr[1]);
                                    }
                                    catch (FormatException)
                                    {
                                        x = 0;
                                    }
                                    try
                                    {
                                        y = Double.Parse(s_strArr[2]);
                                    }
                                    catch (FormatException)
                                    {
                                        y = 0;
                                    }
                                    try
                                    {
                                        z = Double.Parse(s_strArr[3]);
                                    }
                                    catch (FormatException)
                                    {
                                        z = 0;
                                    }
                                    mshNode n = new mshNode(x, z, y);
                                    NodeArrVN.Add(n);
                                    // The number comes from the count of NodeArr, not NodeArrVN,
                                    // so it reflects how many vertices precede this normal.
                                    n.number = NodeArr.Count + 1;
                                    continue;
                                }
                            }
                            // textura
                            if (s_strArr.Count >= 3)
                            {
                                // Texture lines need only u and v, and a missing third value stays
                                // 0. For "vt 0.5 0.25" this gives x = 0.5, y = 0.25, z = 0, which
                                // are then passed in x, z, y order.
                                if (s_strArr[0].Equals("vt"))
                                {
                                    double x = 0, y = 0, z = 0;
                                    try
                                    {
                                        x = Double.Parse(s_strArr[1]);
                                    }
                                    catch (FormatException)
                                    {
                                        x = 0;
                                    }
                                    try
                                    {
                                        y = Double.Parse(s_strArr[2]);
                                    }
                                    catch (FormatException)
                                    {
                                        y = 0;
                                    }
                                    if (s_strArr.Count >= 4)
                                    {
                                        try
                                        {
                                            z = Double.Parse(s_strArr[3]);
                                        }
                                        catch (FormatException)
                                        {
                                            z = 0;
                                        }
                                    }
                                    mshNode n = new mshNode(x,z,y);
                                    NodeArrVT.Add(n);
                                    n.number = NodeArr.Count + 1;
                                    continue;
                                }
                            }
                            #endregion

                            #region Элементы

                            // A face line must have three or four vertex tokens. Other counts,
                            // including polygons with five or more vertices, are reported and
                            // skipped rather than split.
                            if (s_strArr.Count > 1)
                            {
                                if (s_strArr[0].Equals("f"))
                                {
                                    if ((s_strArr.Count != 4) && (s_strArr.Count != 5))
                                    {
                                        ErrorArr.Add(Module1.aas(leng, mshMsg.MSH_FILE_NODE) + str);
                                        continue;
                                    }
                                    mshElement e = new mshElement();
                                    for (i = 1; i < s_strArr.Count; i += 1)
                                    {
                                        // Each token is v, v/vt, v//vn or v/vt/vn. Split keeps
                                        // empty parts, so "3//7" gives "3", "" and "7".
                                        string[] sa = s_strArr[i].Split('/');
                                        if (sa.Length == 0)
                                        {
                                            ErrorArr.Add(Module1.aas(leng, mshMsg.MSH_FILE_NODE) + str);
                                        }
                                        else
                                        {
                                            // OBJ indices are 1-based, so 1 becomes 0. An empty or
                                            // non-numeric first part makes int.Parse throw
                                            // FormatException, which ends the whole read with
                                            // false. A negative relative index stays negative here
                                            // and is rejected later in convertMshToLiraElement.
                                            e.numberNode.Add(int.Parse(sa[0])-1);
                                            e.mtlUse = mtlUseSt;
                                            // The texture index is added only when present, so
                                            // numberNodeVT can be shorter than numberNode, or
                                            // empty.
                                            if (sa.Length >= 2 && sa[1].Length > 0)
                                            {
                                                e.numberNodeVT.Add(int.Parse(sa[1]) - 1);
                                            }
                                            // A third part is taken even when the middle one was
                                            // empty, so numberNodeVN can be filled while
                                            // numberNodeVT stays empty.
                                            if (sa.Length >= 3)
                                            {
                                                e.numberNodeVN.Add(int.Parse(sa[2]) - 1);
                                            }
                                        }
                                    }

                                    if (e.numberNode.Count == 3)
                                    {
                                        e.type = 2;// DCF_TREUGOL;
                                    }
                                    else
                                    {
                                        if (e.numberNode.Count == 4)
                                        {
                                            e.type = 3;
                                        }// DCF_TETRAGON;
                                        else
                                        {
                                            ErrorArr.Add(Module1.aas(leng, mshMsg.MSH_FILE_NODE) + str);
                                            continue;
                                        }
                                    }
                                    ElementArr.Add(e);
                                    // number is set after Add, so the first face gets 2.
                                    e.number = ElementArr.Count + 1;
                                    continue;
                                }
                            }
                            #endregion
                            #region Материалы
                            if (s_strArr.Count > 1)
                            {
                                // The library is loaded as soon as this line is met, relative to
                                // the folder of the OBJ file. Only the first file name is used,
                                // and it is already lower-cased.
                                if (s_strArr[0].Equals("mtllib"))
                                {
                                    if ((s_strArr.Count >= 2) && (s_strArr[1].Length > 0))
                                    {
                                        string mtlpath = s_strArr[1];
                                        int lastindx = path.LastIndexOfAny(new char[] { '\\', '/' });
                                        // When the OBJ path has no separator past its second
                                        // character, as with a bare "model.obj", no library is
                                        // loaded. For "C:\data\model.obj" and "mat.mtl" the path
                                        // becomes "C:\data\mat.mtl".
                                        if (lastindx > 1)
                                        {
                                            mtlpath = path.Remove(lastindx + 1) + mtlpath;
                                            // The result of ReadMtlFile is not checked. When the
                                            // library is missing or fails partway, MaterialsArr
                                            // keeps only what was loaded, and face material names
                                            // may then find no match.
                                            ReadMtlFile(mtlpath);
                                        }
                                    }
                                    continue;
                                }

                                // Only the first token is kept, so a name with spaces is cut at
                                // the first space. A usemtl line with no name leaves the previous
                                // name in force.
                                if (s_strArr[0].Equals("usemtl"))
                                {
                                    if ((s_strArr.Count >= 2) && (s_strArr[1].Length > 0))
                                    {
                                        mtlUseSt = s_strArr[1];
                                    }
                                    continue;
                                }
                            }
                            #endregion

                            #region Комментарии
                            // Keywords in this list are accepted and skipped without storing
                            // anything; any other first token adds an unknown-keyword message and
                            // reading continues. A comment needs # as its own token, so "#note" is
                            // reported while "# note" is skipped. Blank lines give no tokens and
                            // pass silently.
                            if (s_strArr.Count > 0)
                            {
                                if ((s_strArr[0].Equals("#") == false) && (s_strArr[0].Equals("g") == false)
                                    && (s_strArr[0].Equals("s") == false) && (s_strArr[0].Equals("mg") == false)
                                    && (s_strArr[0].Equals("o") == false)
                                    && (s_strArr[0].Equals("vp") == false) && (s_strArr[0].Equals("p") == false)
                                    && (s_strArr[0].Equals("l") == false)
                                    && (s_strArr[0].Equals("curv") == false) && (s_strArr[0].Equals("curv2") == false)
                                    && (s_strArr[0].Equals("surf") == false) && (s_strArr[0].Equals("parm") == false)
                                    && (s_strArr[0].Equals("trim") == false) && (s_strArr[0].Equals("hole") == false)
                                    && (s_strArr[0].Equals("cstype") == false)
                                    && (s_strArr[0].Equals("ctech") == false) && (s_strArr[0].Equals("stech") == false)
                                    && (s_strArr[0].Equals("sp") == false) && (s_strArr[0].Equals("end") == false)
                                    )
                                {
                                    ErrorArr.Add(Module1.aas(leng, mshMsg.MSH_FILE_UNKNOWN_SECTOR) + str);
                                    continue;
                                }
                            }
                            #endregion
                        }// while ==
                    }// try==
                    catch (System.FormatException)
                    {
                        // Reached mainly from a bad int.Parse in a face. Data parsed before that
                        // line stays in the lists, but conversion is not run, so ElementLiraArr
                        // gets nothing from this read.
                        ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_TAB_BYTE));
                        GC.KeepAlive(this);
                        return false;
                    }// catch ==
                    finally
                    {
                        // Runs on every exit from the try, including the return in the catch, so
                        // the file handle is released.
                        if (fs_str != null)
                        {
                            // Закрытие потока:
                            fs_str.Dispose();
                        }// if ==
                    }// finally ==
                }//if
                else
                {
                    ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_TAB_INT));
                    GC.KeepAlive(this);
                    return false;
                }

                DateTime calculationEnd = System.DateTime.Now;

				// Conversion runs only after the whole file is read, so an mtllib line may come
				// after the faces that use its materials. The conversion shown returns true on
				// every path and records rejected faces in ErrorArr instead.
				if (convertMshToLiraElement() == false)
		        {
		        	return false;
		        }
				
				
				DateTime SAVE_END = System.DateTime.Now;

                GC.KeepAlive(this);
                return true;
            }
            else
            {
                ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_TAB_INT));
                GC.KeepAlive(this);
                return false;
            }
        }

        /// <summary>
        /// Returns true in every case, including a null path, a missing file or a parse error, so
        /// callers cannot tell whether materials loaded. Materials are appended, not replaced, so
        /// several mtllib lines accumulate.
        /// </summary>
        public bool ReadMtlFile(string mtlPath)
        {
            if (mtlPath != null && File.Exists(mtlPath))
            {
                StreamReader fs_str = File.OpenText(mtlPath);
                try
                {
                    string str = null;
                    List<string> s_strArr;
                    // Material being filled. It is added to MaterialsArr only when the next newmtl
                    // starts or after the last line, and property lines before the first newmtl
                    // are dropped because m is still null.
                    MtlMaterial m = null;
                    while (true)
                    {
                        // Инициализация строки s_str:
                        str = fs_str.ReadLine();

                        if (str == null) break;

                        // Обработка строки:
                        str = str.ToLower();
                        str = str.Trim();
                        string[] strArr = str.Split('\x20', '\x09');

                        s_strArr = new List<string>();

                        // Keywords are tested inside this token loop after each token is added. A
                        // line therefore acts as soon as it has two or four tokens, and later
                        // tokens are ignored, so "newmtl red metal" creates a material named
                        // "red".
                        for (int i = 0; i < strArr.Length; i += 1)
                        {
                            strArr[i] = strArr[i].Trim();
                            if (strArr[i].Length > 0)
                            {
                                s_strArr.Add(strArr[i]);
                            }
                            if (s_strArr.Count == 2)
                            {
                                if (s_strArr[0].Equals("newmtl"))
                                {
                                    if (m != null)
                                    {
                                        // The previous material is finished when a new one starts.
                                        MaterialsArr.Add(m);
                                    }
                                    m = new MtlMaterial();
                                    m.name = s_strArr[1];
                                    // continue moves to the next token of the same line, not to
                                    // the next line.
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 4)
                            {
                                if (s_strArr[0].Equals("ka"))// color Ambient material
                                {
                                    if (m != null)
                                    {
                                        // Components in 0..1 scale to 0..255 by truncation, so 0.5
                                        // gives 127. Values outside 0..1 give numbers that
                                        // Color.FromArgb rejects with ArgumentException, which the
                                        // FormatException handler below does not catch.
                                        int r = (int)(double.Parse(s_strArr[1]) * 255);
                                        int g = (int)(double.Parse(s_strArr[2]) * 255);
                                        int b = (int)(double.Parse(s_strArr[3]) * 255);
                                        Color color = Color.FromArgb(r, g, b);
                                        m.colorA = color;
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 4)
                            {
                                if (s_strArr[0].Equals("kd"))// diffuse Color поглощения света в коэффициентах
                                {
                                    if (m != null)
                                    {
                                        int r = (int)(double.Parse(s_strArr[1]) * 255);
                                        int g = (int)(double.Parse(s_strArr[2]) * 255);
                                        int b = (int)(double.Parse(s_strArr[3]) * 255);
                                        Color color = Color.FromArgb(r, g, b);
                                        m.colorD = color;
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 4)
                            {
                                if (s_strArr[0].Equals("ks"))//  Color отраженения источника света в коэффициентах
                                {
                                    if (m != null)
                                    {
                                        int r = (int)(double.Parse(s_strArr[1]) * 255);
                                        int g = (int)(double.Parse(s_strArr[2]) * 255);
                                        int b = (int)(double.Parse(s_strArr[3]) * 255);
                                        Color color = Color.FromArgb(r, g, b);
                                        m.colorS = color;
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 2)
                            {
                                // Only the first token after the keyword is kept as the texture
                                // name, lower-cased like the rest of the line; the same holds for
                                // map_kd and map_ks.
                                if (s_strArr[0].Equals("map_ka"))// текстура фоновой подсветки
                                {
                                    if (m != null)
                                    {
                                        m.mapA = s_strArr[1];
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 2)
                            {
                                if (s_strArr[0].Equals("map_kd"))// текстура для рассеянного рассеяния света
                                {
                                    if (m != null)
                                    {
                                        m.mapD = s_strArr[1];
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 2)
                            {
                                if (s_strArr[0].Equals("map_ks"))//  текстура для глянцево-бликового рассеяния света
                                {
                                    if (m != null)
                                    {
                                        m.mapS = s_strArr[1];
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 2)
                            {
                                if (s_strArr[0].Equals("d"))// Значение d описывает прозрачность материала.
                                                            // Значение изменяется от 0.0 до 1.0, причем 0.0 описывает полностью прозрачный материал, 
                                                            // а 1.0- полностью непрозрачный материал.
                                {
                                    if (m != null)
                                    {
                                        // Stored as parsed, with no range check.
                                        m.alfa = Double.Parse(s_strArr[1]);
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 2)
                            {
                                if (s_strArr[0].Equals("tr"))//значение tr представляет прозрачность. Оно действует противоположно d.
                                {
                                    if (m != null)
                                    {
                                        m.alfaM = Double.Parse(s_strArr[1]);
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 2)
                            {
                                if (s_strArr[0].Equals("ns"))// Значение Ns описывает яркость цвета. Обычно диапазон составляет от 0 до 1000.
                                {
                                    if (m != null)
                                    {
                                        m.ns = Double.Parse(s_strArr[1]);
                                    }
                                    continue;
                                }
                            }
                            if (s_strArr.Count == 2)
                            {
                                if (s_strArr[0].Equals("illum"))// Illumination model 
                                {
                                    if (m != null)
                                    {
                                        // Int16.Parse accepts only integers, so a value written as
                                        // "2.0" throws FormatException and ends reading of the
                                        // library.
                                        m.illum = Int16.Parse(s_strArr[1]);
                                    }
                                    continue;
                                }
                            }
                        }//for
                    }
                    // Adds the last material, which no later newmtl pushed.
                    if (m != null)
                    {
                        MaterialsArr.Add(m);
                    }
                }
                catch (System.FormatException)
                {
                }
            }
            // A FormatException skips the final add above, so the material being read when it
            // occurred is lost while earlier ones remain.
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Shows the target path in a message box before anything else, then creates or overwrites
        /// the file. Only vertex positions and converted faces are written; normals, texture
        /// coordinates and materials are left out.
        /// </summary>
        public bool WriteFile(string path)
        {
            MessageBox.Show("Запись файла: "+path);

            if ((path != null) && (path.Length >= 4))
            {
                // Обработчик числовых констант.

                string s_delimiter = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // Concatenating doubles into strings uses the current culture, so the same dot
                // check keeps the written numbers in the form ReadFile accepts.
                if (s_delimiter.Equals(".") == false)
                {
                    ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_CMD_LINE));
                    GC.KeepAlive(this);
                    return false;
                }// if ==

                // Создание потока:
                StreamWriter fs_str = File.CreateText(path);

                // Обработка ошибочных ситуаций создания потока:
                try
                {
                    int i;

                    fs_str.WriteLine("# WaveFront *.obj file");

                    for (i = 0; i < NodeArr.Count; i++)
                    {
                        // Fields are written as x, z, y, pairing with the argument order ReadFile
                        // passes to mshNode.
                        string s = "v " + NodeArr[i].x + " " + NodeArr[i].z + " " + NodeArr[i].y;
                        fs_str.WriteLine(s);
                    }
                    for (i = 0; i < ElementLiraArr.Count; i++)
                    {
                        string s = "f ";
                        if (ElementLiraArr[i].Nodes.Count == 3)
                        {
                            // Stored 0-based indices go back to 1-based, so node 0 is written as
                            // 1; each line ends with a trailing space.
                            s += (ElementLiraArr[i].Nodes[0] + 1) + " " + (ElementLiraArr[i].Nodes[1] + 1) + " " + (ElementLiraArr[i].Nodes[2] + 1) + " ";
                        }
                        else if (ElementLiraArr[i].Nodes.Count == 4)
                        {
                            // Quad corners are written in the order 0, 1, 3, 2, so the last two
                            // stored nodes swap places in the file.
                            s += (ElementLiraArr[i].Nodes[0] + 1) + " " + (ElementLiraArr[i].Nodes[1] + 1) + " " +
                                (ElementLiraArr[i].Nodes[3] + 1) + " " + (ElementLiraArr[i].Nodes[2] + 1) + " ";
                        }
                        fs_str.WriteLine(s);
                    }
                }// try==
                catch (System.FormatException)
                {
                    ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_TAB_BYTE));
                    GC.KeepAlive(this);
                    return false;
                }// catch ==
                finally
                {
                    if (fs_str != null)
                    {
                        // Закрытие потока:
                        fs_str.Dispose();
                    }// if ==
                }// finally ==
                GC.KeepAlive(this);
                return true;
            }
            else
            {
                ErrorArr.Add(Module1.aas(leng, mshMsg.LEN_TAB_INT));
                GC.KeepAlive(this);
                return false;
            }
        }
        #endregion

        #region Внутренние методы

        /// <summary>
        /// Builds ElementLiraArr from ElementArr. It skips any face that getElementLira marks as
        /// not korrekt or whose node index falls outside NodeArr; both cases add a message and the
        /// loop goes on to the next face.
        /// </summary>
        private bool convertMshToLiraElement()
        {
            ElementLira e;
            for(int i = 0; i < ElementArr.Count; i++)
            {
                e = ElementArr[i].getElementLira();
                if(e.korrekt == false)
                {
                    ErrorArr.Add(e.msgErr);
                    continue;
                }
                bool ok = true;
                for (int j = 0; j < e.Nodes.Count; j++)
                {
                    // Valid indices run from 0 to NodeArr.Count - 1. With 10 vertices, OBJ index
                    // 11 was stored as 10 and fails here, as does a negative relative index;
                    // texture and normal indices are not checked.
                    if (e.Nodes[j] >= NodeArr.Count || e.Nodes[j] < 0)
                    {
                        ok = false;
                    }
                }
                if (!ok)
                {
                    // The appended number is the 0-based position of the face in ElementArr, not
                    // its number field.
                    ErrorArr.Add(Module1.aas(leng, mshMsg.MSH_FILE_ERROR_ELEMENT_N) + i);
                    continue;
                }
                // Faces read before any usemtl, or whose name matches no material, keep whatever
                // material value getElementLira gave them.
                if (ElementArr[i].mtlUse != null && ElementArr[i].mtlUse.Length > 0)
                {
                    for (int j = 0; j < MaterialsArr.Count; j++)
                    {
                        // The first material with that exact name wins. Both names were
                        // lower-cased when read, so differences in case do not matter.
                        if (MaterialsArr[j].name.Equals(ElementArr[i].mtlUse))
                        {
                            e.material = j;
                            break;
                        }
                    }
                }

                ElementLiraArr.Add(e);
            }
            GC.KeepAlive(this);
            return true;
        }
        #endregion

    }
}
