/*
 * Chooses linear or logarithmic axis scaling; the other names are aliases.
 */
namespace BriroZo

{
    public enum AxisNumericType
    {
        Linear,
        Logarithmic,
        Numeric = Linear,
        Real = Linear,
        Scientific = Logarithmic
    }
}
