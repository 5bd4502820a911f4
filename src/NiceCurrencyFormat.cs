using System;
using System.Globalization;

/// <summary>
/// Short money text: K, M, B, T, then aa, ab, ac… for each further thousand; decimals are cut,
/// not rounded.
/// </summary>
public static class NiceCurrencyFormat
{
    private static string[] suffixes = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Trailing zeros are dropped: 150, 18.75, 1.5K.
    /// </summary>
    public static string ConvertToString(double value, int decimals)
    {
        return Format(value, decimals, "0." + new string('#', decimals));
    }

    /// <summary>
    /// Always exactly that many decimals: 150.00, 1.50K.
    /// </summary>
    public static string ConvertToStringTwoNumbers(double value, int decimals)
    {
        return Format(value, decimals, "F" + decimals);
    }

    private static string Format(double value, int decimals, string format)
    {
        if (value < 0)
            return "-" + Format(-value, decimals, format);

        int thousands = 0;
        while (value >= 1000)
        {
            value /= 1000;
            thousands++;
        }

        // Cut as decimal, so 1.15 stays 1.15 rather than 1.14 from its binary form.
        decimal scale = (decimal)Math.Pow(10, decimals);
        decimal cut = Math.Truncate((decimal)value * scale) / scale;
        return cut.ToString(format, CultureInfo.InvariantCulture) + Suffix(thousands);
    }

    private static string Suffix(int thousands)
    {
        if (thousands < suffixes.Length)
            return suffixes[thousands];
        int index = thousands - suffixes.Length;
        return "" + (char)('a' + index / 26) + (char)('a' + index % 26);
    }
}
