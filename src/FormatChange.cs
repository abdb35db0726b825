using System.Globalization;
using System.Numerics;

/// <summary>
/// Writes a number as the game shows it: below one billion with thousands separators ("2,500,000"),
/// from there over the largest power of 1000 that fits, with three decimals and its unit ("2.500B").
/// </summary>
public class FormatChange
{
    public static FormatChange instance = new FormatChange();

    private static readonly string[] Units = { "B", "T", "q", "Q", "S", "N", "d", "Qd" };

    public string NumberFormatChange(string number)
    {
        BigInteger value = BigInteger.Parse(number);
        if (value < 1000000000)
        {
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }
        int unit = System.Math.Min((value.ToString().Length - 1) / 3 - 3, Units.Length - 1);
        BigInteger scale = BigInteger.Pow(1000, unit + 3);
        return value / scale + "." + (value % scale * 1000 / scale).ToString("D3") + Units[unit];
    }
}
