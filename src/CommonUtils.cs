/*
 * Holds extension and static text helpers: a localized lookup, truncation with an ellipsis, and
 * reading or scaling the digit run inside a currency string. Both currency helpers find the first
 * and last digit and take the substring between them, which float.Parse then reads. MultiCurrency
 * then rebuilds the grouping commas around the scaled whole number.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Evvezo.Utils;

public static class CommonUtils
{
    public static string ToLocalizedText(this int textId)
    {
        // Escaped \n pairs in the stored text become real line breaks.
        return Singleton<ConfigManager>.instance.ConfigLocalization.GetTextByID(textId).Replace("\\n", "\n");
    }

    public static string Truncate(this string value, int maxChars)
    {
        // The ellipsis goes past the limit, so "abcdef".Truncate(3) gives "abc...", which is six
        // characters.
        return value.Length <= maxChars ? value : value.Substring(0, maxChars) + "...";
    }

    public static float GetCurrenyNumber(string input)
    {
        float outputNumber = 0;
        int firstDigitIndex = -1;
        int lastDigitIndex = 0;
        for (int i = 0; i < input.Length; i++)
        {
            if (firstDigitIndex < 0 && char.IsDigit(input[i]))
            {
                firstDigitIndex = i;
            }
            if (char.IsDigit(input[i]) && i > lastDigitIndex)
            {
                lastDigitIndex = i;
            }
        }
        if (firstDigitIndex == -1 || lastDigitIndex == 0)
        {
            return outputNumber;
        }
        outputNumber = float.Parse(input.Substring(firstDigitIndex, lastDigitIndex - firstDigitIndex + 1));
        return outputNumber;
    }

    /// <summary>
    /// This scratch list is shared by every MultiCurrency call and is cleared before each use.
    /// </summary>
    static List<int> commaIndexs = new List<int>(5);

    /// <summary>
    /// Multi the currency. (vi: $0.1234,56 --> multi 1000: Output: $1.234,56)
    /// </summary>
    /// <returns>Multi the currency.</returns>
    /// <param name="input">Vi: $0.1234,56</param>
    /// <param name="multi">Multi.</param>
    public static string MultiCurrency(string input, float multi)
    {
        // Strings that contain a dot come back unchanged. So do strings whose first digit is 0,
        // and any input that throws while being parsed.
        if (input.Contains("."))
        {
            return input;
        }
        int firstDigitIndex = -1;
        int lastDigitIndex = 0;
        for (int i = 0; i < input.Length; i++)
        {
            if (firstDigitIndex < 0 && char.IsDigit(input[i]))
            {
                firstDigitIndex = i;
            }
            if (char.IsDigit(input[i]) && i > lastDigitIndex)
            {
                lastDigitIndex = i;
            }
        }
        if (firstDigitIndex == -1 || lastDigitIndex == 0)
        {
            return input;
        }

        try
        {
            string numberString = input.Substring(firstDigitIndex, lastDigitIndex - firstDigitIndex + 1);

            if (input[firstDigitIndex].Equals('0'))
            {
                return input;
            }
            commaIndexs.Clear();
            for (int i = 0; i < numberString.Length; i++)
            {
                if (numberString[i].Equals(','))
                {
                    commaIndexs.Add(i);
                }
            }
            var currencyNumber = float.Parse(numberString);
            var outputNumber = currencyNumber * multi;
            
            // Any fractional part of the product is dropped here.
            outputNumber = (int)outputNumber;            
            string outNumString = outputNumber + string.Empty;
            // deltaCount is how many digits the result gained, using floor(log10)+1 for each
            // value. For example, "$1,000" times 10 gives numberString "1,000" with a comma at 1,
            // and the result is 10000. deltaCount is 5-4 = 1, so the comma moves to 2 and the
            // output is "$10,000". This holds when the culture reads the comma as a group
            // separator.
            var deltaCount = (int)(System.Math.Floor(System.Math.Log10(outputNumber) + 1) - System.Math.Floor(System.Math.Log10(currencyNumber) + 1));

            for (int i = 0; i < commaIndexs.Count; i++)
            {
                commaIndexs[i] += deltaCount;
            }

            // A lone comma at index 0 is kept by putting "0," in front.
            if (commaIndexs.Count == 1 && commaIndexs[0] == 0)
            {
                outNumString = outNumString.Insert(0, "0,");
            }
            else
            {
                // Indexes refer to the final string, so commas inserted earlier already count
                // toward later positions. Indexes at 0 or below are skipped, and each skip makes
                // shiftUp move the remaining ones left by one.
                int shiftUp = 0;
                foreach (int commaIndex in commaIndexs)
                {
                    if (commaIndex - shiftUp > 0)
                    {
                        outNumString = outNumString.Insert(commaIndex - shiftUp, ",");
                    }
                    else
                    {
                        shiftUp++;
                    }
                }
            }

            return input.Replace(numberString, outNumString);
        }
        catch (Exception e)
        {
            Debug.Log("Cant not multi currency :" + e);
            return input;
        }
    }
}
