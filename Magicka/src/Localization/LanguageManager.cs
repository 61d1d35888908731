/*
 * Loads the string table once, on first use of Instance, into a map from each id's
 * GetHashCodeCustom hash to its text. Callers look texts up by that hash, not by the id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PolygonHead;

namespace Magicka.Localization
{
    /// <summary>
    /// Looks up the texts of the string table (Content/Languages/english.xml) by the hash of their
    /// #id; an id the table lacks gives an empty string.
    /// </summary>
    class LanguageManager
    {
        private static LanguageManager mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        private Dictionary<int, string> mStrings = new Dictionary<int, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new LanguageManager();
                    }
                }

                return mSingelton;
            }
        }

        private LanguageManager()
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(AppContext.BaseDirectory, "Content", "Languages", "english.xml"));
            foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("String"))
                mStrings.Add(element.GetAttribute("id").GetHashCodeCustom(), element.InnerText);
        }

        public string GetString(int iHash)
        {
            string text;
            // A missing hash gives an empty string instead of throwing, so a wrong id shows up as
            // blank text.
            return mStrings.TryGetValue(iHash, out text) ? text : string.Empty;
        }
    }
}
