/*
 * Running snapshot for one path: NC mode and status, active tool id, diameter and group, spindle,
 * feed and rapid overrides, alarm number, and the part count with its target.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IRunningInfo
    {
        string Path {get;set;}

        MazakNcMode NcMode {get;set;}

        short NcStatus {get;set;}

        short ToolId {get;set;}

        decimal ToolDiameter {get;set;}

        int ToolGroupNumber {get;set;}

        ushort SpindleOverride {get;set;}

        short FeedOverride {get;set;}

        short RapidFeedOverride {get;set;}

        short AlarmNumber {get;set;}

        short PartCount {get;set;}

        short PartCountTarget {get;set;}
    }
}
