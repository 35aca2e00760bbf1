using System;
using System.Collections.Generic;
using System.Linq;

namespace MelneNex.Parameter
{
    /// <summary>Controls information about which values can be assigned to the key item.</summary>
    public class ValueType
    {
        /// <summary>Creates new ValueType</summary>
        public ValueType(String Name, BaseType BaseType, Object Min, Object Max, String List, Boolean ReadOnly, String Description)
        {
            this.Name = Name;
            this.BaseType = BaseType;

            // Min and Max are converted to the base type here so Key can cast them directly, such
            // as (Double)Min, when clamping.
            switch (BaseType)
            {
                case BaseType.Double:
                    if (Min != null) this.Min = Convert.ToDouble(Min);
                    if (Max != null) this.Max = Convert.ToDouble(Max);
                    break;
                case BaseType.Int:
                    if (Min != null) this.Min = Convert.ToInt32(Min);
                    if (Max != null) this.Max = Convert.ToInt32(Max);
                    break;
                case BaseType.Bool:
                    if (Min != null) this.Min = Convert.ToBoolean(Min);
                    if (Max != null) this.Max = Convert.ToBoolean(Max);
                    break;
                default:
                    if (Min != null) this.Min = Convert.ToString(Min);
                    if (Max != null) this.Max = Convert.ToString(Max);
                    break;
            }
            // Choices for the combobox are given as one string separated by '|', so "Low|Mid|High"
            // gives three entries; null means no list.
            this.List = List != null ? List.Split('|') : null;
            this.ReadOnly = ReadOnly;
            this.Description = Description;
        }

        /// <summary>Specifies whether or not the value is read only.</summary>
        public Boolean ReadOnly { get; set; }

        /// <summary>Data type of the value.</summary>
        public BaseType BaseType { get; set; }

        /// <summary>Name of the ValueType.</summary>
        public String Name { get; set; }

        /// <summary>Minimum value allowed.</summary>
        public Object Min { get; set; }

        /// <summary>Maximum value allowed.</summary>
        public Object Max { get; set; }

        /// <summary>Array represents selections which can be chosen from combobox.</summary>
        public String[] List { get; set; }

        /// <summary>For tooltip</summary>
        public String Description { get; set; }
    }
}
