using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;

namespace Magicka.Gamers
{
    /// <summary>
    /// The player's profile: the gamers, sorted and keyed by their tags, and the playable avatars,
    /// keyed by name and read from Content/Data/Avatars.xml.
    /// </summary>
    class Profile
    {
        /// <summary>An avatar a gamer can play: of the game, of a DLC (its app id) or user-made.</summary>
        public class PlayableAvatar
        {
            public readonly string Name;
            public readonly Texture2D Thumb;
            /// <summary>The app id of the DLC the avatar comes with; 0 for the game's own.</summary>
            public readonly uint Dlc;
            public readonly bool Custom;

            public PlayableAvatar(string iName, Texture2D iThumb, uint iDlc, bool iCustom)
            {
                Name = iName;
                Thumb = iThumb;
                Dlc = iDlc;
                Custom = iCustom;
            }
        }

        private static Profile mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        private SortedList<string, Gamer> mGamers = new SortedList<string, Gamer>();
        private SortedList<string, PlayableAvatar> mAvatars = new SortedList<string, PlayableAvatar>();

        public static Profile Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new Profile();
                    }
                }

                return mSingelton;
            }
        }

        private Profile()
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(AppContext.BaseDirectory, "Content", "Data", "Avatars.xml"));
            foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("Avatar"))
            {
                string name = element.GetAttribute("name");
                Texture2D thumb = Game.Instance.Content.Load<Texture2D>(element.GetAttribute("thumb"));
                uint dlc = element.HasAttribute("dlc") ? XmlConvert.ToUInt32(element.GetAttribute("dlc")) : 0;
                bool custom = element.HasAttribute("custom") && XmlConvert.ToBoolean(element.GetAttribute("custom"));
                mAvatars.Add(name, new PlayableAvatar(name, thumb, dlc, custom));
            }
        }

        public SortedList<string, Gamer> Gamers
        {
            get { return mGamers; }
        }

        public SortedList<string, PlayableAvatar> Avatars
        {
            get { return mAvatars; }
        }

        public void Add(Gamer iGamer)
        {
            mGamers.Add(iGamer.GamerTag, iGamer);
        }

        /// <summary>True only if a gamer of that tag was removed.</summary>
        public bool Remove(string iGamerTag)
        {
            return mGamers.Remove(iGamerTag);
        }

        /// <summary>Renames the gamer and keys it by its new tag.</summary>
        public void ChangeName(Gamer iGamer, string iGamerTag)
        {
            mGamers.Remove(iGamer.GamerTag);
            iGamer.GamerTag = iGamerTag;
            mGamers.Add(iGamerTag, iGamer);
        }
    }
}
