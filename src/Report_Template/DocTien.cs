using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Web.Report_Template
{
    // Reads an amount of money out in Vietnamese words ("Một triệu hai trăm năm mươi nghìn đồng").
    public class DocTien
    {
        private static readonly string[] Digits = { "không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín" };
        private static readonly string[] Scales = { "", "nghìn", "triệu" };

        public string DocTienBangChu(double amount, string unit)
        {
            double rounded = Math.Round(amount, MidpointRounding.AwayFromZero);
            string digits = Math.Abs(rounded).ToString("F0", CultureInfo.InvariantCulture).TrimStart('0');

            string words;
            if (digits.Length == 0)
            {
                words = Digits[0];
            }
            else
            {
                // Groups of three digits, the most significant first.
                List<int> groups = new List<int>();
                int firstLength = digits.Length % 3 == 0 ? 3 : digits.Length % 3;
                groups.Add(int.Parse(digits.Substring(0, firstLength), CultureInfo.InvariantCulture));
                for (int i = firstLength; i < digits.Length; i += 3)
                {
                    groups.Add(int.Parse(digits.Substring(i, 3), CultureInfo.InvariantCulture));
                }
                words = ReadGroups(groups, true);
            }

            return char.ToUpper(words[0], CultureInfo.InvariantCulture) + words.Substring(1) + (unit ?? string.Empty);
        }

        // Reads groups of three digits (the most significant first): up to three groups take "nghìn" and
        // "triệu"; above them the number is read as (the higher groups) "tỷ" (the last three groups), so
        // 10^12 reads "một nghìn tỷ". An all-zero group is left out with its scale word.
        private static string ReadGroups(List<int> groups, bool leading)
        {
            if (groups.Count > 3)
            {
                List<int> high = groups.GetRange(0, groups.Count - 3);
                List<int> low = groups.GetRange(groups.Count - 3, 3);
                string words = ReadGroups(high, leading) + " tỷ";
                if (low.Exists(g => g != 0))
                {
                    words += " " + ReadGroups(low, false);
                }
                return words;
            }

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < groups.Count; i++)
            {
                if (groups[i] == 0)
                {
                    continue;
                }
                if (builder.Length > 0)
                {
                    builder.Append(' ');
                }
                // Only the leading group of the whole number may drop its zero hundreds.
                builder.Append(ReadGroup(groups[i], !leading || builder.Length > 0));
                string scale = Scales[groups.Count - 1 - i];
                if (scale.Length > 0)
                {
                    builder.Append(' ').Append(scale);
                }
            }
            return builder.ToString();
        }

        // Reads one group of three digits (1..999); withHundreds reads zero hundreds as "không trăm".
        private static string ReadGroup(int group, bool withHundreds)
        {
            int hundreds = group / 100;
            int tens = group / 10 % 10;
            int units = group % 10;
            List<string> words = new List<string>();

            bool hundredsRead = withHundreds || hundreds > 0;
            if (hundredsRead)
            {
                words.Add(Digits[hundreds] + " trăm");
            }

            if (tens == 0)
            {
                if (units > 0)
                {
                    if (hundredsRead)
                    {
                        words.Add("linh");
                    }
                    words.Add(Digits[units]);
                }
            }
            else
            {
                words.Add(tens == 1 ? "mười" : Digits[tens] + " mươi");
                if (units == 1 && tens > 1)
                {
                    words.Add("mốt");
                }
                else if (units == 5)
                {
                    words.Add("lăm");
                }
                else if (units > 0)
                {
                    words.Add(Digits[units]);
                }
            }

            return string.Join(" ", words);
        }
    }
}
