namespace Quickhull.Smooth2D
{
    /// <summary> Треугольный элемент двухмерной сетки</summary>
    /// <remarks> Массив nodes содержит три узла, задающих треугольный элемент</remarks>

    internal class MhTriangl2D : MhElement
    {
        /// <summary> Массив  узлов </summary>
        private MhNode2D[] nodes;
        
        /// <summary> Массив сегментов </summary>
        private MhSegment2D[] segments;

        /// <summary>
        /// -1 means not set. Node changes and invert reset kriteriy to -1.
        /// </summary>
        private int index;
        private double kriteriy;

        #region MainMethods

        /// <summary> Конструктор </summary>
        /// <param name="_node1"> Первый узел </param>
        /// <param name="_node2"> Второй узел </param>
        /// <param name="_node3"> Третий узел </param>
        public MhTriangl2D(MhNode2D _node1, MhNode2D _node2, MhNode2D _node3)
        {
            // Both arrays always have length 3. Segments stay null until setSegment is called, and
            // the segment queries below need all three.
            nodes = new MhNode2D[3];
            segments = new MhSegment2D[3];
            nodes[0] = _node1;
            nodes[1] = _node2;
            nodes[2] = _node3;
            index = -1;
            kriteriy = -1;
        }

        /// <summary> Создает пустой треугольный элемент</summary>
        public MhTriangl2D()
        {
            nodes = new MhNode2D[3];
            segments = new MhSegment2D[3];
            index = -1;
            kriteriy = -1;
        }

        /// <summary> Обратный обход элемента </summary>
        public void invert()
        {
            // Swapping nodes 1 and 2 reverses orientation and keeps node 0, e.g. (a,b,c) becomes
            // (a,c,b). The segments array is not reordered.
            MhNode2D tmp = nodes[2];
            nodes[2] = nodes[1];
            nodes[1] = tmp;
            kriteriy = -1;
        }

        /// <summary> Возвращает количество вершин </summary>
        /// <returns> количество вершин </returns>
        public virtual int getNodeNumber()
        {
            return nodes.Length;
        }

        /// <summary> Возвращает индекс i-ой вершины </summary>
        /// <param name="i"> индекс (0..2) </param>
        /// <returns> i-ый узел </returns>
        public virtual MhNode2D getNode(sbyte i)
        {
            // An index outside 0..2 gives null, which looks the same as an unset node.
            if ((i >= 0) && (i <= 2))
            {
                return nodes[i];
            }
            return null;    // если индекс неверен, возвращается null
        }

        /// <summary> Возвращает индекс элемента </summary>
        /// <returns> индекс элемента </returns>
        public virtual int getIndex()
        {
            return index;
        }

        /// <summary> Устанавливает i-ый узел элемента </summary>
        /// <param name="i"> индекс i (0..2) </param>
        /// <param name="node"> i-ый узел </param>
        public virtual void setNode(sbyte i, MhNode2D node)
        {
            // An out-of-range index is silently ignored, and in that case the criterion is not
            // reset.
            if ((i >= 0) && (i <= 2))
            {
                kriteriy = -1;
                nodes[i] = node;
            }
        }

        /// <summary> Устанавливает индекс элемента </summary>
        /// <param name="val"> индекс </param>
        public virtual void setIndex(int val) { index = val; }

        /// <summary> Возвращает значение критерия </summary>
        /// <returns> значение критерия </returns>
        public virtual double getKriteriy() { return kriteriy; }

        /// <summary> Устанавливает значение критерия </summary>
        /// <param name="val"> значение критерия </param>
        public virtual void setKriteriy(double val) { kriteriy = val; }

        #endregion

        #region SegmentMethods

        /// <summary> Возвращает количество сегментов треуголдьника </summary>
        /// <returns> количество сегментов треуголдьника </returns>
        public virtual int getSegmentNumber() { return segments.Length; }

        /// <summary> Устанавливает i-ый сегмент </summary>
        /// <param name="i"> индекс i (0..2) </param>
        /// <param name="sg"> i-ый сегмент </param>
        public virtual void setSegment(sbyte i, MhSegment2D sg)
        {
            // An out-of-range index is silently ignored.
            if ((i >= 0) && (i <= 2)) segments[i] = sg;
        }

