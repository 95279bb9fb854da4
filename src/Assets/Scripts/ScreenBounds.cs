/*
 * Holds a world-space rectangle by its four edges, read-only from outside; Width is Right minus
 * Left and Height is Top minus Bottom, so edges -4, 4, 3, -3 give 8 by 6.
 */
namespace Assets.Scripts
{
    public struct ScreenBounds
    {
        public ScreenBounds(float left, float right, float top, float bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public float Left { get; private set; }

        public float Right { get; private set; }

        public float Top { get; private set; }

        public float Bottom { get; private set; }

        public float Width
        {
            get { return Right - Left; }
        }

        public float Height
        {
            get { return Top - Bottom; }
        }
    }
}
