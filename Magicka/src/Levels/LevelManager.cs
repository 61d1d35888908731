/*
 * Reads the versus levels once, on first use of Instance, from the Versus element of the levels
 * file, and keeps them as LevelNodes in file order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Magicka.Levels.Campaign;

namespace Magicka.Levels
{
    /// <summary>
    /// The levels of the game, read from Content/Data/Levels.xml.
    /// </summary>
    class LevelManager
    {
        private static LevelManager mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        private LevelNode[] mVersus;

        /// <summary>
        /// The lock is taken only while no manager exists, so the file is read once even when
        /// threads race here.
        /// </summary>
        public static LevelManager Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new LevelManager();
                    }
                }

                return mSingelton;
            }
        }

        private LevelManager()
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(AppContext.BaseDirectory, "Content", "Data", "Levels.xml"));
            List<LevelNode> versus = new List<LevelNode>();
            // A root with no Versus child makes the indexer give null and this line throw. A
            // missing name or file attribute gives an empty string.
            foreach (XmlElement element in document.DocumentElement["Versus"].GetElementsByTagName("Level"))
                versus.Add(new LevelNode(element.GetAttribute("name"), element.GetAttribute("file")));
            mVersus = versus.ToArray();
        }

        public LevelNode[] Versus
        {
            get { return mVersus; }
        }
    }
}
