/*
 * Decodes the system-information record that a FOCAS CNC returns (Focas1.ODBSYS) into readable
 * properties. The ODBSYS constructor passes the record to loadFromODBSYS. That method reads flag
 * bits from the low byte of addinfo and takes a model letter from its other byte through GetModel
 * and FromShort. It then trims the fixed character arrays and maps the CNC and machine-type codes
 * to names and to a series label. The order matters: the CNC type mapping reads IsISeries and
 * Model, so both must be set first. Three private lookups turn numeric alarm type codes into text,
 * each falling back to the code's own number.
 */
namespace Elleza.DX.Common.Focas {
   /// <summary>
   /// Decoded values are kept as mutable properties. Every property except Model has a public
   /// setter, so callers can fill in or override values after decoding.
   /// </summary>
   public class CFocasCNCSystemInfo {
      private bool m_bHasLoaderControlFunction;
      public bool HasLoaderControlFunction { get => m_bHasLoaderControlFunction; set => m_bHasLoaderControlFunction = value; }
      private bool m_bIsISeries;
      public bool IsISeries { get => m_bIsISeries; set => m_bIsISeries = value; }
      private bool m_bHasCompoundMachiningFunction;
      public bool HasCompoundMachiningFunction { get => m_bHasCompoundMachiningFunction; set => m_bHasCompoundMachiningFunction = value; }
      private string m_Model;
      /// <summary>
      /// Model is only assigned inside loadFromODBSYS, so an instance built with the parameterless
      /// constructor keeps it null.
      /// </summary>
      public string Model { get => m_Model; private set => m_Model = value; }
      private int m_shMaxAxes;
      public int MaxAxes { get => m_shMaxAxes; set => m_shMaxAxes = value; }
      private string m_strCNCTypeCode;
      public string CNCTypeCode { get => m_strCNCTypeCode; set => m_strCNCTypeCode = value; }
      private string m_strCNCType;
      public string CNCType { get => m_strCNCType; set => m_strCNCType = value; }
      private string m_strMTType;
      public string MTType { get => m_strMTType; set => m_strMTType = value; }
      private string m_strMTTypeDescription;
      public string MTTypeDescription { get => m_strMTTypeDescription; set => m_strMTTypeDescription = value; }
      private string m_strSeries;
      public string Series { get => m_strSeries; set => m_strSeries = value; }
      private string m_strVersion;
      public string Version { get => m_strVersion; set => m_strVersion = value; }
      private string m_strAxes;
      /// <summary>
      /// Filled from the axes character array without trimming, unlike CNCTypeCode and MTType, so
      /// any padding in the record stays in the string.
      /// </summary>
      public string CurrentControlledAxes { get => m_strAxes; set => m_strAxes = value; }
      private string m_strSeriesStringForXML;
      /// <summary>
      /// The series label is chosen in loadFromODBSYS from the CNC type code, the I-series flag
      /// and, for code "0", the model letter. Several codes share one label: "30", "31" and "32"
      /// all give "300i".
      /// </summary>
      public string SeriesStringForXML { get => m_strSeriesStringForXML; set => m_strSeriesStringForXML = value; }
      /// <summary>
      /// Leaves the flags false, MaxAxes 0 and every string null until the setters are used.
      /// </summary>
      public CFocasCNCSystemInfo() {
      }
      /// <summary>
      /// A null record raises ArgumentNullException from loadFromODBSYS, so no half-filled instance
      /// is returned.
      /// </summary>
      public CFocasCNCSystemInfo(Focas1.ODBSYS p_oODBSYS) {
         loadFromODBSYS(p_oODBSYS);
      }
      /// <summary>
      /// Produces CNCType-MTType (Series-Version). For example, "Series 0i", "T", "S" and "V" give
      /// "Series 0i-T (S-V)". MTType is trimmed here as well, which also covers values assigned
      /// through its setter.
      /// </summary>
      public override string ToString() {
         return CNCType + "-" + MTType.Trim() + " (" + Series + "-" + Version + ")";
      }
      /// <summary>
      /// Takes the model letter from the second byte that FromShort splits out of addinfo: 0x01 to
      /// 0x04 give A to D and 0x06 gives F. Any other value, such as 0x00 or 0x05, yields an empty
      /// string, which the "0" case in loadFromODBSYS treats like "A".
      /// </summary>
      public string GetModel(Focas1.ODBSYS p_oODBSYS) {
         if (p_oODBSYS == null) {
            throw new System.ArgumentNullException(nameof(p_oODBSYS));
         }
         string strModel = string.Empty;
         // On a little-endian machine the second byte is the high-order byte of addinfo. For
         // example, 0x0402 gives bt1 = 0x02 and bt2 = 0x04, so the model is "D".
         FromShort(p_oODBSYS.addinfo, out byte bt1, out byte bt2);
         switch (bt2) {
            case 0x01:
               strModel = "A";
               break;
            case 0x02:
               strModel = "B";
               break;
            case 0x03:
               strModel = "C";
               break;
            case 0x04:
               strModel = "D";
               break;
            case 0x06:
               strModel = "F";
               break;
         }
         return strModel;
      }
      /// <summary>
      /// BitConverter.GetBytes follows the machine byte order (BitConverter.IsLittleEndian). On
      /// little-endian hardware p_by1 is the low byte and p_by2 the high byte, so 0x0102 yields
      /// 0x02 and 0x01.
      /// </summary>
      public void FromShort(short p_shNumber, out byte p_by1, out byte p_by2) {
         byte[] bytes = System.BitConverter.GetBytes(p_shNumber);
         p_by1 = bytes[0];
         p_by2 = bytes[1];
      }
      /// <summary>
      /// Fills every property from the record in one pass. A null record throws
      /// ArgumentNullException, without a parameter name.
      /// </summary>
      private void loadFromODBSYS(Focas1.ODBSYS p_oODBSYS) {
         if (p_oODBSYS == null) {
            throw new System.ArgumentNullException();
         }
         // The unchecked byte cast keeps only the low 8 bits of addinfo, so the three flags come
         // from bits 0, 1 and 3 of that byte. Each flag is true only when SFocasHelper.GetBitValue
         // returns exactly 1.
         int iVal = SFocasHelper.GetBitValue(unchecked((byte)p_oODBSYS.addinfo), 0);
         HasLoaderControlFunction = iVal == 1;
         iVal = SFocasHelper.GetBitValue(unchecked((byte)p_oODBSYS.addinfo), 1);
         IsISeries = iVal == 1;
         iVal = SFocasHelper.GetBitValue(unchecked((byte)p_oODBSYS.addinfo), 3);
         HasCompoundMachiningFunction = iVal == 1;
         // Must run before the CNC type switch, whose "0" branch reads Model to choose the series
         // label.
         Model = GetModel(p_oODBSYS);
         MaxAxes = p_oODBSYS.max_axis;
         // The fixed character array can carry surrounding spaces. Trimming lets " 0" match the
         // "0" case, and the guard skips Trim for an empty string.
         CNCTypeCode = new string(p_oODBSYS.cnc_type);
         if (!string.IsNullOrEmpty(CNCTypeCode)) {
            CNCTypeCode = CNCTypeCode.Trim();
         }
         // For codes 15, 16, 18 and 21, IsISeries chooses between the i and non-i names, and for
         // 16, 18 and 21 also the label. Any unrecognised code gives "UNKNOWN" with the label
         // "0i-A".
         switch (CNCTypeCode) {
            case "15":
               CNCType = IsISeries ? "Series 150i" : "Series 150";
               SeriesStringForXML = "150i";
               break;
            case "16":
               if (IsISeries) {
                  CNCType = "Series 160i";
                  SeriesStringForXML = "0i-B(SB7)";
               } else {
                  CNCType = "Series 160";
                  SeriesStringForXML = "160i";
               }
               break;
            case "18":
               if (IsISeries) {
                  CNCType = "Series 180i";
                  SeriesStringForXML = "0i-B(SB7)";
               } else {
                  CNCType = "Series 180";
                  SeriesStringForXML = "180i";
               }
               break;
            case "21":
               if (IsISeries) {
                  CNCType = "Series 210i";
                  SeriesStringForXML = "0i-B(SA1)";
               } else {
                  CNCType = "Series 210";
                  SeriesStringForXML = "0i-A";
               }
               break;
            case "30":
               CNCType = "Series 300i";
               SeriesStringForXML = "300i";
               break;
            case "31":
               CNCType = "Series 310i";
               SeriesStringForXML = "300i";
               break;
            case "32":
               CNCType = "Series 320i";
               SeriesStringForXML = "300i";
               break;
            case "0":
               CNCType = "Series 0i";
               // Model "C" and an empty model both fall to the default "0i-A". For example, a high
               // byte of 0x04 gives "D", which maps to "0i-D".
               switch (Model) {
                  case "A":
                     SeriesStringForXML = "0i-A";
                     break;
                  case "B":
                     SeriesStringForXML = "0i-B(SB7)";
                     break;
                  case "D":
                     SeriesStringForXML = "0i-D";
                     break;
                  case "F":
                     SeriesStringForXML = "300i";
                     break;
                  default:
                     SeriesStringForXML = "0i-A";
                     break;
               }
               break;
            case "PD":
               CNCType = "Power Mate i-D";
               SeriesStringForXML = "Power Mate i";
               break;
            case "PH":
               CNCType = "Power Mate i-H";
               SeriesStringForXML = "Power Mate i";
               break;
            default:
               CNCType = "UNKNOWN";
               SeriesStringForXML = "0i-A";
               break;
         }
         // Trimmed the same way before matching. Any type not listed, including a different letter
         // case, leaves MTTypeDescription empty rather than null.
         MTType = new string(p_oODBSYS.mt_type);
         if (!string.IsNullOrEmpty(MTType)) {
            MTType = MTType.Trim();
         }
         switch (MTType) {
            case "M":
               MTTypeDescription = "Machining center";
               break;
            case "T":
               MTTypeDescription = "Lathe";
               break;
            case "MM":
               MTTypeDescription = "M series with 2 path control";
               break;
            case "TT":
               MTTypeDescription = "T series with 2/3 path control";
               break;
            case "MT":
               MTTypeDescription = "T series with compound machining function";
               break;
            case "P":
               MTTypeDescription = "Punch press";
               break;
            case "L":
               MTTypeDescription = "Laser";
               break;
            case "W":
               MTTypeDescription = "Wire cut";
               break;
            default:
               MTTypeDescription = string.Empty;
               break;
         }
         // Series, Version and axes are copied as they are, so padding in those arrays stays in
         // the strings.
         Series = new string(p_oODBSYS.series);
         Version = new string(p_oODBSYS.version);
         CurrentControlledAxes = new string(p_oODBSYS.axes);
      }
      /// <summary>
      /// Maps an alarm type code to its label for the 150 series. Any unmatched value, such as 32
      /// or -1, returns its decimal text, for example "32". Codes 2, 3, 9, 11 and 21 to 31 all give
      /// "(Not used)".
      /// </summary>
      private string getAlarmTypeFor150i(short p_shType) {
         string strValue = p_shType.ToString();
         switch (p_shType) {
            case 0:
               strValue = "Background P/S";
               break;
            case 1:
               strValue = "Foreground P/S";
               break;
            case 2:
            case 3:
            case 9:
            case 11:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
               strValue = "(Not used)";
               break;
            case 4:
               strValue = "Syncronized error";
               break;
            case 5:
               strValue = "Parameter switch on";
               break;
            case 6:
               strValue = "Overtravel,External data";
               break;
            case 7:
               strValue = "PMC error";
               break;
            case 8:
               strValue = "External alarm message(1)";
               break;
            case 10:
               strValue = "Serious P/S";
               break;
            case 12:
               strValue = "Servo alarm";
               break;
            case 13:
               strValue = "I/O error";
               break;
            case 14:
               strValue = "Power off parameter set";
               break;
            case 15:
               strValue = "System alarm";
               break;
            case 16:
               strValue = "External alarm message(2)";
               break;
            case 17:
               strValue = "External alarm message(3)";
               break;
            case 18:
               strValue = "External alarm message(4)";
               break;
            case 19:
               strValue = "Macro alarm";
               break;
            case 20:
               strValue = "Spindle alarm";
               break;
         }
         return strValue;
      }
      /// <summary>
      /// Covers codes 0 to 31. Codes 12, 14 and 16 to 31 share "(Not used)", and anything outside 0
      /// to 31 comes back as its decimal text, as with 40 giving "40".
      /// </summary>
      private string getAlarmTypeFor_160i_180i_210i_0iABC_PowerMatei(short p_shType) {
         string strValue = p_shType.ToString();
         switch (p_shType) {
            case 0:
               strValue = "P/S100";
               break;
            case 1:
               strValue = "P/S000";
               break;
            case 2:
               strValue = "P/S101";
               break;
            case 3:
               strValue = "P/Salarm except above";
               break;
            case 4:
               strValue = "Overtravel alarm";
               break;
            case 5:
               strValue = "Overheat alarm";
               break;
            case 6:
               strValue = "Servo alarm";
               break;
            case 7:
               strValue = "System alarm";
               break;
            case 8:
               strValue = "APC alarm";
               break;
            case 9:
               strValue = "Spindle alarm";
               break;
            case 10:
               strValue = " P/S alarm(No.5000,..), Punchpress alarm";
               break;
            case 11:
               strValue = "Laser alarm";
               break;
            case 12:
            case 14:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
               strValue = "(Not used)";
               break;
            case 13:
               strValue = "Rigid tap alarm";
               break;
            case 15:
               strValue = "External alarm message";
               break;
         }
         return strValue;
      }
      /// <summary>
      /// Unlike the other two lookups, this one also accepts -1, labelled "All type". It keeps 14
      /// and 16 to 18 as "(reserved)", apart from "(Not used)" for 20 to 31. Case 15 appears before
      /// 14, but switch order does not change which label a code gets.
      /// </summary>
      private string getAlarmTypeFor30sAnd0D(short p_shType) {
         string strValue = p_shType.ToString();
         switch (p_shType) {
            case -1:
               strValue = "All type";
               break;
            case 0:
               strValue = "Parameter switch on";
               break;
            case 1:
               strValue = "Power off parameter set";
               break;
            case 2:
               strValue = "I/O error";
               break;
            case 3:
               strValue = "Foreground P/S";
               break;
            case 4:
               strValue = "Overtravel,External data";
               break;
            case 5:
               strValue = "Overheat alarm";
               break;
            case 6:
               strValue = "Servo alarm";
               break;
            case 7:
               strValue = "Data I/O error";
               break;
            case 8:
               strValue = "Macro alarm";
               break;
            case 9:
               strValue = "Spindle alarm";
               break;
            case 10:
               strValue = "Other alarm";
               break;
            case 11:
               strValue = "Alarm concerning Malfunction prevent functions";
               break;
            case 12:
               strValue = "Background P/S";
               break;
            case 13:
               strValue = "Syncronized error";
               break;
            case 15:
               strValue = "External alarm message";
               break;
            case 14:
            case 16:
            case 17:
            case 18:
               strValue = "(reserved)";
               break;
            case 19:
               strValue = "PMC error";
               break;
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
               strValue = "(Not used)";
               break;
         }
         return strValue;
      }
   }
}
