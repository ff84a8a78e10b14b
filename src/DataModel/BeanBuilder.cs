using System;
using System.Globalization;
using System.Reflection;
using LitJson;

namespace DataModel {
    /// <summary>
    /// Base of every table row. Build fills each public field of the bean from the row key of the
    /// same name; a key the bean has no field for is ignored.
    /// </summary>
    public abstract class BeanBuilder {

        public BeanBuilder Build(JsonData row) {
            foreach (FieldInfo field in GetType().GetFields()) {
                if (row.ContainsKey(field.Name)) {
                    JsonData cell = row[field.Name];
                    // Numbers go through their invariant JSON text, so an int column may fill a
                    // float field.
                    object value = cell.IsString ? (string)cell : cell.ToJson();
                    field.SetValue(this, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                }
            }
            return this;
        }
    }
}
