// Stand-in for Photon's wire protocol: length-prefixed frames of type-tagged values (client and server share it).
using System;
using System.IO;
using System.Text;
#if !PHOTON_SERVER
using UnityEngine;
#endif

namespace PhotonWire
{
    /// <summary>A frame is an int32 length and then its values: a count and each value as a tag byte
    /// and its data. Tags: 0 null, 1 int, 2 float, 3 bool, 4 string, 5 byte[], 6 object[],
    /// 7 Vector3, 8 Quaternion, 9 Vector2 (the last three only in the client).</summary>
    internal static class Wire
    {
        public static void Send(Stream stream, params object[] values)
        {
            byte[] body = Pack(values);
            lock (stream)
            {
                stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
                stream.Write(body, 0, body.Length);
                stream.Flush();
            }
        }

        /// <summary>The next frame's values, or null when the stream has ended.</summary>
        public static object[] Receive(Stream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null) return null;
            int length = BitConverter.ToInt32(head, 0);
            byte[] body = ReadExactly(stream, length);
            return body == null ? null : Unpack(body);
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int done = 0; done < count;)
            {
                int n;
                try { n = stream.Read(buffer, done, count - done); } catch (IOException) { return null; } catch (ObjectDisposedException) { return null; }
                if (n <= 0) return null;
                done += n;
            }
            return buffer;
        }

        public static byte[] Pack(object[] values)
        {
            var memory = new MemoryStream();
            using (var w = new BinaryWriter(memory, Encoding.UTF8)) Write(w, values);
            return memory.ToArray();
        }

        public static object[] Unpack(byte[] data)
        {
            using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8)) return (object[])Read(r);
        }

        static void Write(BinaryWriter w, object value)
        {
            switch (value)
            {
                case null: w.Write((byte)0); break;
                case int i: w.Write((byte)1); w.Write(i); break;
                case float f: w.Write((byte)2); w.Write(f); break;
                case bool b: w.Write((byte)3); w.Write(b); break;
                case string s: w.Write((byte)4); w.Write(s); break;
                case byte[] bytes: w.Write((byte)5); w.Write(bytes.Length); w.Write(bytes); break;
                case object[] list: w.Write((byte)6); w.Write(list.Length); foreach (var item in list) Write(w, item); break;
#if !PHOTON_SERVER
                case Vector3 v: w.Write((byte)7); w.Write(v.x); w.Write(v.y); w.Write(v.z); break;
                case Quaternion q: w.Write((byte)8); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); break;
                case Vector2 v2: w.Write((byte)9); w.Write(v2.x); w.Write(v2.y); break;
#endif
                default: throw new ArgumentException("Can't send a value of type " + value.GetType());
            }
        }

        static object Read(BinaryReader r)
        {
            byte tag = r.ReadByte();
            switch (tag)
            {
                case 0: return null;
                case 1: return r.ReadInt32();
                case 2: return r.ReadSingle();
                case 3: return r.ReadBoolean();
                case 4: return r.ReadString();
                case 5: return r.ReadBytes(r.ReadInt32());
                case 6:
                    var list = new object[r.ReadInt32()];
                    for (int i = 0; i < list.Length; i++) list[i] = Read(r);
                    return list;
#if !PHOTON_SERVER
                case 7: return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                case 8: return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                case 9: return new Vector2(r.ReadSingle(), r.ReadSingle());
#endif
                default: throw new InvalidDataException("Unknown value tag " + tag);
            }
        }
    }
}
