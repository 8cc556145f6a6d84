/*
 * Turns a raw string into text: when the current project has an "ASString" table, a value shaped
 * {{@key}} is looked up for the default LCID and its key kept as ID; anything else stays plain
 * text with a null ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace Cylerio.ObleNix.Library
{
    public class LocalizableString
    {
        private string id;
        private string text;

        [Browsable(false)]
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [Browsable(false)]
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public LocalizableString(string rawData)
        {
            if (Utility.CurrentProject.Tables.Contains("ASString"))
            {
                if (rawData.StartsWith("{{@") && rawData.EndsWith("}}"))
                {
                    // Strips "{{@" and then "}}", so "{{@42}}" gives ID "42".
                    id = rawData.Remove(0, 3);
                    id = id.Remove(id.Length - 2, 2);

                    text = Utility.GetString(id, Utility.GetDefaultLCID());
                }
                else
                {
                    text = rawData;
                    id = null;
                }

                // Returning here skips the plain-text fallback below.
                return;
            }

            text = rawData;
            id = null;
        }

        public override string ToString()
        {
            // Keyed strings show their key, so ID "42" with text "Hi" gives "{42} Hi"; unkeyed
            // ones show only the text.
            if (id != null)
                return "{" + id + "} " + text;
            else
                return text;
        }
    }
}
