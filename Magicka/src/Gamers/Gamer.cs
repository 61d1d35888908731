namespace Magicka.Gamers
{
    /// <summary>A gamer of the profile: a tag, the avatar played and the robe colour.</summary>
    class Gamer
    {
        private string mGamerTag;
        private Profile.PlayableAvatar mAvatar;
        private byte mColor;

        public Gamer(string iGamerTag)
        {
            mGamerTag = iGamerTag;
        }

        /// <summary>Set through Profile.ChangeName, which keys the gamer by it.</summary>
        public string GamerTag
        {
            get { return mGamerTag; }
            internal set { mGamerTag = value; }
        }

        public Profile.PlayableAvatar Avatar
        {
            get { return mAvatar; }
            set { mAvatar = value; }
        }

        public byte Color
        {
            get { return mColor; }
            set { mColor = value; }
        }
    }
}
