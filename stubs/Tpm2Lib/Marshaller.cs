// Stand-in for Tpm2Lib's Marshaller: reads and writes the TPM wire format (big-endian, sized
// buffers with a 2-byte length). Only the members the collector (Validation.Collector) calls are public.
using System.Buffers.Binary;

namespace Tpm2Lib
{
    public class Marshaller
    {
        private readonly MemoryStream _stream;

        public Marshaller()
        {
            _stream = new MemoryStream();
        }

        public Marshaller(byte[] data, DataRepresentation representation = DataRepresentation.Tpm)
        {
            _stream = new MemoryStream(data, false);
        }

        public void Put(int value, string name) => PutUInt((uint)value);

        public void Put(byte[] value, string name) => _stream.Write(value);

        public byte[] GetBytes() => _stream.ToArray();

        /// <summary>Reads an int, or an Attest as TPM2_Certify returns it.</summary>
        public T Get<T>()
        {
            // Only int and Attest can be read; any other type throws NotSupportedException,
            // whereas Tpm2Lib's Marshaller reads every TPM type.
            if (typeof(T) == typeof(int)) return (T)(object)(int)GetUInt();
            if (typeof(T) == typeof(Attest)) return (T)(object)Attest.FromTpm(this);
            throw new NotSupportedException(typeof(T).Name);
        }

        public T[] GetArray<T>(int count)
        {
            if (typeof(T) != typeof(byte)) throw new NotSupportedException(typeof(T).Name);
            return (T[])(object)Read(count);
        }

        internal void PutUShort(ushort v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16BigEndian(b, v); _stream.Write(b); }
        internal void PutUInt(uint v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32BigEndian(b, v); _stream.Write(b); }
        internal void PutULong(ulong v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteUInt64BigEndian(b, v); _stream.Write(b); }
        internal void PutByte(byte v) => _stream.WriteByte(v);
        internal void Put2B(byte[] v) { v ??= Array.Empty<byte>(); PutUShort((ushort)v.Length); _stream.Write(v); }
        internal void PutStruct(object s) => ((TpmStructureBase)s).ToTpm(this);

        internal ushort GetUShort() => BinaryPrimitives.ReadUInt16BigEndian(Read(2));
        internal uint GetUInt() => BinaryPrimitives.ReadUInt32BigEndian(Read(4));
        internal ulong GetULong() => BinaryPrimitives.ReadUInt64BigEndian(Read(8));
        internal byte GetByte() => Read(1)[0];
        internal byte[] Get2B() => Read(GetUShort());

        internal byte[] Read(int count)
        {
            if (count < 0 || count > _stream.Length - _stream.Position)
            {
                throw new TpmException($"Marshaller: {count} bytes requested, {_stream.Length - _stream.Position} left");
            }
            var buffer = new byte[count];
            _stream.ReadExactly(buffer);
            return buffer;
        }
    }
}
