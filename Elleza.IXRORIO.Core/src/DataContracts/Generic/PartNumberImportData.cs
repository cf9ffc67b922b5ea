/*
 * Holds one row of part-number import input as raw text; its text forms and value equality use
 * only PartNumber, Description and Overwrite, while CycleTime, OperationTime and Quality are
 * carried but never compared or printed.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class PartNumberImportData
    {
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public string CycleTime { get; set; }
        public string OperationTime { get; set; }
        public string Quality { get; set; }
        public string Overwrite { get; set; }

        public override string ToString()
        {
            // Joins the three strings without separators and trims the ends, so PartNumber "A1",
            // Description " Bolt " and an empty Overwrite give "A1 Bolt".
            return (PartNumber + Description + Overwrite).Trim();
        }
        public string PartNumberToString()
        {
            // A null or empty value prints as nothing after its label.
            var err = "PartNumber:" + (string.IsNullOrEmpty(PartNumber) ? string.Empty : PartNumber)
               + ",Description:" + (string.IsNullOrEmpty(Description) ? string.Empty : Description)
                + ",Overwrite:" + (string.IsNullOrEmpty(Overwrite) ? string.Empty : Overwrite);
            return err.Trim();
        }
        public override bool Equals(object obj)
        {
            var b = obj as PartNumberImportData;
            // Case-sensitive ordinal comparison of the three strings, where null matches only
            // null.
            return b != null &&
                (b.PartNumber == PartNumber &&
                b.Description == Description &&
                b.Overwrite == Overwrite);
        }
        /// <summary>
        /// Hashes the same three fields that Equals compares. Any of them may be null.
        /// </summary>
        public override int GetHashCode()
        {
            return (PartNumber == null ? 0 : PartNumber.GetHashCode())
                ^ (Description == null ? 0 : Description.GetHashCode())
                ^ (Overwrite == null ? 0 : Overwrite.GetHashCode());
        }
    }
}
