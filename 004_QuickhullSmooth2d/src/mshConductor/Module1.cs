/*
 * Maps message codes to Russian or English text. The enum mshMsg numbers the messages in groups,
 * headed by comments that name the classes they serve. Module1 holds a two-column table whose row
 * index is the numeric value of a code. GetMessage picks the column from the language, and aas,
 * aat and generMes return exactly what GetMessage returns for the same arguments.
 */
using System;

namespace mshConductor
{
    /// <summary>Коды системных сообщений</summary>
    enum mshMsg
    {
        // CmeshConductor
        NOTCORRECTSEPDECIMAL,
        DIMENSIONISABSENT,
        FAILEDTOLOADASTRINGFROMTHEFILE,
        NODESAREABSENT,
        ELEMENTSAREABSENT,
        NODESCANNOTBEREAD,
        ELEMENTSCANNOTBEREAD,
        INCORRECTFILENAME,
        NUMBEROFNODESISABSENT,
        ERRORINNODESURCEFILE,
        NUMBEROFELEMENTSISABSENT,
        ERRORINELEMENTSURCEFILE,
        // CobjConductor
        LEN_CMD_LINE,
        MSH_FILE_NODE,
        MSH_FILE_UNKNOWN_SECTOR,
        LEN_TAB_BYTE,
        LEN_TAB_INT,
        MSH_FILE_ERROR_ELEMENT_N,
        // CpolyConductor
        CurrentCultureInfoError,
        WrongFileFormat,
        EmptyFileName,
        SyntaxError_NodePoint,
        SintaxError_EdgeForm,
        // mshElement
        error201,
        error205
    }

    /// <summary>Таблица системных сообщений</summary>
    static class Module1
    {
        /// <summary>
        /// Row i holds the texts of the mshMsg member whose value is i, with 25 members and 25
        /// rows; column 0 is Russian and column 1 is English. A new member therefore needs a row at
        /// the same position: a missing row throws IndexOutOfRangeException, and an inserted one
        /// shifts every later text. Each text ends in a space, and those ending with ": " read as a
        /// lead-in to detail appended after them.
        /// </summary>
        static readonly string[,] texts =
        {
            { "Разделитель целой и дробной части должен быть точкой. ", "The decimal separator must be a point. " },
            { "Нет размерности сетки: ", "Mesh dimension is absent: " },
            { "Не удалось прочитать строку из файла: ", "Failed to load a string from the file: " },
            { "Нет узлов. ", "Nodes are absent. " },
            { "Нет элементов. ", "Elements are absent. " },
            { "Узлы не прочитаны. ", "Nodes cannot be read. " },
            { "Элементы не прочитаны. ", "Elements cannot be read. " },
            { "Неверное имя файла. ", "Incorrect file name. " },
            { "Нет числа узлов: ", "Number of nodes is absent: " },
            { "Ошибка в строке узла: ", "Error in the node line: " },
            { "Нет числа элементов: ", "Number of elements is absent: " },
            { "Ошибка в строке элемента: ", "Error in the element line: " },
            { "Разделитель целой и дробной части должен быть точкой. ", "The decimal separator must be a point. " },
            { "Неверный список узлов элемента: ", "Wrong node list of the element: " },
            { "Неизвестный раздел файла: ", "Unknown file section: " },
            { "Ошибка формата числа. ", "Number format error. " },
            { "Неверное имя файла. ", "Incorrect file name. " },
            { "Неверный номер узла в элементе ", "Wrong node number in element " },
            { "Разделитель целой и дробной части должен быть точкой. ", "The decimal separator must be a point. " },
            { "Неверный формат файла. ", "Wrong file format. " },
            { "Пустое имя файла. ", "Empty file name. " },
            { "Синтаксическая ошибка в узле: ", "Syntax error in the node: " },
            { "Синтаксическая ошибка в сегменте: ", "Syntax error in the segment: " },
            { "Ошибка 201: нет кода элемента. ", "Error 201: no element code. " },
            { "Ошибка 205: короткий список узлов элемента. ", "Error 205: short node list of the element. " }
        };

        /// <summary>Текст сообщения на заданном языке</summary>
        public static string GetMessage(mshConductorLeng leng, mshMsg msg)
        {
            // Any language other than eng, including rus and its alias RU, selects column 0. For
            // example, GetMessage(eng, NODESAREABSENT) reads row 3, column 1, and returns "Nodes
            // are absent. ".
            return texts[(int)msg, leng == mshConductorLeng.eng ? 1 : 0];
        }

        public static string aas(mshConductorLeng leng, mshMsg msg) { return GetMessage(leng, msg); }

        public static string aat(mshConductorLeng leng, mshMsg msg) { return GetMessage(leng, msg); }

        public static string generMes(mshConductorLeng leng, mshMsg msg) { return GetMessage(leng, msg); }
    }
}
