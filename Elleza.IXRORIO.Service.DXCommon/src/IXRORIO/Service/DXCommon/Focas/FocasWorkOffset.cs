namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    ///<summary>
    ///Represents a single axis in a workoffset
    ///<para>Offsets map as follows</para>
    ///<para>0 = base 1</para>
    ///<para>1 to 6 = G54 to G59</para>
    ///<para>7 to 59 = E1 to E53</para>
    ///</summary>
    public class FocasWorkOffset
    {
        public short Axis { get; set; }
        public short OffsetNum { get; set; }
        public string OffsetName { get; set; }
        public int Data { get; set; }
        public short DecimalPlaces { get; set; }

        public FocasWorkOffset(short p_offsetNum, short p_axis, int p_data, short p_decimalPlaces = 0)
        {
            this.Axis = p_axis;
            this.OffsetNum = p_offsetNum;
            this.Data = p_data;
            this.OffsetName = getName(p_offsetNum);
            this.DecimalPlaces = p_decimalPlaces;
        }

        /// <summary>
        /// For example 1 gives "G54", 6 gives "G59", and 7 gives "E1". Any other value, including
        /// negatives, falls to the E form, so -1 gives "E-7".
        /// </summary>
        private string getName(short p_offsetNum)
        {
            switch (p_offsetNum)
            {
                case 0: return "Base1";
                case 1: case 2: case 3: case 4: case 5: case 6: return string.Format("G{0}", 53 + p_offsetNum);
                default: return string.Format("E{0}", p_offsetNum-6);
            }
        }

    }
}
