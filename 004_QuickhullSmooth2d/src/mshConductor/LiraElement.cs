/*
 * Converts a stored element (type plus zero-based node list) into an mshElement carrying a
 * VTK-style cell type code and one-based node numbers, or yields null when the type is unknown or
 * the node list is too short. mshElement.getElementLira builds ElementLira objects in the opposite
 * direction, reusing the same type groups and node orders.
 */
using System;
using System.Collections.Generic;

namespace mshConductor
{
    class ElementLira
    {
        public ElType elType;
        /// <summary>
        /// Zero-based node indices. The capacity of 8 equals the node count of a hexahedron, the
        /// largest case handled, and any entries past the count a type needs are ignored.
        /// </summary>
        public List<int> Nodes;
        /// <summary>
        /// Starts false; getElementLira sets it true only after copying enough nodes. getMshElement
        /// never reads it and checks Nodes.Count on its own.
        /// </summary>
        public bool korrekt;
        public string msgErr;
        public string src;
        public int block;
        public int material;

        public ElementLira()
        {
            this.elType = ElType.Unknown; // 0 - неопределенный тип
            this.Nodes = new List<int>(8); // список узлов
            this.korrekt = false; // удачное создание элемента
            // Defaults stay as set here unless a caller overwrites them; getMshElement does not
            // copy block, material or src into its result.
            this.block = 1; // iProp (1-95) параметр
            this.material = -1; // Nmat (1-48) параметр
            
        }

        /// <summary>
        /// Each output node is Nodes[i] + 1. For example, a Triangle with Nodes {0, 4, 7} gives
        /// type 2 and numberNode {1, 5, 8}. Only type and numberNode are filled; number, src and
        /// the other mshElement fields keep their constructor values.
        /// </summary>
        public mshElement getMshElement()
        {
            // The element is created before the switch, so every failing branch replaces it with
            // null rather than returning a half-filled object.
            mshElement fe = new mshElement();
            // в базку ValleZo записывается порядковый номер узла, а не идентификатор
            switch (this.elType)
            {
                case ElType.Unknown:
                    fe = null;
                    break;

                case ElType.Point: // точечный
                    // Each case tests ">=" rather than "==", so a longer list is accepted and only
                    // its leading nodes are copied.
                    if (Nodes.Count >= 1)
                    {
                        fe.type = 15; // 15 - # VTK_VERTEX
                        fe.numberNode.Add(Nodes[0] + 1);
                    }
                    else
                    {
                        fe = null; // коротки массив - нет одного узла
                    }
                    break;

                case ElType.Edge: // одномерный элемент
                    if (Nodes.Count >= 2)
                    {
                        fe.type = 1; // 1 - VTK_LINE
                        fe.numberNode.Add(Nodes[0] + 1);
                        fe.numberNode.Add(Nodes[1] + 1);
                    }
                    else
                    {
                        fe = null; // коротки массив - не хватает узлов
                    }
                    break;

                case ElType.Triangle: // 2D треугольный элемент
                    if (Nodes.Count >= 3)
                    {
                        fe.type = 2; // 2 - VTK_TRIANGLE
                        fe.numberNode.Add(Nodes[0] + 1);
                        fe.numberNode.Add(Nodes[1] + 1);
                        fe.numberNode.Add(Nodes[2] + 1);
                    } 
                    else
                    {
                        fe = null; // короткий массив - не хватает узлов
                    }
                    break;

                case ElType.Quadrilateral: // 2D прямоугольный элемент
                    if (Nodes.Count >= 4)
                    {
                        // Nodes {10, 11, 12, 13} are written as 11, 12, 14, 13. Swapping the last
                        // two entries is its own inverse, so the identical order in getElementLira
                        // restores the original sequence.
                        fe.type = 3; // 3 - VTK_PIXEL - специальный тип ABAQUS
                        // плюс обратный порядок следования записи узлов
                        fe.numberNode.Add(Nodes[0] + 1);
                        fe.numberNode.Add(Nodes[1] + 1);
                        fe.numberNode.Add(Nodes[3] + 1);
                        fe.numberNode.Add(Nodes[2] + 1);
                    }
                    else
                    {
                        fe = null;
                    }
                    break;
                case ElType.Tetrahedron:  // 3D четырехузловой тетраэдр
                    if (Nodes.Count >= 4)
                    {
                        fe.type = 4; // 4 - VTK_TETRA
                        fe.numberNode.Add(Nodes[0] + 1);
                        fe.numberNode.Add(Nodes[1] + 1);
                        fe.numberNode.Add(Nodes[2] + 1);
                        fe.numberNode.Add(Nodes[3] + 1);
                    }
                    else
                    {
                        fe = null;
                    }
                    break;

                case ElType.Prism:  // 3D шестиузловая призма
                    if (Nodes.Count >= 6)
                    {
                        fe.type = 6; // 6 - VTK_WEDGE
                        fe.numberNode.Add(Nodes[0] + 1);
                        fe.numberNode.Add(Nodes[1] + 1);
                        fe.numberNode.Add(Nodes[2] + 1);
                        fe.numberNode.Add(Nodes[3] + 1);
                        fe.numberNode.Add(Nodes[4] + 1);
                        fe.numberNode.Add(Nodes[5] + 1);
                    }
                    else
                    {
                        fe = null;
                    }
                    break;

                case ElType.Hexahedron:  // 3D восьмиузловой брусок
                    if (Nodes.Count >= 8)
                    {
                        // Applies the same swap to each group of four nodes: 2 and 3 trade places,
                        // then 6 and 7.
                        fe.type = 5; // 5 - VTK_HEXAHEDRON
                        fe.numberNode.Add(Nodes[0] + 1);
                        fe.numberNode.Add(Nodes[1] + 1);
                        fe.numberNode.Add(Nodes[3] + 1);
                        fe.numberNode.Add(Nodes[2] + 1);
                        fe.numberNode.Add(Nodes[4] + 1);
                        fe.numberNode.Add(Nodes[5] + 1);
                        fe.numberNode.Add(Nodes[7] + 1);
                        fe.numberNode.Add(Nodes[6] + 1);
                    } 
                    else
                    {
                        fe = null;
                    }
                    break;

                // Catches any ElType value without its own case above, so it maps to null just
                // like Unknown.
                default:
                    fe = null;
                    break;
            }
            GC.KeepAlive(this);
            return fe;
        }

    }
}
