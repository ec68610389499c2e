/*
 * Finds a model type's fields by reflection, caches them per type, and writes loosely typed values
 * into them. Of gives the field list, Find picks one field by name, IsAutoIncrement reads the
 * Column attribute, and Set converts a value to the field's type before storing it. JsonUtil
 * relies on these helpers to map JSON keys to fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ElroLin
{
    /// <summary>
    /// A model's columns: its private instance fields, named like the table's columns and the JSON
    /// keys. The field marked [Column(DataConstraints.AI)] is the auto-increment id.
    /// </summary>
    public static class ModelFields
    {
        /// <summary>
        /// Shared by every caller and guarded by the lock in Of. The cached arrays are handed out
        /// as they are, so callers must not change them.
        /// </summary>
        private static Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] Of(Type type)
        {
            FieldInfo[] fields;
            lock (cache)
            {
                if (!cache.TryGetValue(type, out fields))
                {
                    // Both public and non-public instance fields are taken. Names containing "<",
                    // such as auto-property backing fields, are left out.
                    fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.Name.Contains("<")).ToArray();
                    cache[type] = fields;
                }
            }
            return fields;
        }

        public static bool IsAutoIncrement(FieldInfo field)
        {
            ColumnAttribute column = field.GetCustomAttribute<ColumnAttribute>();
            return column != null && column.Constraint == DataConstraints.AI;
        }

        public static FieldInfo Find(Type type, string name)
        {
            // "lessonid" finds a field named Lessonid. If two fields differ only by case, the
            // first in the cached order wins.
            return Of(type).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Sets a field from a cell or a JSON value, converting it to the field's type; null leaves
        /// the field as it is.
        /// </summary>
        public static void Set(object target, FieldInfo field, object value)
        {
            // DBNull covers empty database cells, which leave the field as it is, like null.
            if (value == null || value is DBNull) return;
            Type t = field.FieldType;
            if (t == typeof(string)) field.SetValue(target, Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (t == typeof(int)) field.SetValue(target, (int)ToNumber(value));
            else if (t == typeof(long)) field.SetValue(target, (long)ToNumber(value));
            else if (t == typeof(float)) field.SetValue(target, (float)ToNumber(value));
            else if (t == typeof(double)) field.SetValue(target, ToNumber(value));
            else if (t == typeof(bool)) field.SetValue(target, value is bool ? value : ToNumber(value) != 0);
            // A JSON list into an array field.
            else if (t.IsArray && value is System.Collections.IList)
            {
                System.Collections.IList list = (System.Collections.IList)value;
                Array array = Array.CreateInstance(t.GetElementType(), list.Count);
                // Each element is converted to the element type, so a JSON list [1, 2] in a
                // string[] field becomes "1" and "2".
                for (int i = 0; i < list.Count; i++) array.SetValue(Convert.ChangeType(list[i], t.GetElementType(), CultureInfo.InvariantCulture), i);
                field.SetValue(target, array);
            }
            else field.SetValue(target, value);
        }

        private static double ToNumber(object value)
        {
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is string)
            {
                double d;
                // Text that cannot be parsed reads as 0, for example "" or "abc". The invariant
                // culture reads "1.5" as 1.5 under any device locale.
                return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
