// Replacement for Dapper.SimpleCRUD (not served): only the two attributes the entities carry.
using System;

namespace Dapper
{
    /// <summary>Names the table a class maps to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string tableName)
        {
            Name = tableName;
        }

        public string Name { get; private set; }
    }

    /// <summary>Marks the key property of a table class.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }
}
