using System;
using System.Collections.Generic;
using System.Linq;

namespace mshConductor
{
    /// <summary>
    /// Представление конечного элемента для записи в msh-файл
    /// </summary>
    class mshElement: IComparable<mshElement>
    {
        // @marker метка
        #region Свойства
        /// <summary>Номер конечного элемента (сквозная нумерация по порядку, не обязательно nodes.Count)</summary>
        public int number; // @marker Элемент поля
        
        /// <summary>Тип конечного элемента (см. класс mshElementTypeOut)</summary>
        public short type; // @marker Элемент поля

        /// <summary>Номера узлов</summary>
        public List<int> numberNode;  // @marker Элемент поля
        
        /// <summary>vt индексы текстуры</summary>
        public List<int> numberNodeVT;  // @marker Элемент поля

        /// <summary>vn индексы нормалей</summary>
        public List<int> numberNodeVN;  // @marker Элемент поля

        /// <summary>Название материала</summary>
        public string mtlUse;  // @marker Элемент поля

        /// <summary>Температура ( 
        /// <para>1 - температура узла:    распределение по ЯУ; (IDLOAD = 0)</para>
        /// <para>2 - температура конструкции:    распределение по ЯУ; (IDLOAD = 1)</para>
        /// <para>3 - перепад температур по сечению – кососимметрия (TOP - BOTTOM); (IDLOAD = 2)</para>
        /// <para>4 - конечное значение градиента температур по сечению (dTdm); (IDLOAD = 3)</para>
        /// <para>5 - для элементов деформируемой плиты (зона наклонения с катетами DX1 и DX2); (IDLOAD = 4)</para>
        /// <para>6 - Позитивные температуры;</para>
        /// <para>7 - Негативные температуры;</para>
        /// <para>8 - Максимальные растягивающие напряжения;</para>
        /// <para>9 - Максиммальные сжимающие напряжения;</para>
        /// <para>10 - Равномерная температура элек. элемента (ELECTR)</para>)
        /// <para>Список содержит :</para>
        /// <para>[0] - T</para>
        /// <para>[1] - iTimeTemperature Значение условия времени</para>
        /// <para>[2] - iTypeTemperature (1 - температура узла, 2 - температура конструкции и т. д) </para>
        /// <para>[3] - Value_meshName - путь к файлу .mesh, откуда брать температурный слой </para>
        /// <para>[4] - метка папки с нагрузкой </para>
        /// </summary>
        public List<int> Tempparam; // @marker Элемент поля

        /// <summary>Имя файла с кодом генерации mesh-элемента</summary>
        public string src;

        /// <summary>Язык для системных сообщений</summary>
        public mshConductorLeng leng;

        #endregion

        #region Конструкторы
        /// <summary>Конструктор</summary>
        public mshElement()
        {
            this.numberNode = new List<int>(); // список узлов
            this.numberNodeVT = new List<int>(); // список vt 
            this.numberNodeVN = new List<int>(); // список vn
            this.Tempparam = new List<int>(); // список тепературных параметров
            // Type 0 makes getElementLira report error201 until a real code is set.
            this.type = 0; // тип конечного элемента еще не определен
            this.leng = mshConductorLeng.rus; // по умолчанию - русский
        }
        #endregion

        /// <summary>Реализация интерфейса IComparable. Метод для сравнения двух конечных элементов для сортировки tetgenUpdNode. Вызывается в Find и Sort</summary>
        public virtual int CompareTo(mshElement other)
        {
            // Orders by number alone and returns 1 when greater, 0 when equal, -1 when less.
            // Nodes, type and src play no part. A null other throws when other.number is read.
            int thisNumber = this.number;
            int otherNumber = other.number;
            if (thisNumber > otherNumber)
            {
                return 1;
            }
            int result = -1;
            if (thisNumber >= otherNumber)
            {
                // ~(-1) is 0, so equal numbers compare as equal.
                result = ~result;
            }
            return result;
        }

