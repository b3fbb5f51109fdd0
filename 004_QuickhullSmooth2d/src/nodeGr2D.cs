/*
 * Holds one 2D point as x and y coordinates.
 */
namespace GrGeometry
{
    class nodeGr2D
    {
        public double x;
        public double y;
        public nodeGr2D(double _x, double _y)
        {
            x = _x;
            y = _y;
        }
    }
}
