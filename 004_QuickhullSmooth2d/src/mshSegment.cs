/*
 * Declares a record joining two nodes, n1 and n2, that sorts by its number field.
 */
using System;
using System.Windows.Forms;

namespace mshConductor
{
    class mshSegment : IComparable<mshSegment>
    {
        /// <summary>Номер конечного элемента.</summary>
        public int number;
        /// <summary>Номер первого узла.</summary>
        public int n1;
        /// <summary>Номер второго узла.</summary>
        public int n2;
        /// <summary>Расширения числа глобальных степеней свободы: Усилия, ..., Температура.</summary>
        public sbyte type;

        public string src;
        public mshConductorLeng leng;
        /// <summary>
        /// Both node fields start at -1, below any 0-based index.
        /// </summary>
        public mshSegment()
        {
            n1 = -1;
            n2 = -1;
            leng = mshConductorLeng.RU;
            type = 0;
        }

        /// <summary>
        /// Orders ascending by number, so sorting puts lower numbers first; equal numbers compare
        /// as 0.
        /// </summary>
        public virtual int CompareTo(mshSegment other)
        {
            if (number > other.number)
                return 1;
            else if (number < other.number)
                return -1;
            else return 0;
        }
    }

}
