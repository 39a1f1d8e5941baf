/*
 * A growable-by-index byte builder and reader over one fixed 16384-byte array: Length marks how
 * much has been written and Position is a separate read/overwrite cursor. Push methods append at
 * Length and always write big-endian, whatever Order says. Pop methods read at Position and honor
 * Order, returning zero or an empty array when too few bytes remain. Put methods write at Position
 * in Order and stretch Length when they pass it. Reading back what was pushed therefore needs
 * Order left at big-endian, its default.
 */
using System;

namespace SolroMex.Common
{
    public class ByteBuffer
    {
        /// <summary>
        /// Fixed backing store; any write beyond index 16383 throws IndexOutOfRangeException rather
        /// than growing.
        /// </summary>
        private byte[] buffer;

        /// <summary>
        /// Holds the array most recently returned by ToByteArray; each call replaces it with a
        /// fresh copy.
        /// </summary>
        private byte[] outputArray;

        public ByteBuffer()
        {
            this.buffer = new byte[16384];
            // Initialize runs before Order is set, so the cursors start at zero and Order ends up
            // big-endian.
            this.Initialize();
            this.Order = ByteOrder.ByteOrder_BIG_ENDIAN;
        }

        public ByteOrder Order
        {
            get;
            set;
        }

        public int Length
        {
            get;
            private set;
        }

        public int Position
        {
            get;
            set;
        }

        /// <summary>
        /// Bytes written but not yet read, e.g. Length 10 and Position 4 give 6; negative if
        /// Position was set past Length.
        /// </summary>
        public int RemainLength
        {
            get
            {
                return this.Length - this.Position;
            }
        }

        /// <summary>
        /// Copies only the first Length bytes, so bytes left in storage beyond Length are never
        /// returned.
        /// </summary>
        public byte[] ToByteArray()
        {
            this.outputArray = new byte[this.Length];
            Array.Copy(this.buffer, 0, this.outputArray, 0, this.Length);
            return this.outputArray;
        }

        /// <summary>
        /// Ignores Length and Position and copies straight from storage, so start and dataSize are
        /// bounded only by the 16384-byte array.
        /// </summary>
        public byte[] ToByteArray(int start, int dataSize)
        {
            this.outputArray = new byte[dataSize];
            Array.Copy(this.buffer, start, this.outputArray, 0, dataSize);
            return this.outputArray;
        }

        /// <summary>
        /// Resetting both counters to zero makes the next push write from index 0 and the next pop
        /// read from index 0.
        /// </summary>
        public void Initialize()
        {
            this.buffer.Initialize();
            this.Length = 0;
            this.Position = 0;
        }

        /// <summary>
        /// Appends at Length and never moves Position.
        /// </summary>
        public void PushByte(byte by)
        {
            this.buffer[this.Length++] = by;
        }

        public void PushByteArray(byte[] ByteArray)
        {
            // Copies the whole array in one step; an array that would run past storage makes
            // CopyTo throw before Length changes.
            ByteArray.CopyTo(this.buffer, this.Length);
            this.Length += ByteArray.Length;
        }

        public void PushByteArray(byte[] ByteArray, int srcOffset, int byteCount)
        {
            // Rejects a source range that runs past the array before any byte is written.
            if (srcOffset + byteCount > ByteArray.Length)
            {
                throw new Exception("ByteArray 无足够的空间进行Push操作");
            }
            for (int i = srcOffset; i < srcOffset + byteCount; i++)
            {
                this.PushByte(ByteArray[i]);
            }
        }

        public void PushUInt16(ushort Num)
        {
            // High byte first, e.g. 0x1234 is stored as 0x12 then 0x34.
            this.buffer[this.Length++] = (byte)((Num & 65280) >> 8 & 255);
            this.buffer[this.Length++] = (byte)(Num & 255);
        }

        /// <summary>
        /// Always big-endian: 0x01020304 lands as 01 02 03 04 even when Order is little-endian.
        /// </summary>
        public void PushInt(uint Num)
        {
            this.buffer[this.Length++] = (byte)((Num & 4278190080u) >> 24 & 255u);
            this.buffer[this.Length++] = (byte)((Num & 16711680u) >> 16 & 255u);
            this.buffer[this.Length++] = (byte)((Num & 65280u) >> 8 & 255u);
            this.buffer[this.Length++] = (byte)(Num & 255u);
        }

