using System;
using System.Collections.Generic;

namespace Quickhull.Smooth2D
{
    // Сегмент плоской сетки

    internal class MhSegment2D
    {

        /// <summary> Массив из двух узлов сегмента </summary>
        /// <remarks> Каждый сегмент может предствлять восемь типов ребер </remarks>
        private MhNode2D[] nodes;

        /// <summary> Список элементов, включающих текущий сегмент </summary>
        private List<MhElement> elements;

        /// <summary> Индекс сегмента </summary>
        private int index;

        /// <summary> Критерий сегмента </summary>
        private double kriteriy;

        /// <summary> Является ли сегмент фронтальным </summary>
        private bool isFront;

        /// <summary> Тип сегмента </summary>
        private MhSegmentType type;

        /// <summary> Конструктор </summary>
        /// <param name="_n1"> Первый узел </param>
        /// <param name="_n2"> Второй узел </param>
        /// <param name="_type"> Тип </param>
        public MhSegment2D(MhNode2D _n1, MhNode2D _n2, MhSegmentType _type)
        {
            // The element list starts empty. It collects every element that shares this segment,
            // and getOppositeTriangl reads it.
            nodes = new MhNode2D[2];
            elements = new List<MhElement>();
            nodes[0] = _n1;
            nodes[1] = _n2;
            index = -1;
            kriteriy = -1;
            // New segments are not on the front and get the caller's type.
            isFront = false;
            type = _type;
        }

        /// <summary> Конструктор </summary>
        public MhSegment2D()
        {
            nodes = new MhNode2D[2];
            elements = new List<MhElement>();
            index = -1;
            kriteriy = -1;
            isFront = false;
            // Without a type argument the segment is MH_SEG_UNDFND.
            type = MhSegmentType.MH_SEG_UNDFND;
        } 
        
        /// <summary> Возвращает i-ый узел сегмента </summary>
        /// <param name="i"> индекс (0...1) </param>
        /// <returns> узел сегмента </returns>
        public MhNode2D getNode(sbyte i)
        {
            // An index outside 0..1 gives null instead of an exception.
            if ((i >= 0) && (i < 2))
                return nodes[i];
            else
                return null;
        }

        /// <summary> Возвращает количество вершин </summary>
        /// <returns> количество вершин </returns>
        public int getNodeNumber()
        {
            return nodes.Length;
        }

        /// <summary> Возвращает индекс сегмента </summary>
        /// <returns> индекс </returns>
        public int getIndex()
        {
            return index;
        }

        /// <summary> Устанавливает i-ый узел сегмента </summary>
        /// <param name="i"> индекс (0...1) </param>
        /// <param name="node"> узел сегмента </param>
        public void setNode(sbyte i, MhNode2D node)
        {
            if (i >= 0 && i < 2)
            {
                // A node change invalidates the stored criterion, so it goes back to -1.
                kriteriy = -1;
                nodes[i] = node;
            }
        }

        /// <summary> Устанавливает значение индекса </summary>
        /// <param name="val"> Значение индекса </param>
        public void setIndex(int val) { index = val; }

        /// <summary> Возвращает значение критерия </summary>
        /// <returns></returns>
        public double getKriteriy() { return kriteriy; }

        /// <summary> Устанавливает значение критерия </summary>
        /// <param name="val"> Значение критерия </param>
        public void setKriteriy(double val) { kriteriy = val; }

        /// <summary> Возвращает значение типа сегмента </summary>
        /// <returns> Значение типа сегмента </returns>
        public MhSegmentType getType() { return type; }

        /// <summary> Устанавливает значение типа сегмента </summary>
        /// <param name="val"> Тип сегмента </param>
        public void setType(MhSegmentType val) { type = val; }

        /// <summary> Возвращает общее количество элементов, включающих текущий сегмент </summary>
        /// <returns>количество элементов</returns>
        public int getElementNumber()
        {
            int res = elements.Count;
            // GC.KeepAlive only keeps this object reachable up to this point. It does not affect
            // the list or the result.
            GC.KeepAlive(this);
            return res;
        }

