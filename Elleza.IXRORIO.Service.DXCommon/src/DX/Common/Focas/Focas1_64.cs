/*
 * Gives the partial class Focas1_64 a public parameterless constructor.
 */
namespace Elleza.DX.Common.Focas
{		
	public partial class Focas1_64
	{
		public Focas1_64() { }
	}
}