        /// <summary>Возвращает Lira - элемент</summary>
        public ElementLira getElementLira()
        {
            // Builds an ElementLira from the type code. korrekt becomes true only when numberNode
            // holds at least the corner count for that shape. Otherwise msgErr gets error205 plus
            // src, and src on the result stays unset. Node values are copied without the +1 that
            // getMshElement adds.
            ElementLira elLir = new ElementLira();
            // в базку ValleZo записывается порядковый номер узла, а не идентификатор
            switch (this.type)
            {
                case 0:  // неопределенный элемент, нет кода
                    elLir.elType = ElType.Unknown;
                    elLir.korrekt = false;
                    elLir.src = this.src; // записали в лог файл
                    elLir.msgErr = Module1.generMes(leng, mshMsg.error201) + this.src; // Сообщение об ошибке: нет кода
                    break;

                // Several type codes share one shape and only the first corner nodes are taken.
                // For type 8, which reads 3 nodes, node [2] is dropped.
                case 1:
                case 8:  // ES2D, ED, два строчики одинаковые
                    elLir.elType = ElType.Edge;
                    if (this.numberNode.Count >= 2)
                    {
                        elLir.Nodes.Add(this.numberNode[0]);
                        elLir.Nodes.Add(this.numberNode[1]);
                        elLir.src = this.src;
                        elLir.korrekt = true;
                    }
                    else
                    {
                        //error205 - Ошибка в ограничивающем одномерном элементе - короткий список узлов
                        elLir.msgErr = Module1.generMes(leng, mshMsg.error205) + this.src;
                    }
                    break;

                // All these codes become a three-node triangle. Type 25 reads 21 nodes, yet only
                // [0]..[2] are kept.
                case 2:
                case 9:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:  // ES3D, FR3D ..., строчики одинаковые
                    elLir.elType = ElType.Triangle;
                    if (this.numberNode.Count >= 3)
                    {
                        elLir.Nodes.Add(this.numberNode[0]);
                        elLir.Nodes.Add(this.numberNode[1]);
                        elLir.Nodes.Add(this.numberNode[2]);
                        elLir.src = this.src;
                        elLir.korrekt = true;
                    }
                    else
                    {
                        //error205 - Ошибка в ограничивающем одномерном элементе - короткий список узлов
                        elLir.msgErr = Module1.generMes(leng, mshMsg.error205) + this.src;
                    }
                    break;

                case 3:
                case 10:
                case 16:  // ES2D, FR2D, ES2F, строчки одинаковые
                    elLir.elType = ElType.Quadrilateral;
                    if (this.numberNode.Count >= 4)
                    {
                        elLir.Nodes.Add(this.numberNode[0]);
                        elLir.Nodes.Add(this.numberNode[1]);
                        // The third and fourth nodes swap, so {5,6,7,8} becomes 5,6,8,7.
                        // getMshElement swaps them back.
                        elLir.Nodes.Add(this.numberNode[3]);
                        elLir.Nodes.Add(this.numberNode[2]);
                        elLir.src = this.src;
                        elLir.korrekt = true;
                    }
                    else
                    {
                        //error205 - Ошибка в ограничивающем одномерном элементе - короткий список узлов
                        elLir.msgErr = Module1.generMes(leng, mshMsg.error205) + this.src;
                    }

                    break;


                // Codes 29-31 read 20, 35 and 56 nodes but are kept as four-node tetrahedra using
                // [0]..[3].
                case 4:
                case 11:
                case 29:
                case 30:
                case 31:  // элем тетраэлдр
                    elLir.elType = ElType.Tetrahedron;
                    if (this.numberNode.Count >= 4)
                    {
                        elLir.Nodes.Add(this.numberNode[0]);
                        elLir.Nodes.Add(this.numberNode[1]);
                        elLir.Nodes.Add(this.numberNode[2]);
                        elLir.Nodes.Add(this.numberNode[3]);
                        elLir.src = this.src;
                        elLir.korrekt = true;
                    }
                    else
                    {
                        elLir.msgErr = Module1.generMes(leng, mshMsg.error205) + this.src;
                    }
                    break;

                case 5:
                case 12:
                case 17:  // 8-ми уз-ый кубик
                    elLir.elType = ElType.Hexahedron;
                    if (this.numberNode.Count >= 8)
                    {
                        elLir.Nodes.Add(this.numberNode[0]);
                        elLir.Nodes.Add(this.numberNode[1]);
                        // The same swap applies inside each face of four, giving the order
                        // 0,1,3,2,4,5,7,6. For type 17, which reads 20 nodes, only [0]..[7] are
                        // used.
                        elLir.Nodes.Add(this.numberNode[3]);
                        elLir.Nodes.Add(this.numberNode[2]);
                        elLir.Nodes.Add(this.numberNode[4]);
                        elLir.Nodes.Add(this.numberNode[5]);
                        elLir.Nodes.Add(this.numberNode[7]);
                        elLir.Nodes.Add(this.numberNode[6]);
                        elLir.src = this.src;
                        elLir.korrekt = true;
                    }
                    else
                    {
                        //error205 - Ошибка в ограничивающем одномерном элементе - короткий список узлов
                        elLir.msgErr = Module1.generMes(leng, mshMsg.error205) + this.src;
                    }
                    break;

                case 6:
                case 13:
                case 18:  // элемент призма
                    elLir.elType = ElType.Prism;
                    if (this.numberNode.Count >= 6)
                    {
                        elLir.Nodes.Add(this.numberNode[0]);
                        elLir.Nodes.Add(this.numberNode[1]);
                        elLir.Nodes.Add(this.numberNode[2]);
                        elLir.Nodes.Add(this.numberNode[3]);
                        elLir.Nodes.Add(this.numberNode[4]);
                        elLir.Nodes.Add(this.numberNode[5]);
                        elLir.src = this.src;
                        elLir.korrekt = true;
                    }
                    else
                    {
                        //error205 - Ошибка в ограничивающем одномерном элементе - короткий список узлов
                        elLir.msgErr = Module1.generMes(leng, mshMsg.error205) + this.src;
                    }
                    break;

                // Pyramids, like codes 26-28 below, always give Unknown with korrekt false, and
                // msgErr carries the reason.
                case 7:
                case 14:
                case 19:  // элемент пирамида
                         // нет в ValleZo 
                    elLir.elType = ElType.Unknown;
                    elLir.src = this.src;
                    elLir.msgErr = Module1.generMes(leng, mshMsg.error201) + " (pyramid) " + this.src; // no pyramid
                    break;

                case 15:  // точечный элемент
                    elLir.elType = ElType.Point;
                    if (this.numberNode.Count >= 1)
                    {
                        elLir.Nodes.Add(this.numberNode[0]);
                        elLir.src = this.src;
                        elLir.korrekt = true;
                    }
                    else
                    {
                        //error205 - Ошибка в ограничивающем одномерном элементе - короткий список узлов
                        elLir.msgErr = Module1.generMes(leng, mshMsg.error205) + this.src; // короткий массив
                    }

                    break;

                case 26:
                case 27:
                case 28:  // no edge curv
                    elLir.elType = ElType.Unknown;
                    elLir.src = this.src;
                    elLir.msgErr = Module1.generMes(leng, mshMsg.error201) + " (edge) " + this.src; // no edge curv
                    break;

                // Any code outside 0..31 ends here with error201 and no nodes.
                default:  // Неопознанный тип КЭ
                    elLir.elType = ElType.Unknown;
                    elLir.src = this.src;
                    elLir.msgErr = Module1.generMes(leng, mshMsg.error201) + this.src; // Сообщение об ошибке: нет кода
                    break;
            }
            GC.KeepAlive(this);
            return elLir;
        }

