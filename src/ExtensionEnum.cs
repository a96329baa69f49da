/*
 * Turns enum values into display text. ToStringTrans picks one path per value: enums marked with
 * FlagsAttribute get the text of a defined value, or else the texts of each single-bit member set
 * in the value joined by ", ", while other enums get the member's DescriptionAttribute, then a
 * resource text, then the plain name. Resource texts come from a public static property named
 * Type_Member on a type called RecursosGestorClase in the enum's own assembly.
 */
using PelveBex.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace PelveBex
{
    public static class ExtensionEnum
    {
        public static bool IsFlagEnum(Type type)
        {
            return type.GetCustomAttributes(typeof(FlagsAttribute), true).Length > 0;
        }

        /// <summary>
        /// Reflects over every type in the value's assembly on each call. For example, Color.Red
        /// looks for a property named "Color_Red". When neither that type nor that property exists,
        /// the result is value.ToString(), so this method never returns null for a non-null value.
        /// </summary>
        private static string GetValueText(Object value)
        {
            Type recursos = value.GetType().Assembly.GetTypes().FirstOrDefault(x => x.Name == "RecursosGestorClase");
            if (recursos != null)
            {
                Type tipoclase = value.GetType();
                PropertyInfo propiedadRecurso = recursos.GetProperties(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(x => x.Name == tipoclase.Name + "_" + value.ToString());
                if (propiedadRecurso != null)
                    return (string)propiedadRecurso.GetValue(null, null);
            }

            return value.ToString();
        }

        /// <summary>
        /// The result is never null. Flag enums never consult DescriptionAttribute; only the
        /// non-flag path does.
        /// </summary>
        public static string ToStringTrans(this Enum value)
        {
            string valuetexto;
            // If value can be flagged.
            if (IsFlagEnum(value.GetType()))
            {
                valuetexto = GetFlagValueText(value);
            }
            else
            {
                // See if there is an Description Attribute for the enum
                valuetexto = GetEnumDescription(value);

                // Otherwise, get a Named string for the enum value.
                if (valuetexto == null)
                {
                    valuetexto = GetValueText(value);
                }

            }
            // Only the flags path can reach here with null: when the value is undefined and no
            // single-bit member is set in it (for example an undefined 0), ToString supplies the
            // number or names instead.
            if(valuetexto == null)
                valuetexto = value.ToString();

            return valuetexto;
        }

        /// <summary>
        /// ToString of a defined member gives its name, so GetField finds the field. A combined or
        /// undefined value gives "A, B" or a number, no field matches, and the result is null.
        /// </summary>
        private static string GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return null;
            DescriptionAttribute[] atts = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (atts != null && atts.Length > 0)
                return atts[0].Description;
            else
                return null;
        }

        /// <summary>
        /// Widens any underlying integer type to 64 bits so masks compare alike. UInt64 is read
        /// directly because Convert.ToInt64 overflows above long.MaxValue. Signed values are
        /// reinterpreted bit for bit; for example -1 becomes 0xFFFFFFFFFFFFFFFF.
        /// </summary>
        private static ulong ToUInt64Bits(Object value)
        {
            if (Convert.GetTypeCode(value) == TypeCode.UInt64)
                return Convert.ToUInt64(value);
            return unchecked((ulong)Convert.ToInt64(value));
        }

        /// <summary>
        /// The power-of-two test works because v &amp; (v - 1) clears the lowest set bit: 4 &amp; 3
        /// = 0 gives true, and 6 &amp; 5 = 4 gives false. Zero needs its own case because 0 &amp;
        /// (0 - 1) is also 0.
        /// </summary>
        private static bool IsSingleBitValue(ulong value)
        {
            switch (value)
            {
                case 0:
                    return false;
                case 1:
                    return true;
            }

            return ((value & (value - 1)) == 0);
        }

        /// <summary>
        /// A defined value, including a defined combined member, returns its own text. Otherwise
        /// the single-bit members whose bits are all set in the value are joined in the order
        /// Enum.GetValues returns them. For example, Read=1, Write=2, Exec=4 with the undefined
        /// value 5 gives "Read, Exec". Multi-bit members are skipped, bits with no member of their
        /// own are dropped, and the result is null when nothing matches.
        /// </summary>
        private static string GetFlagValueText(Object value)
        {
            if (System.Enum.IsDefined(value.GetType(), value))
            {
                return GetValueText(value);
            }

            Array values = System.Enum.GetValues(value.GetType());
            ulong candidate = ToUInt64Bits(value);
            string text = null;
            foreach (Object item in values)
            {
                ulong itemValue = ToUInt64Bits(item);
                if (IsSingleBitValue(itemValue) && (itemValue & candidate) == itemValue)
                {
                    string valueText = GetValueText(item);

                    if (text == null)
                    {
                        text = valueText;
                    }
                    else
                    {
                        text = string.Format("{0}, {1}", text, valueText);
                    }

                }
            }

            return text;
        }
    }
}