        /// <summary>
        /// Writes only the low 32 bits, big-endian; PopLong reads the same 4 bytes back.
        /// </summary>
        public void PushLong(long Num)
        {
            this.buffer[this.Length++] = (byte)((Num & 4278190080L) >> 24 & 255L);
            this.buffer[this.Length++] = (byte)((Num & 16711680L) >> 16 & 255L);
            this.buffer[this.Length++] = (byte)((Num & 65280L) >> 8 & 255L);
            this.buffer[this.Length++] = (byte)(Num & 255L);
        }

        /// <summary>
        /// No check against Length, so reading past the written data returns whatever the storage
        /// holds there.
        /// </summary>
        public byte PopByte()
        {
            return this.buffer[this.Position++];
        }

        public ushort PopUInt16()
        {
            // Needs two unread bytes: with Position 3 and Length 5, 4 >= 5 is false and bytes 3
            // and 4 are read; with Length 4 it returns 0 and leaves Position unchanged.
            if (this.Position + 1 >= this.Length)
            {
                return 0;
            }
            switch (this.Order)
            {
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    {
                        // Big-endian: bytes 0x12, 0x34 give 0x1234; the little-endian branch below
                        // would give 0x3412.
                        ushort result = (ushort)(this.buffer[this.Position] << 8 | this.buffer[this.Position + 1]);
                        this.Position += 2;
                        return result;
                    }
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    {
                        ushort result = (ushort)(this.buffer[this.Position + 1] << 8 | this.buffer[this.Position]);
                        this.Position += 2;
                        return result;
                    }
            }
            // Reached only if Order is neither of the two handled values, again without moving
            // Position.
            return 0;
        }

        public uint PopUInt()
        {
            // Needs four unread bytes; otherwise 0 is returned and Position stays put, so a caller
            // cannot tell a short buffer from a stored zero.
            if (this.Position + 3 >= this.Length)
            {
                return 0u;
            }
            switch (this.Order)
            {
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    {
                        uint result = (uint)this.buffer[this.Position] << 24 | (uint)this.buffer[this.Position + 1] << 16 | (uint)this.buffer[this.Position + 2] << 8 | (uint)this.buffer[this.Position + 3];
                        this.Position += 4;
                        return result;
                    }
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    {
                        uint result = (uint)this.buffer[this.Position + 3] << 24 | (uint)this.buffer[this.Position + 2] << 16 | (uint)this.buffer[this.Position + 1] << 8 | (uint)this.buffer[this.Position];
                        this.Position += 4;
                        return result;
                    }
            }
            return 0u;
        }

        /// <summary>
        /// Reads a 4-byte field and zero-extends it, so 0xFFFFFFFF comes back as 4294967295, never
        /// as -1.
        /// </summary>
        public long PopLong()
        {
            if (this.Position + 3 >= this.Length)
            {
                return 0L;
            }
            switch (this.Order)
            {
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    {
                        uint result = (uint)this.buffer[this.Position] << 24 | (uint)this.buffer[this.Position + 1] << 16 | (uint)this.buffer[this.Position + 2] << 8 | (uint)this.buffer[this.Position + 3];
                        this.Position += 4;
                        return result;
                    }
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    {
                        uint result = (uint)this.buffer[this.Position + 3] << 24 | (uint)this.buffer[this.Position + 2] << 16 | (uint)this.buffer[this.Position + 1] << 8 | (uint)this.buffer[this.Position];
                        this.Position += 4;
                        return result;
                    }
            }
            return 0L;
        }

        public byte[] PopByteArray(int Length)
        {
            // A request longer than the unread data yields an empty array and leaves Position
            // unchanged.
            if (this.Position + Length > this.Length)
            {
                return new byte[0];
            }
            byte[] bytes = new byte[Length];
            Array.Copy(this.buffer, this.Position, bytes, 0, Length);
            this.Position += Length;
            return bytes;
        }

        /// <summary>
        /// Drains everything from Position to Length, leaving RemainLength at 0.
        /// </summary>
        public byte[] PopByteArray()
        {
            int remaining = this.Length - this.Position;
            if (remaining > 0)
            {
                byte[] bytes = new byte[remaining];
                Array.Copy(this.buffer, this.Position, bytes, 0, remaining);
                this.Position += remaining;
                return bytes;
            }
            return new byte[0];
        }

        /// <summary>
        /// Direct access to storage by absolute index, independent of Length and Position.
        /// </summary>
        public byte Get(long index)
        {
            return this.buffer[index];
        }

        /// <summary>
        /// Writes storage without touching Length, so a byte placed at or past Length is not
        /// included by ToByteArray.
        /// </summary>
        public void Put(long index, byte value)
        {
            this.buffer[index] = value;
        }