        /// <summary> Возвращает i-ый сегмент </summary>
        /// <param name="i"> индекс i (0..2) </param>
        /// <returns> i-ый сегмент</returns>
        public virtual MhSegment2D getSegment(sbyte i)
        {
            if ((i >= 0) && (i <= 2)) return segments[i];
            return null;
        }
        #endregion
       
        #region BehaivorMethods


        /// <summary> Возвращает копию элемента</summary>
        /// <param name="qd"> Элемент </param>
        /// <returns> Копия элемента</returns>
        public static MhElement getCopy(MhTriangl2D qd)
        {
            // MemberwiseClone alone would share the arrays, so fresh arrays are made. The node and
            // segment objects themselves stay shared.
            MhTriangl2D copy = (MhTriangl2D)qd.MemberwiseClone();
            copy.nodes = (MhNode2D[])qd.nodes.Clone();
            copy.segments = (MhSegment2D[])qd.segments.Clone();
            return copy;
        }

        /// <summary> Возвращает противоположный узел для заданных двух узлов </summary>
        /// <param name="nd1"> Первый заданный узлы</param>
        /// <param name="nd2"> Второй заданный узлы</param>
        /// <returns> Противоположный узел</returns>
        public MhNode2D getOppositeNode(MhNode2D nd1, MhNode2D nd2)
        {
            MhNode2D nd0 = nodes[0];
            MhNode2D nd1_ = nodes[1];
            MhNode2D nd2_ = nodes[2];
            // Each edge is matched in either order and the third vertex is returned. For example,
            // in (a,b,c) the pair c,a gives b.
            if ((nd0 == nd1 && nd1_ == nd2) || (nd0 == nd2 && nd1_ == nd1))
                return nd2_;

            if ((nd1_ == nd1 && nd2_ == nd2) || (nd1_ == nd2 && nd2_ == nd1))
                return nd0;

            if ((nd0 == nd1 && nd2_ == nd2) || (nd0 == nd2 && nd2_ == nd1))
                return nd1_;

            // The result is null when nd1 and nd2 are not both vertices of this triangle.
            return null;            
        }  

        /// <summary> Возвращает true, если заданный узел лежит на элементе </summary>
        /// <param name="nd"> Заданный узел</param>
        /// <returns></returns>
        public bool isNodeInclud(MhNode2D nd)
        {
            MhNode2D nd1 = nodes[0];
            MhNode2D nd2 = nodes[1];
            MhNode2D nd3 = nodes[2];
            if (nd1 != nd && nd2 != nd && nd3 != nd)
                return false;
            else
                return true;
        }


        /// <summary>Возвращает второй сегмент, связанный с данным узлом </summary>
        /// <remarks> Возвращается сегмент, отличный от sg </remarks>
        /// <param name="sg"> Сегмент sg</param>
        /// <param name="nd"> Узел nd</param>
        /// <returns> Второй сегмент</returns>
        public MhSegment2D getSecondSegmentInclNode(MhSegment2D sg, MhNode2D nd)
        {
            // Every segment slot must be set, because getNode is called on each one. The result is
            // the first segment, other than sg, that has nd as an end. It is null when there is
            // none.
            for (int i = 0; i < getSegmentNumber(); i++)
            {
                MhSegment2D sg_ = getSegment((sbyte)i);
                if ((sg != sg_) && ((sg_.getNode(0) == nd) || (sg_.getNode(1) == nd)))
                    return sg_;
            }
            return null;
        }

        /// <summary> Возвращает сегмент, противоположный заданному узлу </summary>
        /// <param name="nd1">Заданный узел</param>
        /// <returns> Сегмент</returns>
        public MhSegment2D getOppositeSegment(MhNode2D nd1)
        {
            // Every segment slot must be set. For a vertex of the triangle, only the opposite edge
            // lacks it. For a node not in the triangle, segment 0 is returned.
            for (int i = 0; i < getSegmentNumber(); i++)
            {
                MhSegment2D sg = getSegment((sbyte)i);
                if (!sg.isNodeInclud(nd1))
                    return getSegment((sbyte)i);
            }
            return null;
        }


        #endregion
    }
}
