/*
 * A custom exception type whose three constructors pass an optional message and inner exception
 * straight to System.Exception.
 */
using System;

namespace Elleza.IXRORIO.Service.DXCommon.ExceptionHandling
{
    public class VariableAssignmentException : Exception
    {
        public VariableAssignmentException()
        {
        }

        public VariableAssignmentException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception available through InnerException.
        /// </summary>
        public VariableAssignmentException(string message, Exception innerException)		
        : base(message, innerException)
		{
		}
	}
}
