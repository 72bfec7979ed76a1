/*
 * Names the two sides an axis can sit on, as AxisInfo stores it.
 */
namespace BriroZo
{
    public enum Alignment
    {
        Right,
        Left
    }
}
