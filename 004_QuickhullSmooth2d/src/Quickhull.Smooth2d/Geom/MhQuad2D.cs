namespace Quickhull.Smooth2D
{
    /// <summary> Четырехугольный элемент двухмерной сетки</summary>
    /// <remarks> Массив nodes содержит четыре узла, задающих четырехугольный элемент</remarks>
    internal class MhQuad2D : MhElement
    {
        /// <summary> Массив  узлов </summary>
        private MhNode2D[] nodes;
        /// <summary> Массив сегментов </summary>
        private MhSegment2D[] segments;
        /// <summary> Индекс  </summary>
        private int index;
        /// <summary> Критерий качества для разбиения </summary>
        private double kriteriy;

        #region MainMethods
        /// <summary> Конструктор</summary>
        /// <param name="_node1"> Первый узел </param>
        /// <param name="_node2"> Второй узел </param>
        /// <param name="_node3"> Третий узел </param>
        /// <param name="_node4"> Четвертый узел </param>
        public MhQuad2D(MhNode2D _node1, MhNode2D _node2, MhNode2D _node3, MhNode2D _node4)
        {
            // Nodes are kept in traversal order, so edges are (0,1), (1,2), (2,3), (3,0) and
            // diagonals are (0,2), (1,3). The arrays always have length 4, even while entries are
            // still null.
            nodes = new MhNode2D[4];
            segments = new MhSegment2D[4];
            nodes[0] = _node1;
            nodes[1] = _node2;
            nodes[2] = _node3;
            nodes[3] = _node4;
            // -1 marks index and criterion as not yet set. Every node change puts the criterion
            // back to -1, so a stored value stays tied to the current nodes.
            index = -1;
            kriteriy = -1;
        }

        /// <summary>
        /// All nodes and segments start as null. They must be filled with setNode and setSegment
        /// before the node queries give meaningful answers.
        /// </summary>
        public MhQuad2D()
        {
            nodes = new MhNode2D[4];
            segments = new MhSegment2D[4];
            index = -1;
            kriteriy = -1;
        }

        /// <summary> Возвращает копию элемента</summary>
        /// <param name="qd"> Элемент </param>
        /// <returns> Копия элемента</returns>
        public static MhElement getCopy(MhQuad2D qd)
        {
            // MemberwiseClone carries over index and criterion but would share both arrays. Lines
            // below give the copy its own arrays, though the node and segment objects are still
            // shared with the source.
            MhQuad2D copy = (MhQuad2D)qd.MemberwiseClone();
            copy.nodes = (MhNode2D[])qd.nodes.Clone();
            copy.segments = (MhSegment2D[])qd.segments.Clone();
            return copy;
        }

        /// <summary> Обратный обход элемента </summary>
        public void invert()
        {
            // Swapping nodes 1 and 3 reverses the direction while keeping node 0 as the start,
            // e.g. (a,b,c,d) becomes (a,d,c,b). Diagonal pairs stay the same, so getOppositeNode
            // results do not change.
            MhNode2D tmp = nodes[1];
            nodes[1] = nodes[3];
            nodes[3] = tmp;
            // The orientation changed, so the stored criterion no longer applies.
            kriteriy = -1;
        }

        /// <summary> Возвращает количество вершин </summary>
        /// <returns> Количество вершин</returns>
        public virtual int getNodeNumber()
        {
            return nodes.Length;
        }

        /// <summary> Возвращает индекс i-ой вершины </summary>
        /// <param name="i"> Индекс (0..3) </param>
        /// <returns> i-ый узел </returns>
        public virtual MhNode2D getNode(sbyte i)
        {
            // An index outside 0..3 gives null instead of an exception, which looks the same as an
            // unset node.
            if ((i >= 0) && (i <= 3))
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
        /// <param name="i"> индекс i (0..3) </param>
        /// <param name="node"> i-ый узел </param>
        public virtual void setNode(sbyte i, MhNode2D node)
        {
            // An out-of-range index is silently ignored, and in that case the criterion is not
            // reset.
            if ((i >= 0) && (i <= 3))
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

        /// <summary> Возвращает количество сегментов четырехугольника </summary>
        /// <returns> количество сегментов четырехугольника </returns>
        public virtual int getSegmentNumber() { return segments.Length; }

        /// <summary> Устанавливает i-ый сегмент </summary>
        /// <param name="i"> индекс i (0..3) </param>
        /// <param name="sg"> i-ый сегмент </param>
        public virtual void setSegment(sbyte i, MhSegment2D sg)
        {
            // An out-of-range index is silently ignored.
            if ((i >= 0) && (i <= 3)) segments[i] = sg;
        }

        /// <summary> Возвращает i-ый сегмент </summary>
        /// <param name="i"> индекс i (0..3) </param>
        /// <returns> i-ый сегмент</returns>
        public virtual MhSegment2D getSegment(sbyte i)
        {
            if ((i >= 0) && (i <= 3)) return segments[i];
            return null;
        }
        #endregion
        
        #region BehaivorMethods
        /// <summary> Возвращает противоположный узел </summary>
        /// <param name="n"> Заданный узел</param>
        /// <returns> Противоположный узел</returns>
        public MhNode2D getOppositeNode(MhNode2D n)
        {
            // The opposite node is the other end of the diagonal, index k+2 mod 4. The result is
            // null when n is not a vertex.
            MhNode2D n0 = nodes[0];
            MhNode2D n1 = nodes[1];
            MhNode2D n2 = nodes[2];
            MhNode2D n3 = nodes[3];
            if (n0 == n) return n2;
            if (n1 == n) return n3;
            if (n2 == n) return n0;
            if (n3 == n) return n1;
            return null;
        }

        /// <summary> Проверка на принадлежность заданного узла </summary>
        /// <param name="nd"> Заданный узел</param>
        /// <returns></returns>
        public bool isNodeInclud(MhNode2D nd)
        {
            MhNode2D nd1 = nodes[0];
            MhNode2D nd2 = nodes[1];
            MhNode2D nd3 = nodes[2];
            MhNode2D nd4 = nodes[3];
            if (nd1 != nd && nd2 != nd && nd3 != nd && nd4 != nd) return false;
            else return true;
        }

        /// <summary> Возвращает противоположный сегмент </summary>
        /// <param name="n1"> Первый узел </param>
        /// <param name="n2"> Второй узел </param>
        /// <param name="n21"> Возвращаемый первый узел </param>
        /// <param name="n22"> Возвращаемый второй узел </param>
        public void getOppositeSegment(MhNode2D n1, MhNode2D n2, ref MhNode2D n21, ref MhNode2D n22)
        {
            // n1 and n2 must form one of the four edges, in either order. The result is the
            // parallel edge, e.g. for (a,b,c,d) with b,c it gives a,d.
            MhNode2D n10 = nodes[0];
            MhNode2D n11 = nodes[1];
            MhNode2D n12 = nodes[2];
            MhNode2D n13 = nodes[3];
            if ((n10 == n1 && n11 == n2) || (n10 == n2 && n11 == n1))
            {
                n21 = n12;
                n22 = nodes[3];
            }
            else if ((n11 == n1 && n12 == n2) || (n11 == n2 && n12 == n1))
            {
                n21 = n10;
                n22 = nodes[3];
            }
            else if ((n12 == n1 && n13 == n2) || (n12 == n2 && n13 == n1))
            {
                n21 = n10;
                n22 = nodes[1];
            }
            else
                if ((n10 == n1 && n13 == n2) || (n10 == n2 && n13 == n1))
                {
                    n21 = n12;
                    n22 = nodes[1];
                }
                else
                {
                    // Both outputs are cleared when no edge matches, so the caller can test n21
                    // for null.
                    n21 = null;
                    n22 = null;
                }
        }

        #endregion
    }
}
