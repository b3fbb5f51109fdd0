namespace ImportXLS
{
    /// <summary> Константы  </summary>
    internal static class TM
    {
        /// <summary> Абсолютная точность вычислений </summary>
        public const double gAbsEps = 1e-6;

        public const string versionSaf = "2.0.0"; // Версия интерфейса

        #region Тип объекта

        /// <summary>
        /// Object type codes are not contiguous. A new code must not collide with any value here,
        /// including the deprecated ones still listed.
        /// </summary>
        public const int T_PROJECT = 3; // CProject
        public const int T_STOREY = 4; // CAesStorey

        public const int T_WALL = 10; // Стена
        public const int T_SLAB = 11; // Перекрытие плоское
        public const int T_SLOPESLAB = 59; // Перекрытие скатное
        public const int T_COLUMN = 12; // Колонна
        public const int T_BEAM = 13; // Балка
        public const int T_ROOF = 15; // Перекрытие скатное (устарело - исп.T_SLOPESLAB)
        public const int T_STAIRS = 16; // Лестница (устарело)
        public const int T_AXES = 17; // CAesAxes - оси координат
        public const int T_LINE = 18; // CAesLine - линии построений
        public const int T_PILE = 28; // Свая
        public const int T_HOLE = 30; // Отверстие
        public const int T_WINDOW = 31; // Окно
        public const int T_DOOR = 32; // Дверь
        public const int T_OTHER = 128; // Прочие

        public const int T_ENGINE = 38; // CCMTEngine

        public const int T_MULTICONT = 83; // Сложный объект
        public const int T_PRISM = 62;     // Призма

        /// <summary>
        /// Each value is a small code plus a multiple of 65536: 65557 = 1·65536 + 21, 131093 =
        /// 2·65536 + 21 and 262165 = 4·65536 + 21. The high parts 1, 2 and 4 are separate bits.
        /// </summary>
        public const int TM_LOAD_1 = 65557;  // Узловая сила (CNLoad1)
        public const int TM_LOAD_2 = 131093; // Узловой момент (CNLoad2)
        public const int TM_LOAD_4 = 262165; // Нагрузка на 3D фрагмент (CNLoad4)
        public const int TM_MOMENT = 22;     // Момент (CANMoment)
        /// <summary>
        /// 65558 = 1·65536 + TM_MOMENT and 131094 = 2·65536 + TM_MOMENT, following the same pattern
        /// as the loads above.
        /// </summary>
        public const int TM_MOMENT_1 = 65558;  // Узловой Момент (устарело)
        public const int TM_MOMENT_2 = 131094;  // Узловой Момент (устарело)

        public const int TM_SPRING = 99;    // Линейчатый упругий элемент
        /// <summary>
        /// 458851 = 7·65536 + 99, i.e. the value of TM_SPRING with 7 in the high 16 bits.
        /// </summary>
        public const int TM_SPRINGKE56 = 458851; // Упругая линейчатая связь типа KE56

        #endregion

        #region Элементы библиотеки 3D-графики

        public const int T3D_LINE = 1;       // Отрезок
        public const int T3D_ARC = 2;        // Дуга
        public const int T3D_BEZIER = 3;     // Кривая Безье
        public const int T3D_POLYLINE = 4;   // Ломаная линия
        public const int T3D_MESH = 5;       // 3D фрагмент из пяти и более объектов
        public const int T3D_MODEL = 6;      // 3D фрагмент, созданный в AutoCAD
        public const int T3D_TEXT = 7;       // Текст
        public const int T3D_FACE = 8;       // Грань
        public const int T3D_ELLIPSE = 21;   // Эллипс
        public const int T3D_POINTS = 32;    // Данные в виде множества точек
        public const int T3D_VECTORS = 33;   // Данные в виде множества векторов

        /// <summary>
        /// These flags lie above every element type in this region (the largest is 33 &lt; 0x100),
        /// so they can be added with | without overlap. For example, T3D_ARC | T3D_C_RAD_OR =
        /// 0x202.
        /// </summary>
        public const int T3D_T1T2T3 = 0x100;      // Точки 1-2-3, задающие плоскость
        public const int T3D_C_RAD_OR = 0x200;      // Центр и радиус
        public const int T3D_C_RAD_U1U2 = 0x400;      // Центр, радиус и нормали, задающие
                                                      //   плоскость

        #endregion

        #region Управляющие сообщения в библиотеке 3D-графики

        public const int UPDATE_MODELS = 0x1000; // Обновить экран
        /// <summary>
        /// Every message value is its own bit, so several can be sent at once: UPDATE_MODELS |
        /// ZOOM_ALL = 0x3000.
        /// </summary>
        public const int ZOOM_ALL = 0x2000; // Упорядочить вид
        public const int VIEW_PR_PARALLEL = 0x4000; // Параллельное прогекцирование
        public const int VIEW_PR_PERSPECTIVE = 0x8000; // Перспективное прогекцирование
        public const int VIEW_PR_UPDATE_SELECT = 0x10000; // Обновить выделение объектов
        public const int UPDATE_TREE_VIEW = 0x20000; // Обновить дерево

        #endregion

        #region Типы параметров объекта автоконструктивной схемы

        /// <summary>
        /// Mask for the low byte. Every NPA_PT_* value fits in it, and the attribute bits below
        /// start at 0x10000, so one descriptor can carry both. For example, NPA_PT_FLOAT |
        /// NPA_READONLY = 0x00040004, and &amp; NPA_PAR_TYPE gives back 4.
        /// </summary>
        public const int NPA_PAR_TYPE = 0xFF; // Тип параметра
        public const int NPA_PT_STRING = 1;    // Строковый
        public const int NPA_PT_INT = 3;    // Целочисленный
        public const int NPA_PT_FLOAT = 4;    // Вещественный
        public const int NPA_PT_COLORREF = 5;    // Цветовой
        public const int NPA_PT_SORTAMENT = 20;   // Номер сортамента
        public const int NPA_PT_GROUPDATA = 24;  // Номер данных группы
        #endregion

        #region Атрибуты параметров объекта автоконструктивной схемы

        public const int NPA_GROUP_OPEN = 0x00010000; // Начало группы
        public const int NPA_GROUP_CLOSE = 0x00020000; // Конец группы
        public const int NPA_READONLY = 0x00040000; // Доступен только для чтения
        public const int NPA_OPTIONAL = 0x00080000;// Необязательный параметр
        public const int NPA_UNDEFINED = 0x00100000;// Неопределенное значение
        public const int NPA_VALUE_LIST = 0x00200000;// Списочное значение
        public const int NPA_SPIN_CONTROL = 0x00400000;// Управление счетчиком
        public const int NPA_SERVICE = 0x00800000;// Служебные о бъекты
        public const int NPA_DONT_SAVE = 0x01000000;// Не сохранять значения
        public const int NPA_AUTO_REGEN = 0x02000000;// Перестроить автоматически
        public const int NPA_HIDDEN = 0x10000000;// Скрытый параметр
        public const int NPA_HIDE_DLG = 0x40000000;// Прятать в диалоге
        /// <summary>
        /// Listed out of order: its bit lies between NPA_AUTO_REGEN and NPA_HIDDEN. All attribute
        /// values are distinct bits, so any of them can be combined with |.
        /// </summary>
        public const int NPA_PRIVATE = 0x08000000;// Не учитывать системой undo/redo
        #endregion

        #region Группы команд отката по команде Undo в режиме конструирования

        public const int UndoParamModel = 0;   // Параметры узлов и элементов
        public const int UndoAllModel = 1;   // КЭ-схема (расчетная схема)
        public const int UndoModel = 2;   // Модель только в главном окне
        public const int UndoAddModel = 3;   // Добавить модель только в главном окне
        public const int UndoDelModel = 4;   // Удалить модель только в главном окне
        public const int UndoDelAllModel = 5;   // Удалить всю модель только в главном окне
        public const int UndoParamVision = 6;   // Параметры режима 3-мерного прогецирования
        public const int UndoParamDraftSheet = 7;
        public const int UndoParamDraft = 8;
        public const int UndoModelDraft = 9;
        public const int UndoAddModelDraft = 10;
        public const int UndoDelModelDraft = 11;
        public const int UndoDraftSheet = 12;
        public const int UndoAddDraftSheet = 13;
        public const int UndoDelDraftSheet = 14;
        #endregion

        #region Элементы формы CLiraModelContainer

        public const int CLEAN_ALL = 0xFF;    // Очистить всю схему

        public const int BOOL_SUBTRACTION = 5;  // Вычитание

        // Тип жесткости идеального шарнира:
        public const int FeaHingeRigid = 1;   // Абсолютная жесткость
        public const int FeaHingeSpherical = 2;   // Шаровой шарнир
        public const int FeaHingeFree = 3;   // Свободный шарнир

        // Биты степеней свободы узла КЭ схемы:
        public const int kFeaDirBit_X = 0x01;  // ССК - Перемещение
        public const int kFeaDirBit_Y = 0x02;  // ССК - Перемещение
        public const int kFeaDirBit_Z = 0x04;  // ССК - Перемещение
        public const int kFeaDirBit_UX = 0x08;  // ССК - Поворот
        public const int kFeaDirBit_UY = 0x10;  // ССК - Поворот
        public const int kFeaDirBit_UZ = 0x20;  // ССК - Поворот
        public const int kFeaDirBit_W = 0x40;  // Связь на депланацию узла
        #endregion

        #region Идентификаторы сортамента профилей для прокатных профилей

        /// <summary>
        /// The identifiers are written without braces and mix lower- and upper-case hex digits.
        /// Guid parsing ignores case, but string comparison with == does not.
        /// </summary>
        public const string SECTION_0 = "7FF54307-9220-40a6-9A50-F9A5EFEA3E2B";
        public const string SECTION_1 = "D303957F-4947-4714-BE0D-DB2956C9A4EB";
        public const string SECTION_2 = "81A83117-6CB5-44f1-919B-FCEE909CB770";
        public const string SECTION_3 = "499BAFB6-9975-4b5f-82F5-EAF9B59E676D";
        public const string SECTION_4 = "35BA152B-398F-4bda-8A13-FDD92C009652";
        public const string SECTION_5 = "BC10DB46-7A40-4db7-9ECD-1A58277FD287";
        public const string SECTION_6 = "30953F23-2265-4692-8652-36F42C4C5A69";
        public const string SECTION_7 = "12C5A7AB-B27D-4945-A2BF-9109D949F3B7";
        public const string SECTION_8 = "057F1B3C-0A3E-4900-AA01-805E7F87AB40";
        public const string SECTION_9 = "D2964258-4D90-4c04-8494-A8F3988619E2";
        public const string SECTION_L = "295C7201-590E-4929-9DEE-446A711BB477"; // Уголки равнополочные
        public const string SECTION_11 = "4ED956EA-47E1-4504-921F-4D82AB5C7E3A";
        public const string SECTION_ARM = "582ABE73-B7F3-44d9-96BD-7BF133755CD9";
        public const string SS_34 = "764DD23D-BC84-43b7-A395-9B31A66456D3";
        public const string SS_35 = "20474BEF-BC7D-4e92-8887-437A7613D481";
        public const string SS_36 = "770ED068-D0C9-4d5f-BEFF-0CACBED586FF";
        public const string SS_37 = "9EBBB029-9963-4b60-948F-791F609BED92";
        public const string SS_38 = "E68110AE-E031-45cc-922D-AF24AE26D32A";
        public const string SS_40 = "68206B9F-2706-49c7-BB16-79AB2CEBF3F2";
        public const string SS_42 = "1D4FF7DF-F19D-422d-81C5-BB33818ABEF6";
        public const string SS_43 = "A1DF755D-2A85-4bc8-B5E2-667FFAFE524A";
        public const string SS_44 = "DDD031E5-CD05-477d-AD89-F49100C8D62A";
        public const string SS_45 = "285D141B-5837-44dd-88CF-70A98F469AFC";
        public const string SS_47 = "B13875FE-0B86-46fb-B419-A5F79C7C0251";
        public const string SS_48 = "A0026275-FCD3-45c9-A952-1A20D7034AE6";
        public const string SS_49 = "75B40C62-F90E-4fc5-AEBC-99672AE036E5";
        public const string SS_50 = "B7667BC5-496F-495b-924C-2C1E472A2DF7";
        public const string SS_51 = "0CF37A87-F125-455d-9DD8-6A8B2538A0B8";
        public const string SS_52 = "0B068363-6090-48cd-8C42-378E1352B914";
        public const string SS_53 = "B34512BA-4071-41a4-9EEA-DF2EB4AA5907";
        public const string SS_54 = "2754E7F6-A260-4b07-8CF7-FB50AB8219A8";
        public const string SS_55 = "F66E8158-DF54-4087-8A5C-BDAEEF8226FA";
        public const string SS_56 = "25FFB644-0B6C-4d55-A0C9-1A64F7702FE3";
        public const string SS_57 = "4977129B-2679-4b1b-8B35-EDC97C9E4DA3";
        public const string SS_58 = "BBF6BD13-A4AB-4db9-9910-DEA1A6177EBE";
        public const string SS_59 = "9E59497F-E3B4-432e-8C6A-F8331DAC0B32";
        public const string SS_60 = "EC646C60-B9B7-46f4-917E-5B299EE2344F";

        public const string SS_61 = "ED3A8F3B-5E76-49c4-B3EE-41401C595303";
        public const string SS_62 = "AA84808E-667B-41aa-A4E6-CFBE5DC2A116";
        public const string SS_73 = "C2F2A9E7-7AD9-4bd9-83D7-B83D02B68297";
        public const string SS_74 = "15F161D2-D0FC-4E6A-98EF-315BDC87A9B7";

        public const string SS_75 = "A133EC5E-7D0A-4928-A586-28D09A1C85DE";

        public const string SS_99 = "5896194D-FFA5-4A82-A546-CDBEF5D9B229";

        public const string SECTION_3_T = "5B85BF4D-7ACB-4D61-97CC-2CB6AF6E966A"; // Тавр
        public const string SECTION_DOUBLE_RECT = "A39A7291-0E1E-4DA4-8843-6319014E03D5"; // Спаренный прямоугольник
        public const string SECTION_TRIPLE_RECT = "B5707C4E-3841-459D-B92E-15C8FDC1C0F0"; // Строенный прямоугольник
        public const string SECTION_RECT_PLAT = "C5B2C205-FB6C-4617-B927-3057F563FBBE"; // Плоский прямоугольник
        public const string SECTION_DOUBLE_RECT_PLAT = "9FACADE6-A5F2-4254-A460-C717E13C19CD"; // Плоский двутавровый профиль
        public const string SECTION_I_HAUNCH = "44002AB7-FDE5-415A-B8EB-CBA3E5356292"; // Симетричный двутавровый профиль с полками скоса
        public const string SECTION_I_HAUNCH_ASYMM = "D74880B3-C182-4FE3-8E1F-3E095F2131E0"; // Асимметричный двутавровый профиль с полками скоса
        public const string SECTION_T_HAUNCH = "5E5695EF-B34E-4B5D-AC90-A39C01929A0C"; // Тавр с полками скоса
        public const string SECTION_C = "C7BE891F-E972-4F63-BF8C-964ABDBA3148"; // Швеллер 
        public const string SECTION_L_OPPOSITE = "36F52A0E-B948-4C23-9AB3-984BA9EFAE3D"; // Уголки неравнополочные
        public const string SECTION_OVAL = "E5E7A1D6-27E1-4706-836C-D56082087C2C"; // Овал
        public const string SECTION_POLYGON = "54C68FAC-AEAE-4CF0-8F00-850218BDE3C9"; // Многоугольник
        public const string SECTION_TRAPEZOID = "98862009-CDBA-435C-92F2-5EA48B51FF41"; // Трапеция
        public const string SECTION_X = "F95CB8C2-2910-46C7-9461-5C4529911A89"; // Уголки в форме Х (из правых равнополочных уголков)
        public const string SECTION_Z = "B7EAB0AA-F113-4E0A-A0C8-1AC407AA3E40"; // Секция в форме Z
        public const string SECTION_BOX = "BAAC7949-FD02-455C-AD7B-F60C1A922549"; // Замкнутая квадратная труба
        public const string SECTION_DOUBLE_BOX = "65E172FB-9D20-4441-943A-80A94D5B5F6E"; // Спаренный замкнутый квадратный профиль
        #endregion

        #region Формат отображения объекта автоконструктивной схемы в виде дерева в GUI - GetTreeFormat

        /// <summary>
        /// OBP_* values are separate bits and are combined with |, e.g. OBP_NAMES | OBP_VALUES =
        /// 0x14.
        /// </summary>
        public const int OBP_NAMES = 0x0004; //Длинные названия контуров и стилей в дереве
        public const int OBP_COMMENTS = 0x0008; //Отображать комментарии в дереве
        public const int OBP_VALUES = 0x0010; //Отображать значения расчетных параметров в дереве
        public const int OBP_SET_SERIALIZE = 0x0040; //Наборы параметров связаны с объектами - SetElemParam
        public const int OBP_GR_EDIT = 0x0200; //Позволить устанавливать 
        #endregion

        #region Идентификаторы типа языка документа
        public const int LANG_ENGLISH = 0x0809; //Английский язык
        public const int LANG_RUSSIAN = 0x0419; //Русский язык
        public const int LANG_UKRAINIAN = 0x0422; //Украинский язык
        /// <summary>
        /// LangAppGUI and LangDocuments are selectors 0 and 1, not language codes, and must not be
        /// mixed with the LANG_* values above.
        /// </summary>
        public const int LangAppGUI = 0x0000; //Язык пользовательского интерфейса
        public const int LangDocuments = 0x0001; //Язык текущего проекта
        #endregion

        public const int TP_APPLICATION = 0x0044;  // ПК ЛИРА-САПР  //Lirasapr10.exe
        public const int TP_LIRA_BIN = 0x0048;//Параметры определены для ЛИРА-САПР 2011 //Lirasapr.exe

        // Режимы формирования панелей для вывода
        public const int OUT_PROC = 0x0001; // результат расчета
        /// <summary>
        /// OUT_ESTIMATE equals OUT_PROC | OUT_ERROR, so these are plain mode numbers. Compare them
        /// with ==, not with a bit mask.
        /// </summary>
        public const int OUT_ERROR = 0x0002; // ошибки
        public const int OUT_ESTIMATE = 0x0003; // результаты конструирования

        //Константы CreateLoadSet
        public const int MLCS_RSN = 2;  // Нормативные сочетания
        public const int MLCS_RSU = 3;  // Расчетные сочетания

        // Типы связей в упругой основе при опирании пластины стены на пластину основания
        public const int TLNK_NONE = 0;  // без связей
        public const int TLNK_LOW = 1;  // связи в горизонтальной и вертикальной плоскости
        public const int TLNK_MIDDLE = 2;  // связи в вертикальной плоскости
        public const int TLNK_HARD = 4;  // абсолютно жесткие горизонтальные связи

        // Типы операций, выполняемые с КЭ         
        public const int OPER_BASE_LOAD = 12; // Создание нагрузки на основании
        // для ьаблицы RObjCont (тип объекта и функция контура)
        public const int FREE_POS_BASE = 0; // Можно устанавливать положение 
                                            // относительно основания
        public const int POS_BASE_MODEL_LEVEL = 1; // Только по уровням модели
        /// <summary>
        /// The values 1 and 2 of this group repeat in POS_LEVEL_DN and POS_LEVEL_UP below, so the
        /// two groups cannot be told apart by value alone.
        /// </summary>
        public const int POS_BASE_MODEL_CONT = 2; // Только по контурам модели
        public const int POS_FULL_BASE_MODEL = 3; // После расчета только
                                                  // по конечным элементам

        public const int POS_LEVEL_DN = 1; // Можно установить по первому 
                                           // уровню ниже основания
        public const int POS_LEVEL_UP = 2; // Можно установить по первому 
                                           // уровню выше основания
        public const int POS_FREE_OTSUP = 4; // Можно установить отметку опоры

        public const int SIDE_DN = 3; // Понизить сторону
                                      // деификаторы параметров объекта

        public const int JOINT_CUT = 3; //вырезать паз
                                        // Типы объекта 2D-графики
        public const int TF_LINE = 0;
        public const int TF_POINT = 1;

        /// <summary>
        /// As an ordinary finite double it compares equal to itself with ==, unlike double.NaN. A
        /// genuine value of 1e7 cannot be told apart from it.
        /// </summary>
        public const double myNaN = 1e+07;

        /// <summary>
        /// 1 tf = 9.80665 kN, and 1 / 9.80665 ≈ 0.10197162. Multiplying by this constant turns kN
        /// into tf (10 kN × 0.10197162 ≈ 1.0197 tf), and dividing goes the other way.
        /// </summary>
        public const double koefTsForLoad = 1.0197162E-01;	//коэффициент для перевода тс => kН для нагрузок.
        /// <summary>
        /// 0.5 MN × 1000 = 500 kN. This is an int, so dividing an int by it truncates, e.g. 1500 /
        /// MNtokN = 1.
        /// </summary>
        public const int MNtokN = 1000;

        /// <summary>
        /// These counters are mutable static state in a constants class. They are shared by all
        /// callers and nothing here resets them, so each new file or import must set them itself.
        /// </summary>
        public static int cntStringFile = 0; //количество строк в текущем файле.
        public static int curStringFile = 0; //текущая строка в файле.
        public static int cntElem = 0;//количество обработанных элементов из xls.
        public static int curElem = 0;//текущий элемент из xls.

        // Типы попадания при выборе
        public enum AXISPLANE
        {
            AXP_NO = 0,
            /// <summary>
            /// X, Y and Z are the bits 1, 2 and 4, and each combined value is their OR, e.g. X | Z
            /// = 5 and all three give 7.
            /// </summary>
            AXP_X = 1,
            AXP_Y = 2,
            AXP_XY = 3,
            AXP_Z = 4,
            AXP_XZ = 5,
            /// <summary>
            /// AXP_ZX and AXP_ZY reuse 5 and 6. Two names of one value cannot both be case labels
            /// in one switch, and ToString on 5 or 6 may return either name.
            /// </summary>
            AXP_ZX = 5,
            AXP_YZ = 6,
            AXP_ZY = 6,
            AXP_ALL = 7
        };

        public enum LOADCASEVID
        {
            LCK_CONST = 0,     // Постоянная нагрузка        
            LCK_LONGTIME = 1,  // Длительная нагрузка        
            LCK_TEMPORAL = 2,  // Временная нагрузка        
            LCK_CRANE = 3,     // Крановая нагрузка        
            LCK_BRAKING = 4,   // Тормозная нагрузка        
            LCK_SEISMIC = 5,   // Сейсмическая нагрузка        
            LCK_SPECIAL = 6,   // Особая нагрузка        
            LCK_INSTANT = 7,  // Кратковременная нагрузка        
            LCK_NO_USE = 8,  // Нагрузка отключена        
            LCK_NO_ACTIVE = 9   // Нагрузка не учитывается при расчете стены        
        }
        public enum LOADCASETYPE
        {

            LOADCASE_DEFAULT = 0,
            LOADCASE_MONT = 1,
            LOADCASE_ADDMONT = 2,
            LOADCASE_SPECSLAB = 3,
            LOADCASE_WEIGHT = 4,
            LOADCASE_SPECSLAB_TMP = 5,
            LOADCASE_SPECSLAB_CONST = 6
        }

        public enum TYPE_MAT
        {
            MAT_NONE = 0,
            MAT_ZBK = 1, // Железобетон 
            MAT_BETON = 2, // Бетон 
            MAT_STEEL = 3, // Сталь 
            MAT_ARM_STEEL = 4, // Арматурная сталь 
            MAT_ALUMINUN = 5, // Алюминий
            MAT_BRICK = 6, // Кирпич
            MAT_WOOD = 7, // Дерево
            MAT_GLASS = 8  // Стекло
        };

        /// <summary>
        /// Starting values: the minimum is lowered only by areas below 99999.0, and the maximum is
        /// raised only by positive ones. Nothing in this class resets them between models.
        /// </summary>
        public static double minSlabSquare = 99999.0;
        public static double maxSlabSquare = 0.0;
        public static int cntCreateModel = 0;

        public enum TypeAlign
        {
            /// <summary>
            /// Выравнивания
            /// </summary>
            ALIGN_NO = 0,        // нет выравниваний
            ALIGN_AUTO = 1,        // автоматическое выравнивание
            ALIGN_MANUAL = 2,        // выравнивание, заданное пользователем
            /// <summary>
            /// ALIGN_ALL = 3 is ALIGN_AUTO | ALIGN_MANUAL.
            /// </summary>
            ALIGN_ALL = 3         // все
        };
        public enum TypeFixLevel
        {
            FIX_LEVEL_UP = 0,        // по верхней грани элемента
            FIX_LEVEL_DOWN = 1,        // по нижней грани элемента
            FIX_LEVEL_FREE = 2,        // по нижней грани элемента
            FIX_LEVEL = 3         // по уровню жесткого диска
        };
        public enum TypePosLevelAnal
        {
            AN_LEVEL_CENTER = 0,        // Центр
            AN_LEVEL_UP = 1,        // Верх
            AN_LEVEL_DOWN = 2         // Низ
        };
    }
}
