/*
 * Helpers for strings and lists. They read the database name from SQL connection strings, format
 * exception chains and convert between int lists, string lists and comma-separated text. They also
 * build random strings from a shared cryptographic generator and assemble a SQL LIKE clause for
 * part numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core;

public static class StringHelper {
  public static string ACCOUNT_UNAVAILABLE = "Account - UNAVAILABLE";
  /// <summary>
  /// Shared by every NextRandomIndex call.
  /// </summary>
  static readonly System.Security.Cryptography.RandomNumberGenerator m_random = System.Security.Cryptography.RandomNumberGenerator.Create();

  /// <summary>
  /// Takes the text after the first "Initial Catalog=" up to the next ';'. Example: "Data
  /// Source=s;Initial Catalog=Db1;User=u" gives "Db1". The key must appear exactly in that form, so
  /// "Database=" yields "UNAVAILABLE".
  /// </summary>
  public static string GetAccountFromConnectionString(string p_connectionString) {
    if (string.IsNullOrEmpty(p_connectionString) || p_connectionString.IndexOf("Initial Catalog=") == -1) {
      return "UNAVAILABLE";
    }
    string v_account = p_connectionString.Substring(p_connectionString.IndexOf("Initial Catalog=")).Replace("Initial Catalog=", "");
    int v_end = v_account.IndexOf(";");
    if (v_end != -1) {
      v_account = v_account.Substring(0, v_end);
    }
    return v_account;
  }

  public static string FormatMessageWithAccount(string p_message, string p_connectionString) {
    // Produces text like "Account - Db1: message".
    return "Account - " + GetAccountFromConnectionString(p_connectionString) + ": " + p_message;
  }

  public static string FormatExceptionWithAccount(System.Exception p_exception, string p_connectionString) {
    System.Text.StringBuilder v_sb = new();
    FormatException(v_sb, p_exception);
    return FormatMessageWithAccount(v_sb.ToString(), p_connectionString);
  }

  public static string FormatException(System.Exception p_exception) {
    System.Text.StringBuilder v_sb = new();
    FormatException(v_sb, p_exception);
    return v_sb.ToString();
  }

  /// <summary>
  /// Writes this exception's type, message, target site, source and stack trace, then recurses into
  /// InnerException. The whole chain goes into the same builder, outermost first.
  /// </summary>
  public static void FormatException(System.Text.StringBuilder p_sb, System.Exception p_ex) {
    p_sb.Append(" [Message]: " + p_ex.GetType().Name);
    p_sb.Append(" [Message]: " + p_ex.Message);
    p_sb.Append("  [Exception]: " + p_ex.GetType()?.ToString());
    if (p_ex.TargetSite != null) {
      p_sb.Append("  [Targetsite]: " + p_ex.TargetSite?.ToString());
    }

    p_sb.Append("  [Source]: " + p_ex.Source);
    p_sb.Append(Environment.NewLine);
    p_sb.Append("[StackTrace]: " + p_ex.StackTrace + Environment.NewLine);
    if (p_ex.InnerException != null) {
      p_sb.Append(Environment.NewLine + "[Inner Excception]:");
      FormatException(p_sb, p_ex.InnerException);
    }
  }

  public static List<string> ConvertListIntToListString(List<int> p_intList) {
    if (p_intList == null || p_intList.Count == 0) {
      return [];
    }
    var v_list = p_intList.ConvertAll(delegate (int x) { return x.ToString(); });
    return v_list;
  }

  /// <summary>
  /// Int32.Parse throws FormatException on any entry that is not an integer.
  /// </summary>
  public static List<int> ConvertListStringToListInt(List<string> p_intList) {
    if (p_intList == null || p_intList.Count == 0) {
      return [];
    }
    var v_list = p_intList.ConvertAll(x => Int32.Parse(x));
    return v_list;
  }

  /// <summary>
  /// As an extension method it can be called on a null list, which returns an empty string.
  /// </summary>
  public static string ConvertListIntToCommaSeparated(this List<int> p_intList) {
    if (p_intList == null || p_intList.Count == 0) {
      return string.Empty;
    }

    string v_commaSepraratedInt = string.Join(",", p_intList);
    return v_commaSepraratedInt;
  }

  public static string ConvertListStringToCommaSeparated(this List<string> p_intList) {
    if (p_intList == null || p_intList.Count == 0) {
      return string.Empty;
    }

    string v_commaSepraratedString = string.Join(",", p_intList);
    return v_commaSepraratedString;
  }

  public static List<int> ConvertCommaSeparatedToListInt(string p_commaSeparated) {
    if (string.IsNullOrEmpty(p_commaSeparated)) {
      return [];
    }

    // Spaces around a number parse, but an empty entry such as in "1,,2" throws FormatException.
    return p_commaSeparated.Split(',').Select(int.Parse).ToList();
  }

  public static List<string> ConvertCommaSeparatedToListString(string p_commaSeparated) {
    if (string.IsNullOrEmpty(p_commaSeparated)) {
      return [];
    }

    return p_commaSeparated.Split(',').ToList();
  }

  /// <summary>
  /// An empty or null input gives an empty list and so returns true. Example: "1,a" stops at "a"
  /// and returns false.
  /// </summary>
  public static bool IsCommaSeparatedHasValidIntValues(string p_commaSeparated) {
    bool v_result = true;
    List<string> v_listString = ConvertCommaSeparatedToListString(p_commaSeparated);
    int v_number = 0;
    foreach (var v_value in v_listString) {
      if (!Int32.TryParse(v_value, out v_number)) {
        v_result = false;
        break;
      }
    }

    return v_result;
  }

  public static bool IsNumericValue(string data) {
    if (string.IsNullOrEmpty(data)) {
      return false;
    }
    if (string.IsNullOrEmpty(data.Trim())) {
      return false;
    }

    double v_double;
    // NumberStyles.Any with invariant format also accepts thousands separators, currency symbols,
    // parentheses and exponents, so "1,000" and "(5)" count as numeric.
    return double.TryParse(data, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out v_double);
  }

  /// <summary>
  /// Null parts become empty, and the result always has three separators. Example: ("a", null, "c",
  /// null) gives "a||c|".
  /// </summary>
  public static string setColumnIdentifier(string p_value1, string p_value2, string p_value3, string p_value4) {
    return string.Empty + (p_value1 == null ? string.Empty : p_value1) + "|" + (p_value2 == null ? string.Empty : p_value2) +
       "|" + (p_value3 == null ? string.Empty : p_value3) + "|" + (p_value4 == null ? string.Empty : p_value4);
  }

  /// <summary>
  /// Null or empty input is returned unchanged. p_length must not be negative when the string is
  /// longer.
  /// </summary>
  public static string TruncateString(string p_value, int p_length) {
    string v_returnValue = p_value;
    if (!string.IsNullOrEmpty(v_returnValue)) {
      if (p_value.Length > p_length) {
        v_returnValue = p_value.Substring(0, p_length);
      }
    }

    return v_returnValue;
  }

  public static string RemoveParentheses(string p_stringValue) {
    if (string.IsNullOrEmpty(p_stringValue)) {
      return p_stringValue;
    }

    return p_stringValue.Replace("(", string.Empty).Replace(")", string.Empty).Trim();
  }

  public static string RemoveSquareBracket(string p_stringValue) {
    if (string.IsNullOrEmpty(p_stringValue)) {
      return p_stringValue;
    }

    return p_stringValue.Replace("[", string.Empty).Replace("]", string.Empty).Trim();
  }

  /// <summary>
  /// Each character is drawn on its own from the alphabet built from the selected parts. If no part
  /// is selected, the alphabet is empty and indexing it throws IndexOutOfRangeException.
  /// </summary>
  public static string RandomAlphanumericString(int p_length, AlphanumericPart parts = AlphanumericPart.Lowercase | AlphanumericPart.Uppercase | AlphanumericPart.Digit) {
    System.Text.StringBuilder v_alphabet = new System.Text.StringBuilder();
    if ((parts & AlphanumericPart.Lowercase) == AlphanumericPart.Lowercase) {
      v_alphabet.Append("abcdefghijklmnopqrstuvwxyz");
    }

    if ((parts & AlphanumericPart.Uppercase) == AlphanumericPart.Uppercase) {
      v_alphabet.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ");
    }

    if ((parts & AlphanumericPart.Digit) == AlphanumericPart.Digit) {
      v_alphabet.Append("0123456789");
    }

    var v_returnValue = new string(Enumerable.Repeat(v_alphabet.ToString(), p_length)
        .Select(s => s[NextRandomIndex(s.Length)])
        .ToArray());

    return v_returnValue;
  }

  /// <summary>
  /// Uses rejection sampling so every index is equally likely. The limit is the largest multiple of
  /// p_maxValue that fits in a uint. Example: for 62 the limit is 4294967292, so the four values
  /// from there up are drawn again. A plain modulo would instead favour the low indexes.
  /// </summary>
  static int NextRandomIndex(int p_maxValue) {
    if (p_maxValue <= 0) {
      return 0;
    }

    byte[] v_bytes = new byte[4];
    uint v_limit = uint.MaxValue - (uint.MaxValue % (uint)p_maxValue);
    uint v_value;
    do {
      m_random.GetBytes(v_bytes);
      v_value = BitConverter.ToUInt32(v_bytes, 0);
    } while (v_value >= v_limit);

    return (int)(v_value % (uint)p_maxValue);
  }

  /// <summary>
  /// Cuts the source to the target's length and sorts the pair with the default culture-aware
  /// comparer. It returns true when the target sorts last, meaning the cut source is not after it.
  /// Example: "ABCD" against "AB" gives true, and "AC" against "AB" gives false.
  /// </summary>
  public static bool IsBeforeOrEqual(string p_source, string p_target) {
    if (string.IsNullOrEmpty(p_source) && string.IsNullOrEmpty(p_target)) {
      return false;
    }

    if (string.IsNullOrEmpty(p_source)) {
      return true;
    }

    if (string.IsNullOrEmpty(p_target)) {
      return false;
    }

    int v_targetLength = p_target.Length;
    List<string> v_list = [
      p_source.Substring(0, Math.Min(v_targetLength, p_source.Length)),
      p_target
    ];
    v_list.Sort();
    string? v_lastString = v_list.LastOrDefault();
    v_lastString = string.IsNullOrEmpty(v_lastString) ? string.Empty : v_lastString;
    bool v_returnValue = v_lastString.Equals(p_target);
    return v_returnValue;
  }

  /// <summary>
  /// Removes only one trailing occurrence, so ("abab", "ab") gives "ab". A null or empty source
  /// gives an empty string.
  /// </summary>
  public static string RemoveLastOccurrencesOfString(string source, string stringToRemove) {
    string v_returnValue = string.Empty;

    if (string.IsNullOrEmpty(source)) {
      return v_returnValue;
    }

    if (string.IsNullOrEmpty(stringToRemove)) {
      return source;
    }

    if (!source.EndsWith(stringToRemove)) {
      return source;
    }

    int v_removeAt = source.Length - stringToRemove.Length;

    v_returnValue = source.Substring(0, v_removeAt);
    return v_returnValue;
  }

  public static string RemoveLastStringFromString(string stringValue, string toRemove) {
    if (string.IsNullOrEmpty(stringValue)) {
      return string.Empty;
    }

    if (string.IsNullOrEmpty(toRemove)) {
      return stringValue;
    }

    if (stringValue.EndsWith(toRemove)) {
      stringValue = stringValue.Substring(0, stringValue.Length - toRemove.Length);
    }

    return stringValue;
  }

  /// <summary>
  /// SqlConnectionStringBuilder accepts keyword synonyms such as "Database" in any case, unlike the
  /// text search above. It throws ArgumentException on a malformed string.
  /// </summary>
  public static string GetAccountNumberFromConnectionString(string m_connectionString) {
    var v_result = new System.Data.SqlClient.SqlConnectionStringBuilder(m_connectionString);
    return v_result.InitialCatalog;
  }

  /// <summary>
  /// Each comma-separated value becomes its own quoted LIKE term, with single quotes doubled and
  /// wildcards passed through. Example: "A1,B%" gives "(partNumber Like ('A1') OR partNumber Like
  /// ('B%'))". A null input yields one empty term.
  /// </summary>
  public static string SetPartNumberLikeStatement(string partNumber) {
    if (partNumber == null) {
      partNumber = string.Empty;
    }

    string where = "(partNumber Like (";
    string[] pNumbersArray = partNumber.Split(',');

    int counter = 1;
    foreach (var s in pNumbersArray) {
      where = where + "'" + s.Replace("'", "''") + "')";
      if (pNumbersArray.Count() > counter) {
        where += " OR partNumber Like (";
      } else {
        where += ")";
      }

      counter++;
    }

    return where;
  }

  public static string ConvertPPHtoPPM(string p_operationTimePPH) {
    string v_operationTime = p_operationTimePPH;
    if (!string.IsNullOrEmpty(v_operationTime)) {
      if (!v_operationTime.ToUpperInvariant().Equals("CLEAR")) {
        double v_pphValue = 0d;
        if (Double.TryParse(v_operationTime, out v_pphValue)) {
          // Equals 60 / PPH, so "30" becomes "2". "CLEAR" in any case and non-numeric text come
          // back unchanged. Parsing and formatting use the current culture.
          v_operationTime = (1d / (v_pphValue / 60d)).ToString();
        }
      }
    }

    return v_operationTime;
  }

  public static string ConvertInvalidXMLChars(this string p_sXml) {
    // Escapes every '&' not already followed by "amp;". Other entities such as "&lt;" are escaped
    // too.
    return System.Text.RegularExpressions.Regex.Replace(p_sXml, @"&(?!amp;)", (match) => "&amp;");
  }
}