        /// <summary>
        /// Put methods overwrite at Position and extend Length only when they write past it, so
        /// rewriting a header at Position 0 keeps the rest of the message.
        /// </summary>
        public void PutByte(byte by)
        {
            this.buffer[this.Position++] = by;
            if (this.Position > this.Length)
            {
                this.Length = this.Position;
            }
        }

        public void PutUInt16(ushort Num)
        {
            // Example: 0x1234 at Position 0 writes 12 34 in big-endian and 34 12 in little-endian,
            // then Position is 2.
            switch (this.Order)
            {
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    this.buffer[this.Position++] = (byte)((Num & 65280) >> 8 & 255);
                    this.buffer[this.Position++] = (byte)(Num & 255);
                    break;
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    this.buffer[this.Position++] = (byte)(Num & 255);
                    this.buffer[this.Position++] = (byte)((Num & 65280) >> 8 & 255);
                    break;
            }
            // Length only grows: overwriting inside already written data keeps the bytes after
            // Position.
            if (this.Position > this.Length)
            {
                this.Length = this.Position;
            }
        }

        /// <summary>
        /// Unlike PushInt, this honors Order and writes at Position.
        /// </summary>
        public void PutInt(uint Num)
        {
            switch (this.Order)
            {
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    {
                        this.buffer[this.Position++] = (byte)((Num & 4278190080u) >> 24 & 255u);
                        this.buffer[this.Position++] = (byte)((Num & 16711680u) >> 16 & 255u);
                        this.buffer[this.Position++] = (byte)((Num & 65280u) >> 8 & 255u);
                        this.buffer[this.Position++] = (byte)(Num & 255u);
                        break;
                    }
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    {
                        this.buffer[this.Position++] = (byte)(Num & 255u);
                        this.buffer[this.Position++] = (byte)((Num & 65280u) >> 8 & 255u);
                        this.buffer[this.Position++] = (byte)((Num & 16711680u) >> 16 & 255u);
                        this.buffer[this.Position++] = (byte)((Num & 4278190080u) >> 24 & 255u);
                        break;
                    }
            }
            if (this.Position > this.Length)
            {
                this.Length = this.Position;
            }
        }

        /// <summary>
        /// Writes only the low 32 bits of Num, in Order; the upper half is dropped.
        /// </summary>
        public void PutLong(long Num)
        {
            switch (this.Order)
            {
                case ByteOrder.ByteOrder_LITTLE_ENDIAN:
                    this.buffer[this.Position++] = (byte)(Num & 255L);
                    this.buffer[this.Position++] = (byte)((Num & 65280L) >> 8 & 255L);
                    this.buffer[this.Position++] = (byte)((Num & 16711680L) >> 16 & 255L);
                    this.buffer[this.Position++] = (byte)((Num & 4278190080L) >> 24 & 255L);
                    break;
                case ByteOrder.ByteOrder_BIG_ENDIAN:
                    this.buffer[this.Position++] = (byte)((Num & 4278190080L) >> 24 & 255L);
                    this.buffer[this.Position++] = (byte)((Num & 16711680L) >> 16 & 255L);
                    this.buffer[this.Position++] = (byte)((Num & 65280L) >> 8 & 255L);
                    this.buffer[this.Position++] = (byte)(Num & 255L);
                    break;
            }
            if (this.Position > this.Length)
            {
                this.Length = this.Position;
            }
        }

        /// <summary>
        /// The range check runs first, so a bad range writes nothing; each byte then goes through
        /// PutByte, which keeps Length current.
        /// </summary>
        public void PutByteArray(byte[] ByteArray, int srcOffset, int byteCount)
        {
            if (srcOffset + byteCount > ByteArray.Length)
            {
                throw new Exception("ByteArray 无足够的空间进行Push操作");
            }
            for (int i = srcOffset; i < srcOffset + byteCount; i++)
            {
                this.PutByte(ByteArray[i]);
            }
        }

        /// <summary>
        /// Byte-by-byte through PutByte, so Position advances by the array's length and Length
        /// grows if needed.
        /// </summary>
        public void PutByteArray(byte[] ByteArray)
        {
            for (int i = 0; i < ByteArray.Length; i++)
            {
                this.PutByte(ByteArray[i]);
            }
        }

        /// <summary>
        /// Each element takes four bytes in Order, so n values advance Position by 4n.
        /// </summary>
        public void PutIntArray(uint[] Array)
        {
            for (int i = 0; i < Array.Length; i++)
            {
                this.PutInt(Array[i]);
            }
        }
    }
}
