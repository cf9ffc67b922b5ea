/*
 * One alarm entry: a short number, its message text, and whether it counts as a warning.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IAlarm
    {
        short AlarmNumber {get;set;}

        string Message {get;set;}

        bool IsWarning {get;set;}
    }
}
