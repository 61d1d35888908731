/*
 * Small value types wrap native handles and identifiers so managed code can hold them without
 * pointers: a request pointer, an integer query handle, a 64-bit ID and a server address. The two
 * handle types expose a validity test against their sentinel, and the others expose plain
 * accessors over their fields. The handle constructors are internal, so only code in this assembly
 * creates handles from native values.
 */
using System;
using System.Runtime.InteropServices;

namespace SteamWrapper
{
    public struct ServerListRequest
    {
        /// <summary>
        /// Opaque native pointer; this struct never dereferences it and only compares it with null.
        /// </summary>
        internal unsafe void* mValue;

        internal unsafe ServerListRequest(void* iValue)
        {
            this.mValue = iValue;
        }

        /// <summary>
        /// A default-constructed request has a null pointer, so it reports invalid.
        /// </summary>
        public unsafe bool Valid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.mValue != null;
            }
        }
    }

    public struct ServerQuery
    {
        internal int mValue;

        internal ServerQuery(int iValue)
        {
            this.mValue = iValue;
        }

        public Boolean Valid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The platform's invalid query handle has all bits set; zero is a valid handle.
                return this.mValue != -1;
            }
        }
    }

    public partial struct SteamID
    {
        internal ulong value;

        public SteamID(ulong iSteamID)
        {
            this.value = iSteamID;
        }

        public UInt64 AsUInt64
        {
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// Equality compares only the raw 64-bit value, so two IDs built from the same number are
        /// equal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(SteamID a, SteamID b)
        {
            return a.value == b.value;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(SteamID a, SteamID b)
        {
            return a.value != b.value;
        }
    }

    public partial struct ServerNetAddress
    {
        /// <summary>
        /// Ports and IP are held as plain integers, and the setters store values unchanged with no
        /// range check or byte-order conversion.
        /// </summary>
        private ushort mConnectionPort;
        private ushort mQueryPort;
        private UInt32 mIP;


        public UInt16 GetQueryPort() 
        {
            return this.mQueryPort;
        }

        public void SetQueryPort(UInt16 usPort)
        {
            this.mQueryPort = usPort;
        }

        public UInt16 GetConnectionPort()
        {
	        return this.mConnectionPort;
        }

        public void SetConnectionPort(UInt16 usPort)
        {
	        this.mConnectionPort = usPort;
        }

        public UInt32 GetIP()
        {
	        return this.mIP;
        }

        public void SetIP(UInt32 usIP)
        {
	        this.mIP = usIP;
        }
    }
}
