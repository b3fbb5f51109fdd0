namespace Quickhull.Smooth2D
{
    /// <summary> Узел плоской сетки </summary>
    internal class MhNode2D
    {
    }

    /// <summary> Тип сегмента: 0-2 как в файле контура (внешний, внутренний, дополнительный) </summary>
    internal enum MhSegmentType
    {
        MH_SEG_UNDFND = -1,
        MH_SEG_OUTER,
        MH_SEG_INNER,
        MH_SEG_ADDITIONAL,
        MH_SEG_TYPE3,
        MH_SEG_TYPE4,
        MH_SEG_TYPE5,
        MH_SEG_TYPE6,
        MH_SEG_TYPE7
    }

    /// <summary> Элемент плоской сетки (треугольник или четырехугольник) </summary>
    internal interface MhElement
    {
        int getNodeNumber();
        MhNode2D getNode(sbyte i);
        int getIndex();
        void setNode(sbyte i, MhNode2D node);
        void setIndex(int val);
        double getKriteriy();
        void setKriteriy(double val);
        int getSegmentNumber();
        void setSegment(sbyte i, MhSegment2D sg);
        MhSegment2D getSegment(sbyte i);
    }
}