        /// <summary> Возвращает i-ый элемент, включающий текущий сегмент </summary>
        /// <param name="i"> индекс элемента(0...elements.Length-1) </param>
        /// <returns> i-ый элемент </returns>
        public MhElement getElement(int i)
        {
            // An out-of-range index gives null, so callers loop over 0..getElementNumber()-1.
            if (i >= 0 && i < elements.Count)
            {
                MhElement res = elements[i];
                GC.KeepAlive(this);
                return res;
            }
            
            GC.KeepAlive(this);
            return null;
        }

        /// <summary> Добавляет элемент, включающий текущий сегмент </summary>
        /// <param name="el"> элемент, включающий текущий сегмент </param>
        public void addElement(MhElement el)
        {
            // No duplicate or null check is made. The same element added twice is counted twice,
            // and a null entry is stored as is.
            elements.Add(el);
            GC.KeepAlive(this);
        }

        /// <summary> Удаляет элемент из списка </summary>
        /// <param name="el"> элемент, включающий текущий сегмент </param>
        public void delElement(MhElement el)
        {
            // A null argument is ignored. Remove deletes only the first matching entry, so a
            // duplicate stays.
            if(el!=null) elements.Remove(el);
            GC.KeepAlive(this);
        }

        /// <summary> Очищает список элементов, включающих текущий сегмент </summary>
        public void clearElements()
        {
            elements.Clear();
            GC.KeepAlive(this);
        }

        /// <summary> Возвращает значение признака того, является ли сегмент фронтальным </summary>
        /// <returns></returns>
        public bool getIsFront() { return isFront; }

        /// <summary> Устанавливает значение признака того, является ли сегмент фронтальным </summary>
        /// <param name="val"></param>
        public void setIsFront(bool val) { isFront = val; }

        /// <summary> Повернуть сегмент </summary>
        public void invert()
        {
            // Only the direction changes. The element list, type and criterion stay as they are.
            MhNode2D tmp = nodes[0];
            nodes[0] = nodes[1];
            nodes[1] = tmp;
        }

        /// <summary> Возвращает второй узел, относящийся к данному сегменту, для указанного первого узла </summary>
        /// <param name="nd1"> Первый узел</param>
        /// <returns> Второй узел сегмента</returns>
        public MhNode2D getOppositeNode(MhNode2D nd1)
        {
            // The result is null when nd1 is neither end. If both ends are the same node, that
            // node is returned.
            MhNode2D nd0 = nodes[0];
            MhNode2D nd1_ = nodes[1];
            if (nd0 == nd1) return nd1_;
            else if (nd1_ == nd1) return nd0;
            else return null;
        }        

        /// <summary> Возвращает true, если заданный элемент лежит на одной грани с данным узлом </summary>
        /// <param name="nd"> Узел </param>
        /// <returns></returns>
        public bool isNodeInclud(MhNode2D nd)
        {
            MhNode2D nd1 = nodes[0];
            MhNode2D nd2 = nodes[1];
            
            if (nd1 != nd && nd2 != nd) return false;
            else return true;
        }

        /// <summary> Возвращает элемент, прилегающий к данному сегменту, кроме заданного элемента el </summary>
        /// <param name="el"> Заданный элемент </param>
        /// <returns></returns>
        public MhElement getOppositeTriangl(MhElement el)
        {
            // The result is the first entry that differs from el. If el is not in the list, the
            // first entry is returned. If el is the only element, the result is null.
            for (int i = 0; i < getElementNumber(); i++)
            {
                MhElement el_ = getElement(i);
                if (el_ != el)
                    return el_;
            }
            return null;
        }

        /// <summary>Возвращает первый элемент, прилегающий к данному сегменту </summary>
        /// <remarks> Вторым элементом может и не быть </remarks>
        /// <returns></returns>
        public MhElement getFirstTriangl()
        {
            // Null entries are skipped, because addElement can store them.
            for (int i = 0; i < getElementNumber(); i++)
            {
                MhElement el_ = getElement(i);
                if (el_ != null)
                    return el_;
            }
            return null;
        }
    }
}
