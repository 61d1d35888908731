/*
 * Collects gameplay telemetry events and posts them as JSON over HTTP. Initialize must run first:
 * it sets the flag that every public event method checks, creates the message queue, records the
 * OS and game languages and the OS version, starts the session timer and queues a start-game
 * message. Each event method builds a MagickaInfo holding one timestamped JSONDataCollection of
 * entries, queues it through AddPostData and calls Flush, which starts a background thread. That
 * thread drains the whole queue under a lock into one newline-separated body, posts it and ignores
 * any failure. The single shared instance is reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.IO;
using System.Threading;

using Magicka.WebTools.JSON;

namespace Magicka.WebTools
{
    class GameUsageReporter
    {
        /// <summary>
        /// Set once in Initialize, and holds "fail" when reading the OS version throws; StartGame
        /// sends it as a meta entry.
        /// </summary>
        private static string osVersion;

        /// <summary>
        /// Measures the whole session: Initialize starts it, PauseTimers pauses it and ExitGame
        /// stops it, and its Duration becomes the exit-game session length.
        /// </summary>
        private Win32.PerfTimer mTimer_TotalGameTime;

        private static GameUsageReporter sSingleton;

        /// <summary>
        /// Queue of messages waiting to be posted. It is null until Initialize runs, and the list
        /// itself is the lock object that AddPostData and FlushThread share.
        /// </summary>
        private List<MagickaInfo> mPostData = null;
        /// <summary>
        /// Gate for the event methods, Flush and the timer methods, which all return without doing
        /// anything until Initialize sets it.
        /// </summary>
        private bool mInitialized = false;
        /// <summary>
        /// Records whether the most recent StartLevel call was online.
        /// </summary>
        private bool mOnline = false;
        /// <summary>
        /// Table of 64 depot slots. Initialize fills indices 0 to 34, and the remaining slots keep
        /// default values (ID 0, null name, false).
        /// </summary>
        private Depots[] mSteamDepots = null;

        /// <summary>
        /// JSON keys and values used in the posted entries. EVENT is the key whose value names the
        /// kind of each entry.
        /// </summary>
        private readonly string EVENT = "event";
        private readonly string START_GAME = "start-game";
        private readonly string BUILD = "build";
        private readonly string PRODUCT = "product";
        private readonly string ONLINE = "online";
        private readonly string OFFLINE = "offline";
        private readonly string START_LEVEL = "start-level";
        private readonly string META = "meta";
        private readonly string GAME_MODE = "game-mode";
        private readonly string NETWORK = "network";
        private readonly string LEVEL_PLAYED = "level-played";
        private readonly string LEVEL_NAME = "level-name";
        private readonly string EXIT_GAME = "exit-game";
        private readonly string SESSION_LENGTH = "session-length";
        private readonly string MODE = "mode";
        private readonly string PLAYERS = "players";
        private readonly string PROMOTION_CLICK = "promotion_click";
        private readonly string VALUE = "value";
        private readonly string OS_VERSION = "os-version";

        /// <summary>
        /// Endpoint and content type of the POST that FlushThread builds.
        /// </summary>
        private readonly string PARADOX_URI = "http://api.telemetry-host.example/statistics/magicka";
        private readonly string CONTENT_TYPE = "application/vnd.example.telemetry+json";

        /// <summary>
        /// Language entries are kept as ready-made JSON pairs so StartGame can append them
        /// directly. They stay null until SetLanguage runs.
        /// </summary>
        private static JSONString currentLanguage_OS = null;
        private static JSONString currentLanguage_Game = null;
        private static string   OS_LANGUAGE = "os-language";
        private static string   GAME_LANGUAGE = "game-language";

        /// <summary>
        /// Creates the shared instance on first access. The instance does nothing until Initialize
        /// is called on it.
        /// </summary>
        public static GameUsageReporter Instance
            {
            get
                {
                if (sSingleton == null)
                    {
                    sSingleton = new GameUsageReporter();
                    }
                return sSingleton;
                }
            }

        private struct Depots
        {
            public uint   depotID;
            public string name;
            public bool   owned;
        }


        public void Initialize()
            {
            // Set before anything else because StartGameRunningTimer and StartGame return early
            // while the flag is false.
            this.mInitialized = true;
            mTimer_TotalGameTime = new Win32.PerfTimer();

            //check current language
            string langCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // The OS language comes from the current culture's two-letter code, and the game
            // language from the game's localization manager.
            string langCode2 = Localization.LanguageManager.Instance.ISO6391();
            // Languages are stored before StartGame runs, because StartGame copies both language
            // entries into its message.
            SetLanguage(langCode, true);
            SetLanguage(langCode2, false);
            try
                {
                osVersion = System.Environment.OSVersion.ToString();
                }
            catch
                {
                osVersion = "fail";
                }

            mSteamDepots = new Depots[64];
            // Created before StartGame so AddPostData has a list to lock and fill.
            mPostData = new List<MagickaInfo>();
            mSteamDepots[ 0].depotID = 42910; mSteamDepots[ 0].name = "Magicka";
            mSteamDepots[ 1].depotID = 42917; mSteamDepots[ 1].name = "Mea Culpa";
            mSteamDepots[ 2].depotID = 42918; mSteamDepots[ 2].name = "Vietnam";
            mSteamDepots[ 3].depotID = 42919; mSteamDepots[ 3].name = "Purple Wizard";

            mSteamDepots[ 4].depotID = 73030; mSteamDepots[ 4].name = "WizardHat";
            mSteamDepots[ 5].depotID = 73031; mSteamDepots[ 5].name = "Samurai robe";
            mSteamDepots[ 6].depotID = 73032; mSteamDepots[ 6].name = "Cavern challenge";
            mSteamDepots[ 7].depotID = 73033; mSteamDepots[ 7].name = "Swamp challenge";
            mSteamDepots[ 8].depotID = 73034; mSteamDepots[ 8].name = "Bathrobe (limited ed.)";
            mSteamDepots[ 9].depotID = 73035; mSteamDepots[ 9].name = "Final Frontier";
            mSteamDepots[10].depotID = 73036; mSteamDepots[10].name = "Watchtower pvp";
            mSteamDepots[11].depotID = 73037; mSteamDepots[11].name = "Frozen Lake pvp";
            mSteamDepots[12].depotID = 73038; mSteamDepots[12].name = "Tron robe";
            mSteamDepots[13].depotID = 73039; mSteamDepots[13].name = "Lonely Island Cruise";
            mSteamDepots[14].depotID = 73050; mSteamDepots[14].name = "Magicka Demo";
            mSteamDepots[15].depotID = 73054; mSteamDepots[15].name = "Tank robe";
            mSteamDepots[16].depotID = 73055; mSteamDepots[16].name = "Rogue robe";
            mSteamDepots[17].depotID = 73056; mSteamDepots[17].name = "Support robe";
            mSteamDepots[18].depotID = 73057; mSteamDepots[18].name = "Gamer Bundle robes";
            mSteamDepots[19].depotID = 73058; mSteamDepots[19].name = "TSAL";

            mSteamDepots[20].depotID = 73059; mSteamDepots[20].name = "Crusader robe";
            mSteamDepots[21].depotID = 73091; mSteamDepots[21].name = "Holiday Spirit itempack";
            mSteamDepots[22].depotID = 73092; mSteamDepots[22].name = "Horror Props itempack";
            mSteamDepots[23].depotID = 73093; mSteamDepots[23].name = "OSOTC";
            mSteamDepots[24].depotID = 73094; mSteamDepots[24].name = "Worlds End challenge";
            mSteamDepots[25].depotID = 73095; mSteamDepots[25].name = "Mega villains robes";
            mSteamDepots[26].depotID = 73096; mSteamDepots[26].name = "Musician robes";
            mSteamDepots[27].depotID = 73097; mSteamDepots[27].name = "Peculiar itempack";
            mSteamDepots[28].depotID = 73098; mSteamDepots[28].name = "Heirloom itempack";
            mSteamDepots[29].depotID = 73099; mSteamDepots[29].name = "Crystal Cavern challenge";
            mSteamDepots[30].depotID = 73110; mSteamDepots[30].name = "Volcano Hideout challenge";
            mSteamDepots[31].depotID = 73111; mSteamDepots[31].name = "WOOT challenge";
            mSteamDepots[32].depotID = 73112; mSteamDepots[32].name = "WOOT itempack";
            mSteamDepots[33].depotID = 73113; mSteamDepots[33].name = "WOOT magickpack";
            mSteamDepots[34].depotID = 73114; mSteamDepots[34].name = "WOOT pvp";

            //send the beginning of the session
            StartGameRunningTimer();
            // StartGame queues the start-game message and starts its own flush.
            StartGame();

            SetLanguage(langCode, true);
            SetLanguage(langCode2, false);
            // Flush returns at once if StartGame's flush thread has already emptied the queue;
            // otherwise it starts a second thread, which finds nothing to post.
            Flush();
            }

        public void PauseTimers()
            {
            if (!this.mInitialized) { return; }
            mTimer_TotalGameTime.Pause();
            }

        public void StartGameRunningTimer()
            {
            if (!this.mInitialized) { return; }
            this.mTimer_TotalGameTime.Start();
            }


        /// <summary>
        /// Builds a start-game message with five entries in a fixed order: the start-game event,
        /// then meta entries for game language, OS language, OS version and build.
        /// </summary>
        private void StartGame()
            {
            if (!this.mInitialized) { return; }
            string config = "";
            config = "release";

            MagickaInfo mk = new MagickaInfo();
            // The collection takes the timestamp of the MagickaInfo that will hold it, so the
            // message and its entries carry one shared time.
            JSONDataCollection JSONmsg = new JSONDataCollection(mk.TimeStampString);
            JSONDataEntry msg = new JSONDataEntry();
            msg.Add(new JSONString(this.EVENT, this.START_GAME));
            JSONmsg.Add(msg);

            JSONDataEntry msg3 = new JSONDataEntry();
            msg3.Add(new JSONString(this.EVENT, this.META));
            msg3.Add(currentLanguage_Game);
            JSONmsg.Add(msg3);
            
            JSONDataEntry msg4 = new JSONDataEntry();
            msg4.Add(new JSONString(this.EVENT, this.META));
            msg4.Add(currentLanguage_OS);
            JSONmsg.Add(msg4);

            JSONDataEntry msg5 = new JSONDataEntry();
            msg5.Add(new JSONString(this.EVENT, this.META));
            msg5.Add(new JSONString(this.OS_VERSION, osVersion));
            JSONmsg.Add(msg5);

            JSONDataEntry msg2 = new JSONDataEntry();
            msg2.Add(new JSONString(this.EVENT, this.META));
            msg2.Add(new JSONString(this.BUILD, config));
            JSONmsg.Add(msg2);
            mk.Add(JSONmsg);
            AddPostData(mk);
            Flush();
            }

        /// <summary>
        /// Reports a finished level with its name and a play time in seconds that the caller
        /// supplies. The session timer is not touched.
        /// </summary>
        public void ExitToMenu(string lvlName, double playTimeSecs)
            {
            if (!this.mInitialized) { return; }
            MagickaInfo mk = new MagickaInfo();
            JSONDataCollection JSONmsg = new JSONDataCollection(mk.TimeStampString);
            JSONDataEntry msg = new JSONDataEntry();
            msg.Add(new JSONString(this.EVENT, this.LEVEL_PLAYED));
            msg.Add(new JSONString(this.LEVEL_NAME, lvlName));
            msg.Add(new JSONIntegral(this.SESSION_LENGTH, playTimeSecs));
            JSONmsg.Add(msg);
            mk.Add(JSONmsg);
            AddPostData(mk);
            Flush();
            }

        /// <summary>
        /// Reports a level start. Network is online or offline depending on the flag, mode is the
        /// caller's game type, and players is the count as text; for example, online with 2 players
        /// sends network "online" and players "2".
        /// </summary>
        public void StartLevel(string gameType, bool online, int nrOfPlayers)
            {
            if (!this.mInitialized) { return; }
            string mode = "";
            this.mOnline = online;
            if (online)
                {
                mode = this.ONLINE;
                }
            else { mode = this.OFFLINE; }

            MagickaInfo mk = new MagickaInfo();
            JSONDataCollection JSONmsg = new JSONDataCollection(mk.TimeStampString);
            JSONDataEntry msg = new JSONDataEntry();
            msg.Add(new JSONString(this.EVENT, this.GAME_MODE));
            msg.Add(new JSONString(this.NETWORK, mode));
            msg.Add(new JSONString(this.MODE, gameType));
            msg.Add(new JSONString(this.PLAYERS, nrOfPlayers.ToString()));
            JSONmsg.Add(msg);
            mk.Add(JSONmsg);
            AddPostData(mk);
            Flush();
            }

        /// <summary>
        /// Reports a promotion click, with the given URL sent as the value.
        /// </summary>
        public void PromotionClicked(string url)
            {
            if (!this.mInitialized) { return; }
            MagickaInfo mk = new MagickaInfo();
            JSONDataCollection JSONmsg = new JSONDataCollection(mk.TimeStampString);
            JSONDataEntry msg = new JSONDataEntry();
            msg.Add(new JSONString(this.EVENT, this.PROMOTION_CLICK));
            msg.Add(new JSONString(this.VALUE, url));
            JSONmsg.Add(msg);
            mk.Add(JSONmsg);
            AddPostData(mk);
            Flush();
            }

        /// <summary>
        /// Static, so it can run before Initialize. Each call replaces the stored entry, and only
        /// messages built afterwards by StartGame carry the new value.
        /// </summary>
        public static void SetLanguage(string lang, bool os)
            {
            if (os)
                { currentLanguage_OS = new JSONString(OS_LANGUAGE, lang); }
            else
                { currentLanguage_Game = new JSONString(GAME_LANGUAGE, lang); }
            }


        public void ExitGame()
            {
            if (!this.mInitialized) { return; }
            // The timer is stopped before Duration is read, so the exit-game length covers the
            // session up to this call.
            this.mTimer_TotalGameTime.Stop();
            MagickaInfo mk = new MagickaInfo();
            JSONDataCollection JSONmsg = new JSONDataCollection(mk.TimeStampString);
            JSONDataEntry msg = new JSONDataEntry();
            msg.Add(new JSONString(this.EVENT, this.EXIT_GAME));
            msg.Add(new JSONIntegral(this.SESSION_LENGTH, this.mTimer_TotalGameTime.Duration));
            JSONmsg.Add(msg);
            mk.Add(JSONmsg);
            AddPostData(mk);
            Flush();
            }

        void AddPostData(MagickaInfo message)
            {
            // Callers must run Initialize first. Before that the list is null. The list is locked
            // as FlushThread locks it, so a message is never added while a body is being built.
            lock (this.mPostData)
                {
                mPostData.Add(message);
                }
            }

        void Flush()
            {
            if (!this.mInitialized) { return; }
            // An empty queue posts nothing. Otherwise each call starts a new named thread, so
            // several flushes can overlap; the lock in FlushThread keeps them from sending the
            // same message twice.
            if (this.mPostData.Count <= 0) { return; }
            Thread t = new Thread(new ThreadStart(this.FlushThread))
                {
                Name = "Flush tracking data"
                };
            t.Start();
            }

        void FlushThread()
            {
            string postData = "";
            System.IO.Stream resStream = null;
            WebResponse response = null;
            System.IO.StreamReader strRdr = null;
            try
                {
                // The queue is locked while the body is built and its messages are taken out of it,
                // so each message gets one send attempt, whether or not the post succeeds: a flush
                // running at the same time does not send it again, and a message added during the
                // post waits for the next flush. It is locked on the list object itself.
                lock (this.mPostData)
                    {
                    // Builds the body with one message per line and a comma after every message
                    // except the last. For queued messages A, B and C the body becomes
                    // "\nA,\nB,\nC", and the closing newline is added after the lock.
                    foreach (MagickaInfo m in this.mPostData)
                        {
                        // The last message is found by comparing each element with the list's
                        // final element.
                        if (m == this.mPostData[mPostData.Count - 1])
                            {
                            postData = String.Format("{0}\n{1}", postData, m.ToString());
                            }
                        else
                            {
                            postData = String.Format("{0}\n{1},", postData, m.ToString());
                            }
                        }
                    this.mPostData.Clear();
                    }
                // Another flush took the queued messages first, so there is nothing to post.
                if (postData.Length == 0) { return; }
                // A trailing newline closes the body.
                postData = String.Format("{0}\n", postData);

                WebRequest req = WebRequest.Create(PARADOX_URI);

                req.Method = "POST";

                // ContentLength is taken from the UTF-8 byte count rather than the character
                // count, so it stays correct when the body contains multi-byte characters.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(postData);
                req.ContentType = CONTENT_TYPE;
                req.ContentLength = bytes.Length;
                // The request stream is closed after writing so the body is complete before
                // GetResponse is called.
                resStream = req.GetRequestStream();
                resStream.Write(bytes, 0, bytes.Length);
                resStream.Close();

                // read response
                response = req.GetResponse();
                resStream = response.GetResponseStream();
                // read response as text
                strRdr = new System.IO.StreamReader(resStream);
                // The response text is read to the end and discarded, so the result of the post is
                // never checked.
                strRdr.ReadToEnd();
                }
            catch (Exception)
                {
                }
            finally
                {
                // Any exception from building, sending or reading is swallowed, so the messages of
                // a failed post are lost. Whichever way the try block ended, the handles opened so
                // far are closed here.
                if (strRdr != null) { strRdr.Close(); }
                if (resStream != null) { resStream.Close(); }
                if (response != null) { response.Close(); }
                }
            }
    }
}
