/*
 * Carries one spindle's readings, identified by number, path and type, with rotation speed, load
 * and temperature values, implementing ISpindleInfo.
 */
namespace Elleza.DX.Common.Mazak
{
  using Elleza.DX.Common.Mazak.Interfaces;

  public class MazakSpindleInfo : ISpindleInfo
  {
    public int Number { get; set; }

    public string Path { get; set; }

    public MazakSpindleType Type { get; set; }

    public double RotationSpeed { get; set; }

    public double Load { get; set; }

    public double Temperature { get; set; }
  }
}
