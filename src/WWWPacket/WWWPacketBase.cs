/*
 * Abstract base whose Call casts the instance to T and passes it to func.
 */
using System;

namespace WWWPacket
{
    public abstract class WWWPacketBase
    {
        protected WWWPacketBase()
        {
        }

        public void Call<T>(Action<T> func) where T : WWWPacketBase
        {
            func((T) this);
        }
    }
}
