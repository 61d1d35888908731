/*
 * Builds a managed server-browser entry from a native record by reading each field at a fixed byte
 * offset, and pools these entries by server ID. GetInstance is the only entry point: it reads the
 * ID at offset 364, then either builds a new object or reuses the pooled one and overwrites all of
 * its fields through Set. A caller that holds an earlier result for the same server therefore sees
 * it change on the next lookup. The pool is a static dictionary that only grows, because no code
 * removes entries.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace SteamWrapper
{
    public class GameServerItem
    {
        public string m_Name;
        public ServerNetAddress m_NetAdr;
        public int m_Ping;
        public bool m_HadSuccessfulResponse;
        public bool m_DoNotRefresh;
        public String m_GameDir;
        public String m_Map;
        public String m_GameDescription;
        public uint m_AppID;
        public int m_Players;
        public int m_MaxPlayers;
        public int m_BotPlayers;
        public bool m_Password;
        public bool m_Secure;
        public uint m_TimeLastPlayed;
        public int m_ServerVersion;
        public String GameTags;
        public SteamID ServerID;

        private unsafe GameServerItem(gameserveritem_t* iBase)
        {
            Set(iBase);
        }

        /// <summary>
        /// Set rewrites every field, so a reused object is fully refreshed rather than merged.
        /// Strings are read as null-terminated ANSI text from fixed inline buffers: game dir at 14,
        /// map at 46, description at 78 and tags at 236.
        /// </summary>
        private unsafe void Set(gameserveritem_t* iBase)
        {
            // The name comes from the pointer that GlobalFunctions.GetName returns, not from a
            // fixed offset.
            IntPtr lName = new IntPtr((void*)GlobalFunctions.GetName(iBase));
            m_Name = Marshal.PtrToStringAnsi(lName);
            ServerNetAddress lNetAdr = new ServerNetAddress(*(servernetadr_t*)((byte*)iBase + 0));
            m_NetAdr = lNetAdr;
            m_Ping = *(int*)((byte*)iBase + 8);
            // A single byte becomes a bool by testing it for non-zero.
            m_HadSuccessfulResponse = *(byte*)((byte*)iBase + 12) != 0;
            m_DoNotRefresh = *(byte*)((byte*)iBase + 13) != 0;
            IntPtr lGameDir = new IntPtr((gameserveritem_t*)((byte*)iBase + 14));
            m_GameDir = Marshal.PtrToStringAnsi(lGameDir);
            IntPtr lMap = new IntPtr((gameserveritem_t*)((byte*)iBase + 46));
            m_Map = Marshal.PtrToStringAnsi(lMap);
            IntPtr lGameDescription = new IntPtr((gameserveritem_t*)((byte*)iBase + 78));
            m_GameDescription = Marshal.PtrToStringAnsi(lGameDescription);
            m_AppID = (uint)(*(int*)((byte*)iBase + 144));
            m_Players = *(int*)((byte*)iBase + 148);
            m_MaxPlayers = *(int*)((byte*)iBase + 152);
            m_BotPlayers = *(int*)((byte*)iBase + 156);
            m_Password = *(byte*)((byte*)iBase + 160) != 0;
            m_Secure = *(byte*)((byte*)iBase + 161) != 0;
            m_TimeLastPlayed = (uint)(*(int*)((byte*)iBase + 164));
            m_ServerVersion = *(int*)((byte*)iBase + 168);
            IntPtr lGameTags = new IntPtr((gameserveritem_t*)((byte*)iBase + 236));
            GameTags = Marshal.PtrToStringAnsi(lGameTags);
            SteamID lServerID = new SteamID(*(CSteamID*)((byte*)iBase + 364));
            ServerID = lServerID;
        }

        /// <summary>
        /// Keyed by the raw 64-bit server ID and static, so every lookup shares it.
        /// </summary>
        private static Dictionary<ulong, GameServerItem> sInstances = new Dictionary<ulong, GameServerItem>();

        /// <summary>
        /// Returns the pooled entry for this server ID, refreshing it in place; a server with no ID
        /// yet (zero) gets an object of its own.
        /// </summary>
        internal unsafe static GameServerItem GetInstance(gameserveritem_t* iBase)
        {
            GameServerItem lInstance;
            // ID zero bypasses the pool, so each such call returns a fresh object and servers
            // without an ID never overwrite each other.
            if (GlobalFunctions.GetInternalValue((CSteamID*)((byte*)iBase + 364)) == 0)
            {
                return new GameServerItem(iBase);
            }
            if(!sInstances.TryGetValue(GlobalFunctions.GetInternalValue((CSteamID*)((byte*)iBase + 364)), out lInstance))
            {
                lInstance = new GameServerItem(iBase);
                sInstances.Add(GlobalFunctions.GetInternalValue((CSteamID*)((byte*)iBase + 364)), lInstance);
            }
            else
            {
                lInstance.Set(iBase);
            }
            return lInstance;
        }
    }
}
