/*
 * Formats numbers as percentages, durations, rounded decimals and grouped integers, using the
 * current culture.
 */
using System;

namespace Elleza.IXRORIO.Core
{
   public class NumberFormatHelper
   {
      public const string DEFAULT_NUMBER_FORMAT = "{0:FX}";
      public const string DEFAULT_PERCENT_FORMAT = "{0:F0}";
      public const string DEFAULT_PERCENT_FORMAT_WITH_SYMBOL = "{0:P0}";
      public const string DEFAULT_INTEGER_NUMBER_FORMAT = "{0:N0}";


      public static string FormatPercent(double? p_doubleValue, bool inFractionOfOne = true)
      {
         // A fraction of one is scaled by 100 before F0 rounds away the decimals, so 0.256 becomes
         // 25.6 and then "26". A null value stays null and formats as empty text.
         var num = inFractionOfOne ? 100 : 1;

         return string.Format( DEFAULT_PERCENT_FORMAT, p_doubleValue * num);
      }

      /// <summary>
      /// Same scaling as the double overload, but with decimal arithmetic; isValueInDecimal true
      /// means the value is a fraction of one.
      /// </summary>
      public static string FormatPercent(decimal p_decimalValue, bool isValueInDecimal = true)
      {
         var num = isValueInDecimal ? 100M : 1M;

         return string.Format(DEFAULT_PERCENT_FORMAT, p_decimalValue * num);
      }

      public static string FormatPercentWithSymbol(double? p_doubleValue, bool isFractionOfOne = true)
      {
         // P0 multiplies by 100 itself, so a value already in percent is divided first. For
         // example, 45 becomes 0.45 and shows as 45 with the culture's percent sign.
         if ( !isFractionOfOne )
         {
            p_doubleValue /= 100;
         }

         return string.Format( DEFAULT_PERCENT_FORMAT_WITH_SYMBOL, p_doubleValue );
      }

      public static string FormatDuration( double? p_doubleValue )
      {
         // Null counts as 0 and gives "0.00"; 3.456 gives "3.46".
         return (p_doubleValue ?? 0.0).ToString("#0.00");
      }

      public static string FormatNumberWithDecimals( double? p_doubleValue, int p_decimalPlaces = 0)
      {
         if(p_doubleValue == null)
         {
            p_doubleValue = 0.0;
         }

         // The decimal cast throws OverflowException for NaN, infinities or values outside
         // decimal's range. Math.Round on decimal rounds halves to even, so 2.5 with 0 places
         // gives "2". p_decimalPlaces must be 0 to 28.
         return Math.Round((decimal)p_doubleValue, p_decimalPlaces).ToString();
      }

      public static string FormatIntegerWithThousandsPlaces(long p_longValue)
      {
         // N0 inserts the culture's group separator, so 1234567 gives "1,234,567" under en-US.
         return string.Format(DEFAULT_INTEGER_NUMBER_FORMAT, p_longValue);
      }
   }
}
