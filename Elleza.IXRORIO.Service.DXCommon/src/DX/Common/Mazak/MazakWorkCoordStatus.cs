/*
 * Pairs an axis type with a flag telling whether that axis is valid.
 */
namespace Elleza.DX.Common.Mazak
{
  public class MazakWorkCoordStatus
  {
    public bool IsAxisValid { get; set; }

    public MazakAxisType AxisType { get; set; }
  }
}
