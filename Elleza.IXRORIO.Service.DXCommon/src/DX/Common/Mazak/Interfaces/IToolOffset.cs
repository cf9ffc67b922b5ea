/*
 * A numbered tool offset on a path, holding a list of measurement entries.
 */
using System.Collections.Generic;

namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IToolOffset
    {
        int Number {get;set;}

        string Path {get;set;}

        List<IToolOffsetData> Data {get;set;}
    }
}
