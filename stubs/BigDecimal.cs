// Stand-in for CognitioConsulting.Numerics.BigDecimal, which NuGet does not serve: the conversions,
// + and * and GetWholePart that UI_Office uses, handing the arithmetic on to the NuGet package
// ExtendedNumerics.BigDecimal. A float converts through its decimal form, so 0.01f is 0.01.
using System.Numerics;

namespace CognitioConsulting.Numerics
{
    public struct BigDecimal
    {
        private readonly ExtendedNumerics.BigDecimal value;

        private BigDecimal(ExtendedNumerics.BigDecimal value)
        {
            this.value = value;
        }

        public static implicit operator BigDecimal(int value) => new BigDecimal(value);
        public static implicit operator BigDecimal(long value) => new BigDecimal(value);
        public static implicit operator BigDecimal(float value) => new BigDecimal((decimal)value);
        public static implicit operator BigDecimal(BigInteger value) => new BigDecimal(value);
        public static BigDecimal operator +(BigDecimal a, BigDecimal b) => new BigDecimal(a.value + b.value);
        public static BigDecimal operator *(BigDecimal a, BigDecimal b) => new BigDecimal(a.value * b.value);

        public BigInteger GetWholePart() => value.GetWholePart();
    }
}
