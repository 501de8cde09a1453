/*
 * Packs values into a byte array most-significant bit first and unpacks them in the same order,
 * with Base64 helpers for turning a Serializable object into text and back. Writer keeps a growing
 * buffer plus one partly filled byte, and whole-byte writes first pad that byte with zero bits and
 * flush it. Reader mirrors this by skipping the unread rest of a partly read byte before any
 * whole-byte read. A Restore must therefore make exactly the same sequence of calls, with the same
 * sizes, as the Serialize that produced the data.
 */
using System;
using System.Linq;

//
// A simple bit storage handler class for storing and retrieving byte arrays/integers/bit arrays (1-64 bits)
//

public class BitStore {
    private int idx;
    private byte[] storage;

    /// <summary>
    /// Writer is nested inside BitStore, so it can set the enclosing class's private idx and
    /// storage fields on itself.
    /// </summary>
    public class Writer : BitStore {
        /// <summary>
        /// Holds bits that do not yet make a whole byte, filled from the high end. extraBitCount
        /// says how many of the top bits are in use, and stays between 0 and 7 between calls.
        /// </summary>
        private byte extraBits;
        private int extraBitCount;

        public Writer(int capacity = 1024) {
            idx = 0;
            storage = new byte[capacity];
            extraBitCount = 0;
            extraBits = 0;
        }

        void IncreaseCapacityToAtLeast(int minCap) {
            if (storage.Length > minCap) return;

            // Growth at least doubles the length: 1024 bytes needing 1030 become 2048, while one
            // large write can jump straight to minCap.
            var newCap = System.Math.Max(storage.Length * 2, minCap);

            var newStorage = new byte[newCap];
            storage.CopyTo(newStorage, 0);
            storage = newStorage;
        }
        void FlushExtraBits() {
            if (extraBitCount > 0) {
                IncreaseCapacityToAtLeast(idx + 1);
                storage[idx++] = extraBits;
                extraBitCount = 0;
                extraBits = 0;
            }
        }

        public void WriteBytes(byte[] data) {
            FlushExtraBits();
            IncreaseCapacityToAtLeast(idx + data.Length);
            data.CopyTo(storage, idx);
            idx += data.Length;
        }
        /// <summary>
        /// Writes big-endian, so 0x1234 with size 2 stores 0x12 then 0x34. Sizes outside 1 to 8
        /// write nothing, and the pending partial byte is not flushed either.
        /// </summary>
        public void WriteByteAlignedInteger(UInt64 val, int sizeInBytes) {
            if (sizeInBytes > 8 || sizeInBytes <= 0) return;
            FlushExtraBits();
            IncreaseCapacityToAtLeast(idx + sizeInBytes);

            while (sizeInBytes > 1) {
                int shiftAmount = (sizeInBytes * 8) - 8;
                storage[idx++] = (byte)((val >> shiftAmount) & 0xFF);
                --sizeInBytes;
            }
            storage[idx++] = (byte)(val & 0xFF);
        }
        public void WriteBits(UInt64 val, int bitCount) {
            if (bitCount < 64) {
                // Moves the value's low bitCount bits to the top of val, so each pass takes the
                // next bits from bit 63 down. For example, 0b101 with 3 bits becomes 101 followed
                // by 61 zeros.
                val <<= 64 - bitCount;
            }
            while (bitCount > 0) {
                // "+" binds tighter than ">>", so this shifts by 56 + extraBitCount, lining the
                // next bits up just below those already held; the byte cast drops everything
                // above. With 3 bits held and val topped by 11, this yields 0b00011000.
                var bits = (byte)(val >> 56 + extraBitCount);
                extraBits |= bits;

                var remainder = 8 - extraBitCount;
                var amountToWrite = System.Math.Min(bitCount, remainder);
                val <<= amountToWrite;
                bitCount -= amountToWrite;

                extraBitCount += amountToWrite;
                // A full byte goes straight into storage, while a partial one stays in extraBits
                // for the next call.
                if (extraBitCount == 8) {
                    FlushExtraBits();
                }
            }
        }

        public byte[] ToByteArray() {
            // The pending partial byte is added as a last byte with zero low bits, but it is not
            // flushed, so writing can continue afterwards.
            var bytes = new byte[idx + (extraBitCount <= 0 ? 0 : 1)];
            Array.Copy(storage, bytes, idx);
            if (extraBitCount > 0) {
                bytes[idx] = extraBits;
            }
            return bytes;
        }
    }

    public class Reader : BitStore{
        /// <summary>
        /// Counts the bits already consumed from storage[idx], from the high end; 0 means idx sits
        /// on a fresh byte.
        /// </summary>
        private int extraBitsRead;

        public Reader(byte[] input) {
            idx = 0;
            // Keeps the caller's array itself and reads it in place rather than copying it.
            storage = input;
            extraBitsRead = 0;
        }

        /// <summary>
        /// Skips the unread rest of a partly read byte, which matches the zero padding the writer
        /// adds when it flushes.
        /// </summary>
        void AlignToNextByte() {
            if (extraBitsRead != 0) {
                ++idx;
                extraBitsRead = 0;
            }
        }

        public byte[] ReadBytes(int count) {
            AlignToNextByte();
            var bytes = new byte[count];
            Array.Copy(storage, idx, bytes, 0, count);
            idx += count;

            return bytes;
        }
        public UInt64 ReadByteAlignedInteger(int sizeInBytes) {
            AlignToNextByte();
            UInt64 val = 0;
            while (sizeInBytes > 0) {
                val <<= 8;
                val |= storage[idx++];
                --sizeInBytes;
            }
            return val;
        }
        public UInt64 ReadBits(int bitCount) {
            UInt64 val = 0;
            while (bitCount > 0) {
                var remainder = 8 - extraBitsRead;
                var amountToRead = System.Math.Min(bitCount, remainder);
                val <<= amountToRead;
                // Takes amountToRead bits from the unread part of the current byte. Reading 3 then
                // 2 bits from 0b10111000 gives 0b101 (byte >> 5, masked with 0x07) and then 0b11
                // (byte >> 3, masked with 0x03).
                val |= (uint)( (storage[idx] >> (remainder - amountToRead)) & (0xFF >> (8 - amountToRead)) );
                bitCount -= amountToRead;

                extraBitsRead += amountToRead;
                if(extraBitsRead == 8) {
                    AlignToNextByte();
                }
            }
            return val;
        }
    }

    /// <summary>
    /// Restore must read the same fields, in the same order and widths, that Serialize writes,
    /// because the stream holds no field markers or lengths.
    /// </summary>
    public interface Serializable {
        void Serialize(Writer writer);
        void Restore(Reader reader);
    }

    public static class Utility {
        public static string SerializeToString(Serializable obj) {
            // 4096 is only the starting capacity, and the writer grows as needed.
            var bits = new BitStore.Writer(4096);
            obj.Serialize(bits);

            var bytes = bits.ToByteArray();
            return Convert.ToBase64String(bytes);
        }
        public static void RestoreFromString(Serializable obj, string str) {
            var inBytes = Convert.FromBase64String(str);
            var bits = new BitStore.Reader(inBytes);
            obj.Restore(bits);
        }
    }
}
