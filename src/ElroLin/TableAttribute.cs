using System;

namespace ElroLin
{
    /// <summary>
    /// Names the table a model class maps to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string Name;
        public bool Temporary;

        public TableAttribute(string name, bool temporary = false)
        {
            Name = name;
            Temporary = temporary;
        }
    }
}
