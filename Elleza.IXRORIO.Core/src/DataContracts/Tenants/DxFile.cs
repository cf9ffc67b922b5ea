/*
 * Holds a named, typed file together with its content bytes.
 */
using System;
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[Serializable]
	public class DxFile : ICloneable
	{
		public System.Int32 DxFileId { get; set; }
		public string DxFileName { get; set; }
		public string DxFileType { get; set; }
		public string DxFileDescription { get; set; }
		public byte[] DxFileContent { get; set; }
		public System.Byte StatusId { get; set; }

		/// <summary>
		/// The copy shares the same DxFileContent array, so editing its bytes through one object
		/// changes both.
		/// </summary>
		public object Clone() => this.MemberwiseClone();
	}
}
