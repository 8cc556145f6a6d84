/*
 * Supplies the list of languages for a property grid drop-down and maps a chosen entry back to a
 * numeric culture identifier. Both directions read the Language column of the current project's
 * ASString table. Each entry has the form "EnglishName [id]", and ConvertFrom rebuilds that same
 * text for every row to find the match.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using System.Globalization;
using System.ComponentModel;

namespace Cylerio.ObleNix.UI
{
    [Serializable]
    public class ASLanguageStandardValuesConverter : TypeConverter
    {
        public ASLanguageStandardValuesConverter()
            : base()
        {
        }

        /// <summary>
        /// Builds one entry per distinct Language value, in the order that the Language-ascending
        /// Select returns them. The StringCollection check drops repeats, so two rows with the same
        /// value give a single entry. Each value must parse as an int that CultureInfo accepts, or
        /// this throws.
        /// </summary>
        public static StandardValuesCollection SGetStandardValues()
        {
            DataRow[] rows = Library.Utility.CurrentProject.Tables["ASString"].Select("", "Language ASC");
            StringCollection langs = new StringCollection();
            foreach (DataRow row in rows)
            {
                if (!langs.Contains(row["Language"].ToString()))
                {
                    langs.Add(row["Language"].ToString());
                }
            }
            string[] names = new string[langs.Count];
            int j = 0;
            foreach (string k in langs)
            {
                names[j] = new CultureInfo(int.Parse(k)).EnglishName + " [" + k + "]";
                j++;
            }
            return new StandardValuesCollection(names);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return SGetStandardValues();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }

        /// <summary>
        /// Returns a boxed int, not a string. A string that matches no row's rebuilt entry,
        /// including one typed by hand, yields 1033.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null && value.GetType() == typeof(string))
            {
                string compareto = "";
                DataRow[] rows = Library.Utility.CurrentProject.Tables["ASString"].Select("", "Language ASC");
                foreach (DataRow row in rows)
                {
                    CultureInfo ci = new CultureInfo(int.Parse(row["Language"].ToString()));
                    compareto = ci.EnglishName + " [" + ci.LCID + "]";
                    if (compareto.Equals(value.ToString()))
                    {
                        return ci.LCID;
                    }
                }
                return 1033;
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }
    }
}
