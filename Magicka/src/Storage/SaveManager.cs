/*
 * Saves and loads the settings as one flat element per setting under a Settings root. SaveSettings
 * writes what GlobalSettings.Instance holds. LoadSettings is called from the GlobalSettings
 * constructor with the object being built. It must not read Instance there, because the singleton
 * is not stored until that constructor returns, and reading it would start another GlobalSettings.
 */
using System;
using System.IO;
using System.Xml;
using Magicka.GameLogic.GameStates.Menu.Main;

namespace Magicka.Storage
{
    /// <summary>
    /// Writes the settings to the settings file beside the game and reads them back.
    /// </summary>
    class SaveManager
    {
        private static SaveManager mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        public static readonly string SETTINGS_FILE = Path.Combine(AppContext.BaseDirectory, "Settings.xml");

        public static SaveManager Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new SaveManager();
                    }
                }

                return mSingelton;
            }
        }

        public void SaveSettings()
        {
            GlobalSettings settings = GlobalSettings.Instance;
            XmlWriterSettings format = new XmlWriterSettings { Indent = true };
            // Replaces any existing file, and disposing the writer at the end of the block flushes
            // it.
            using (XmlWriter writer = XmlWriter.Create(SETTINGS_FILE, format))
            {
                writer.WriteStartElement("Settings");
                // Enums are written by name, which Enum.Parse reads back. Numbers and booleans go
                // through XmlConvert, so they read back the same under any culture.
                writer.WriteElementString("VersusMode", settings.VersusMode.ToString());
                writer.WriteElementString("VersusTimeLimit", XmlConvert.ToString(settings.VersusTimeLimit));
                writer.WriteElementString("VersusScoreLimit", XmlConvert.ToString(settings.VersusScoreLimit));
                writer.WriteElementString("BalancedTeams", XmlConvert.ToString(settings.BalancedTeams));
                writer.WriteElementString("FilterScope", settings.Filter.Scope.ToString());
                writer.WriteElementString("FilterMaxLatency", XmlConvert.ToString(settings.Filter.MaxLatency));
                writer.WriteElementString("FilterPassword", XmlConvert.ToString(settings.FilterPassword));
                writer.WriteEndElement();
            }
        }

        /// <summary>Reads the settings file into iSettings; a setting the file lacks keeps its value.</summary>
        public void LoadSettings(GlobalSettings iSettings)
        {
            // With no file yet, every setting keeps the default the GlobalSettings constructor
            // gave it. A file that is not well-formed XML makes Load throw instead.
            if (!File.Exists(SETTINGS_FILE))
                return;
            XmlDocument document = new XmlDocument();
            document.Load(SETTINGS_FILE);
            // Both filter settings are made on this local, which is stored back through the Filter
            // setter after the loop.
            FilterData filter = iSettings.Filter;
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                // Element names it does not know are skipped. A known element whose text does not
                // parse throws, and settings already read before it stay set.
                switch (node.Name)
                {
                    case "VersusMode": iSettings.VersusMode = Enum.Parse<VersusMode>(node.InnerText); break;
                    case "VersusTimeLimit": iSettings.VersusTimeLimit = XmlConvert.ToInt32(node.InnerText); break;
                    case "VersusScoreLimit": iSettings.VersusScoreLimit = XmlConvert.ToInt32(node.InnerText); break;
                    case "BalancedTeams": iSettings.BalancedTeams = XmlConvert.ToBoolean(node.InnerText); break;
                    case "FilterScope": filter.Scope = Enum.Parse<Scope>(node.InnerText); break;
                    // Read as a 16-bit value, so a latency above 32767 in the file throws.
                    case "FilterMaxLatency": filter.MaxLatency = XmlConvert.ToInt16(node.InnerText); break;
                    case "FilterPassword": iSettings.FilterPassword = XmlConvert.ToBoolean(node.InnerText); break;
                }
            }
            iSettings.Filter = filter;
        }
    }
}
