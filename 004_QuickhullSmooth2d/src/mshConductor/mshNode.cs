using System;

namespace mshConductor
{
    /// <summary>Язык системных сообщений</summary>
    enum mshConductorLeng
    {
        rus,
        RU = rus,
        eng
    }

    /// <summary>Тип конечного элемента (FE_* - те же типы под именами Лиры)</summary>
    enum ElType
    {
        Unknown,
        Point,
        Edge,
        Triangle,
        Quadrilateral,
        Tetrahedron,
        Prism,
        Hexahedron,
        FE_SEGMENT = Edge,
        FE_TRIANGLE = Triangle,
        FE_BILINEARQUADRILATERAL = Quadrilateral,
        FE_LINEARTETRAHEDRON = Tetrahedron,
        FE_TRILINEARHEXAHEDRON = Hexahedron
    }

    /// <summary>Узел сетки</summary>
    class mshNode
    {
        /// <summary>Номер узла</summary>
        public int number;
        public double x;
        public double y;
        public double z;
        /// <summary>Исходная строка файла</summary>
        public string src;

        public mshNode()
        {
        }

        public mshNode(double _x, double _y, double _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }
    }
}
