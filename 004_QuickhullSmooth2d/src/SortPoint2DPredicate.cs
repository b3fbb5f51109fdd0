/*
 * Orders 2D points by x, then by y.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GrGeometry
{
    class SortPoint2DPredicate : IComparer<nodeGr2D>
    {
        public int Compare(nodeGr2D n1, nodeGr2D n2)
        {
            // Coordinates that differ by at most 1e-6 count as equal, so nearly coincident points
            // compare as 0.
            if (Math.Abs(n1.x - n2.x) > 1e-6)
            {
                if (n1.x > n2.x) return   1;
                                 return - 1; 
            }
            if (Math.Abs(n1.y - n2.y) > 1e-6)
            {
                if (n1.y > n2.y) return   1;
                                 return - 1;
            }
            return 0;
        }
    }
}
