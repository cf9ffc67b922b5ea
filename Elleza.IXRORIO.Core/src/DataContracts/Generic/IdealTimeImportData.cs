/*
 * Holds one row of ideal-time import input with every value kept as raw text, and gives it two
 * text forms plus value equality over six of its strings.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class IdealTimeImportData
    {
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public int PartNumberId { get; set; }
        public string PartNumber { get; set; }
        public string SetupTime { get; set; }
        public string CycleTime { get; set; }
        public string OperationTime { get; set; }
        public string Overwrite { get; set; }
        public string ImportUnsupportedFormatMessage { get; set; }
        /// <summary>
        /// Sets all seven string properties to empty and leaves EquipmentId and PartNumberId
        /// unchanged.
        /// </summary>
        public void InitializeData()
        {
            EquipmentName = string.Empty;
            PartNumber = string.Empty;
            SetupTime = string.Empty;
            CycleTime = string.Empty;
            OperationTime = string.Empty;
            Overwrite = string.Empty;
            ImportUnsupportedFormatMessage = string.Empty;
        }
        public override string ToString()
        {
            // Joins the seven strings with no separator and trims the ends; with EquipmentName
            // "M1", PartNumber "P7" and the rest empty the result is "M1P7", and strings that are
            // all empty or whitespace give an empty result.
            return (EquipmentName + PartNumber + SetupTime + CycleTime + OperationTime + Overwrite + ImportUnsupportedFormatMessage).Trim();
        }
        public string IdealTimeToString()
        {
            // Labels each field and separates them with commas, writing nothing after a label
            // whose value is null or empty, as in
            // "EquipmentName:M1,PartNumber:P7,SetupTime:,CycleTime:,...".
            var err = "EquipmentName:" + (string.IsNullOrEmpty(EquipmentName) ? string.Empty : EquipmentName)
               + ",PartNumber:" + (string.IsNullOrEmpty(PartNumber) ? string.Empty : PartNumber)
               + ",SetupTime:" + (string.IsNullOrEmpty(SetupTime) ? string.Empty : SetupTime)
               + ",CycleTime:" + (string.IsNullOrEmpty(CycleTime) ? string.Empty : CycleTime)
               + ",OperationTime:" + (string.IsNullOrEmpty(OperationTime) ? string.Empty : OperationTime)
               + ",Overwrite:" + (string.IsNullOrEmpty(Overwrite) ? string.Empty : Overwrite)
               + ",ImportUnsupportedFormatMessage:" + (string.IsNullOrEmpty(ImportUnsupportedFormatMessage) ? string.Empty : ImportUnsupportedFormatMessage);
            return err.Trim();
        }
        public override bool Equals(object obj)
        {
            var b = obj as IdealTimeImportData;
            // Two rows are equal when all six strings match by case-sensitive ordinal comparison;
            // EquipmentId, PartNumberId and ImportUnsupportedFormatMessage are not compared.
            return b != null &&
                (b.PartNumber == PartNumber &&
                b.EquipmentName == EquipmentName &&
                b.SetupTime == SetupTime &&
                b.CycleTime == CycleTime &&
                b.OperationTime == OperationTime &&
                b.Overwrite == Overwrite);
        }
        public override int GetHashCode()
        {
            // XORs the hashes of the same six strings that Equals compares, so equal rows hash
            // alike.
            return PartNumber.GetHashCode() ^ EquipmentName.GetHashCode() ^ SetupTime.GetHashCode() ^ CycleTime.GetHashCode() ^ OperationTime.GetHashCode() ^ Overwrite.GetHashCode();
        }
    }
}
