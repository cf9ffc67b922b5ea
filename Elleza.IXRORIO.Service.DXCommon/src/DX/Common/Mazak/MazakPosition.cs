/*
 * Pairs a numeric position value with its unit, implementing IPosition.
 */
namespace Elleza.DX.Common.Mazak
{
  using Elleza.DX.Common.Mazak.Interfaces;

  public class MazakPosition : IPosition
  {
    public double Data { get; set; }

    public MazakPositionUnit Unit { get; set; }
  }
}
