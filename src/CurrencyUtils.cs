/*
 * Formats large numbers with a short suffix per power of 1000. The suffix list is built on first
 * use: K, M, B and T, then two-letter codes aa to cz.
 */
using System.Collections.Generic;

public static class CurrencyUtils {

    /// <summary>
    /// The list holds 4 + 3 × 26 = 82 suffixes, which matches the loop start in Minify.
    /// </summary>
    static void CreateSuffixList() {
        suffixes.Add("K");
        suffixes.Add("M");
        suffixes.Add("B");
        suffixes.Add("T");
        string alphabet = "abcdefghijklmnopqrstuvwxyz";
        for (int i = 0; i < alphabet.Length; i++) {
            suffixes.Add("a" + alphabet[i]);
        }
        for (int i = 0; i < alphabet.Length; i++) {
            suffixes.Add("b" + alphabet[i]);
        }
        for (int i = 0; i < alphabet.Length; i++) {
            suffixes.Add("c" + alphabet[i]);
        }
        isInitialized = true;
    }

   public static string Minify(double value) {
        if (!isInitialized) {
            CreateSuffixList();
        }
        // It tries the largest power first. 1500 reaches i = 1, 10^3, and gives "1.5K". 2.5e9
        // stops at i = 3 and gives "2.5B".
        for (int i = 82; i > 0; i--) {
            if (value >= System.Math.Pow(10, i * 3)) {
                return string.Format("{0}{1}", (value / System.Math.Pow(10, i * 3)).ToString("0.##"), suffixes[i - 1]);
            }
        }
        // Values below 1000 get no suffix and keep at most two decimals.
        return value.ToString("0.##");
    }

    static List<string> suffixes = new List<string>();
    static bool isInitialized = false;
}
