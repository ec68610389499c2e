using System;

namespace ElroLin
{
    /// <summary>
    /// A constraint on a model's column field; DataConstraints.AI marks the auto-increment id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ColumnAttribute : Attribute
    {
        public DataConstraints Constraint;
        public Type ForeignType;
        public string ForeignKey;

        public ColumnAttribute(DataConstraints constraint, Type foreignType = null, string foreignKey = "")
        {
            Constraint = constraint;
            ForeignType = foreignType;
            ForeignKey = foreignKey;
        }
    }
}
