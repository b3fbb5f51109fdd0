/*
 * Holds a 2D segment's endpoint coordinates and an index, which the constructor leaves at zero.
 */
namespace GrGeometry
{
    class segmentGr2D
    {
        public double x1;
        public double y1;
        public double x2;
        public double y2;
        public int index;

        public segmentGr2D(double _x1, double _y1, double _x2, double _y2)
        {
            x1 = _x1;
            y1 = _y1;
            x2 = _x2;
            y2 = _y2;
        }
    }
}