        /// <summary>Число узлов КЭ для считывания из файла</summary>
        public int getNodeNumberReade()
        {
            // Number of node values to read from the file for each type code. 0 means none: type
            // 0, pyramids (7, 14, 19), curved edges (26-28) and any unlisted code. The counts
            // include mid-side and inner nodes, so they are often larger than what getElementLira
            // keeps; type 12 reads 27 and keeps 8.
            int nodeCout;
            switch (this.type)
            {
                case 0:
                    nodeCout = 0;
                    break;
                case 1:
                    nodeCout = 2;
                    break;
                case 2:
                    nodeCout = 3;
                    break;
                case 3:
                    nodeCout = 4;
                    break;
                case 4:
                    nodeCout = 4;
                    break;
                case 5:
                    nodeCout = 8;
                    break;
                case 6:
                    nodeCout = 6;
                    break;
                case 7:
                case 14:
                case 19:
                case 26:
                case 27:
                case 28:
                    nodeCout = 0;
                    break;
                case 8:
                    nodeCout = 3;
                    break;
                case 9:
                    nodeCout = 6;
                    break;
                case 10:
                    nodeCout = 9;
                    break;
                case 11:
                    nodeCout = 10;
                    break;
                case 12:
                    nodeCout = 27;
                    break;
                case 13:
                    nodeCout = 18;
                    break;
                case 15:
                    nodeCout = 1;
                    break;
                case 16:
                    nodeCout = 8;
                    break;
                case 17:
                    nodeCout = 20;
                    break;
                case 18:
                    nodeCout = 15;
                    break;
                // IRC2 и IRC3 метод Бабушки
                case 20:
                    nodeCout = 9;
                    break;
                case 21:
                    nodeCout = 10;
                    break;
                case 22:
                    nodeCout = 12;
                    break;
                case 23:
                    nodeCout = 15;
                    break;
                case 24:
                    nodeCout = 15;
                    break;
                case 25:
                    nodeCout = 21;
                    break;
                case 29:
                    nodeCout = 20; //B20REDUCED;
                    break;
                case 30:
                    nodeCout = 35; //C3D10B10 recommended for bubble-onlywhen output of local stresses in a corner nodeis not required;   
                    break;
                case 31:
                    nodeCout = 56; //C3D20B20 recommended for bubble-onlywhen output of local stresses in a corner nodeis not required;   
                    break;
                default:
                    nodeCout = 0;
                    break;
            }
            return nodeCout;
        }
    } // конец класс mshElement
} // конец namespace
