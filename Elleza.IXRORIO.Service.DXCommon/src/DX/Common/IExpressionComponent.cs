/*
 * Declares a read-only contract that pairs an enum value with display, description and expression
 * format text.
 */
namespace Elleza.DX.Common {
    using System;
    
    
    public interface IExpressionComponent {
        
        Enum EnumValue { get; }
        
        string Display { get; }
        
        string Description { get; }
        
        string ExpressionFormat { get; }
    }
}
