/*
 * Writes an object graph to a stream in a compact binary layout and rebuilds it by reflection. The
 * public Serialize writes a header of version and type name, then dispatches on the runtime type:
 * primitives, DateTime, strings, some arrays, ArrayList and three System.Drawing structs are
 * written directly, and other objects as their BinSerializable members sorted by Order.
 * Deserialize reads the header, resolves the type and walks the same dispatch, using each member's
 * declared type to know what comes next, so writer and reader must see the same members in the
 * same order. The stream sits in a field only during one public call.
 */
using System;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace AirCalc
{
    /// <summary>
    /// Serializzatore binario
    /// </summary>
    public class BinarySerializer
    {
        /// <summary>
        /// Two-byte markers that precede each ArrayList element: CHANGETYPE is followed by the
        /// element's type name, and SAMETYPE means the previous element's type applies again.
        /// </summary>
        private const ushort ARRAY_DELIMITER_CHANGETYPE = 0xffff;
        private const ushort ARRAY_DELIMITER_SAMETYPE = 0x7fff;
        /// <summary>
        /// Eight-byte marker written in place of a null member whose type is not string; the reader
        /// peeks for it before reading any Object-kind value.
        /// </summary>
        private const long NULLDATA = 47944423863331413L;
        /// <summary>
        /// Set by the public Serialize and Deserialize for the length of the call and used by every
        /// private helper; it is set back to null when the call completes.
        /// </summary>
        private Stream m_FileStream;
        /// <summary>
        /// Assembly in which the root type was found; ReadArrayList looks up element type names
        /// here first.
        /// </summary>
        private Assembly m_assembly;

        /// <summary>
        /// Inizializza una nuova istanza della classe BinarySerializer.
        /// </summary>
        public BinarySerializer()
        {

        }

        /// <summary>
        /// Deserializza
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>Object</returns>
        public object Deserialize(Stream fs)
        {
            object retVal;
            this.m_FileStream = fs;
            // The first string is the FileVersion written by Serialize; it is read only to move
            // past it and is not checked.
            this.ReadStringBSTR(fs);
            string typeName= this.ReadStringBSTR(fs);
            // Assemblies are tried in turn: the entry assembly, the one that called this method,
            // then the one named RalroVio; the first that knows the full name wins.
            Assembly assembly = Assembly.GetEntryAssembly();
            Type t= assembly.GetType(typeName);
            if(t==null)
            {
                assembly = Assembly.GetCallingAssembly();
                t= assembly.GetType(typeName);
                if(t==null)
                {
                    assembly= Assembly.LoadWithPartialName("RalroVio");
                    // Without that assembly t stays null, and Deserialize(t) throws a SerializeException.
                    if(assembly!=null) t= assembly.GetType(typeName);
                }
            }
            // Kept so that ReadArrayList resolves element types in the same assembly; it stays set
            // after the call.
            this.m_assembly=assembly;

            // The private overload reads the body according to t, so the stream must be positioned
            // right after the header.
            retVal=this.Deserialize(t);
            this.m_FileStream=null;
            return retVal;
        }

        /// <summary>
        /// Clona
        /// </summary>
        /// <param name="source">source</param>
        /// <returns>Object</returns>
        public static object Copy(object source)
        {
            object retVal;
            // Deep copy by a round trip through memory: only the directly handled types and
            // members carrying BinSerializable are carried over, and the source type must be
            // resolvable by Deserialize's assembly lookup.
            BinarySerializer serializer = new BinarySerializer();
            System.IO.MemoryStream mStr = new MemoryStream();

            serializer.Serialize(mStr, source);
            mStr.Flush();
            
            // Rewind so the reader starts at the header just written.
            mStr.Position = 0;
            retVal = serializer.Deserialize(mStr);
            mStr.Close();
            return retVal;
        }


        /// <summary>
        /// Serializza
        /// </summary>
        /// <param name="fs">File di output</param>
        /// <param name="data">data</param>
        public void Serialize(Stream fs, object data)
        {
            object [] ca;
            string strVersion;
            // A null root writes nothing at all, not even the header.
            if (data == null) return;
            m_FileStream = fs;
            Type mytype = data.GetType();
            //inizio a scrivere versione e tipo
            ca = mytype.GetCustomAttributes(typeof(FileVersion), true);
            // Only the first FileVersion is used even though the attribute allows several; with
            // none, an empty string (two zero bytes) takes its place.
            if (ca.Length > 0)
            {
                strVersion = ((FileVersion)ca[0]).Version;
                WriteStringBSTR(fs, strVersion);
            }
            else
                WriteStringBSTR(fs, "");
            //scrivo tipo
            WriteStringBSTR(fs, mytype.FullName);
            // The body follows the header, and its layout depends entirely on the runtime type.
            Serialize(data);
            this.m_FileStream = null;
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="data">data</param>
        private void Serialize(object data)
        {
            // An enum reports its underlying type code, so an enum value is written as its plain
            // integer, and DeserializeMembers turns it back with Enum.ToObject. Char, Decimal and
            // DBNull reach the default case and throw.
            switch (Type.GetTypeCode(data.GetType()))
            {
                case TypeCode.String:
                    this.WriteStringBSTR(m_FileStream, (string)data);
                    break;
                case TypeCode.Byte:
                    // One byte is written: the value is widened to short and only the first of its
                    // two bytes is kept, which with BitConverter's little-endian order on common
                    // machines is the low byte, that is, the byte itself.
                    this.m_FileStream.Write(BitConverter.GetBytes((short)((byte)data)), 0, 1);
                    break;
                case TypeCode.SByte:
                    // The same approach for sbyte: -1 widens to 0xFFFF, the first byte 0xFF is
                    // written, and Deserialize casts it back to sbyte -1.
                    this.m_FileStream.Write(BitConverter.GetBytes((short)((sbyte)data)), 0, 1);
                    break;
                case TypeCode.Int16:
                    this.m_FileStream.Write(BitConverter.GetBytes((Int16)data), 0, 2);
                    break;
                case TypeCode.UInt16:
                    this.m_FileStream.Write(BitConverter.GetBytes((UInt16)data), 0, 2);
                    break;
                case TypeCode.Int32:
                    this.m_FileStream.Write(BitConverter.GetBytes((Int32)data), 0, 4);
                    break;
                case TypeCode.UInt32:
                    this.m_FileStream.Write(BitConverter.GetBytes((UInt32)data), 0, 4);
                    break;
                case TypeCode.Int64:
                    this.m_FileStream.Write(BitConverter.GetBytes((Int64)data), 0, 8);
                    break;
                case TypeCode.UInt64:
                    this.m_FileStream.Write(BitConverter.GetBytes((UInt64)data), 0, 8);
                    break;
                case TypeCode.Single:
                    this.m_FileStream.Write(BitConverter.GetBytes((float)data), 0, 4);
                    break;
                case TypeCode.Double:
                    this.m_FileStream.Write(BitConverter.GetBytes((Double)data), 0, 8);
                    break;
                case TypeCode.Boolean:
                    // BitConverter gives one byte for bool: 1 for true, 0 for false.
                    this.m_FileStream.Write(BitConverter.GetBytes((bool)data), 0, 1);
                    break;
                case TypeCode.DateTime:
                    this.WriteDateTime(this.m_FileStream, (DateTime)data);
                    break;
                case TypeCode.Object:
                    // Types are matched by full name; any object not listed here falls through to
                    // SerializeMembers.
                    if (data.GetType().FullName == "System.Collections.ArrayList")
                        this.WriteArrayList(this.m_FileStream, (ArrayList)data);
                    else if (data.GetType().FullName == "System.String[]")
                        this.WriteStringArray(this.m_FileStream, (string[])data);
                    else if(data.GetType().FullName == "System.Byte[]")
                        this.WriteByteArray(this.m_FileStream, (byte[])data);
                    else if (data.GetType().FullName == "System.Single[]")
                        this.WriteSingleArray(this.m_FileStream, (float[])data);
                    else if (data.GetType().FullName == "System.Double[]")
                        this.WriteDoubleArray(this.m_FileStream, (double[])data);
                    else if (data.GetType().FullName == "System.Drawing.Point[]")
                        this.WritePointsArray(this.m_FileStream, (Point[])data);
                    else if (data.GetType().FullName == "System.Drawing.Point")
                    {
                        // Point and Size are written as two 4-byte ints, X then Y and Width then
                        // Height, with no marker: 8 bytes each.
                        this.m_FileStream.Write(BitConverter.GetBytes(((Point)data).X), 0, 4);
                        this.m_FileStream.Write(BitConverter.GetBytes(((Point)data).Y), 0, 4);
                    }
                    else if (data.GetType().FullName == "System.Drawing.Size")
                    {
                        this.m_FileStream.Write(BitConverter.GetBytes(((Size)data).Width), 0, 4);
                        this.m_FileStream.Write(BitConverter.GetBytes(((Size)data).Height), 0, 4);
                    }
                    else if (data.GetType().FullName == "System.Drawing.Color")
                    {
                        // Color is stored as four bytes in R, G, B, A order; its name and
                        // known-color identity are not kept.
                        this.m_FileStream.WriteByte(((Color)data).R);
                        this.m_FileStream.WriteByte(((Color)data).G);
                        this.m_FileStream.WriteByte(((Color)data).B);
                        this.m_FileStream.WriteByte(((Color)data).A);
                    }
                    else this.SerializeMembers(data);
                    break;
                default:
                    throw(new SerializeException("Non prevista la serializzazione di questo tipo di oggetto (" + Type.GetTypeCode(data.GetType()).ToString() + ")"));
            }
        }

        /// <summary>
        /// SerializeNull
        /// </summary>
        /// <param name="data">data</param>
        private void SerializeNull(object data)
        {
            // Always the same 8 bytes, whatever data holds; the argument is not read.
            this.m_FileStream.Write(BitConverter.GetBytes(NULLDATA), 0, 8);
        }

        /// <summary>
        /// SerializeMembers
        /// </summary>
        /// <param name="data">data</param>
        private void SerializeMembers(object data)
        {
            FieldInfo fi;
            PropertyInfo pi;
            object fieldValue=null;
            BinSerializable binatt;
            // Keyed by Order; two marked members with the same Order make Hashtable.Add throw
            // ArgumentException.
            Hashtable membermap = new Hashtable();
            // GetMembers without binding flags returns only public members, so a non-public field
            // is not written even when marked.
            foreach (MemberInfo mi in data.GetType().GetMembers())
            {
                if (mi.MemberType == MemberTypes.Property || mi.MemberType == MemberTypes.Field)
                    if (mi.GetCustomAttributes(typeof(BinSerializable), true).Length > 0)
                    {
                        // When a member carries several BinSerializable attributes, only the first
                        // one returned is used.
                        binatt = (BinSerializable)mi.GetCustomAttributes(typeof(BinSerializable), true)[0];
                        membermap.Add(binatt.Order, mi);
                    }
            }
            MemberInfo[] members = new MemberInfo[membermap.Count];
            int[] orderarray = new int[membermap.Count];
            membermap.Values.CopyTo(members, 0);
            membermap.Keys.CopyTo(orderarray, 0);
            // Sorts both arrays by the keys, so members with Order 2, 0, 1 come out as 0, 1, 2.
            // Hashtable enumerates Keys and Values in matching order, which keeps each member
            // paired with its key.
            Array.Sort(orderarray, members);
            

            // A null string is written as an empty one, as WriteStringBSTR does, since string
            // reading knows no NULLDATA marker; it reads back as "".
            foreach (MemberInfo mi in members)
            {
                if (mi.MemberType == MemberTypes.Field)
                {
                    fi = (FieldInfo)mi;
                    fieldValue = fi.GetValue(data);
                    // A non-null value recurses into Serialize with its runtime type; a null
                    // writes the NULLDATA marker unless the member is a string.
                    if (fieldValue != null)
                        this.Serialize(fieldValue);
                    else if (fi.FieldType == typeof(string))
                        this.WriteStringBSTR(m_FileStream, null);
                    else
                        this.SerializeNull(data);
                }
                else if (mi.MemberType == MemberTypes.Property)
                {
                    pi = (PropertyInfo)mi;
                    // Read with no index arguments through the public getter.
                    fieldValue = pi.GetValue(data, null);
                    if (fieldValue != null)
                        this.Serialize(fieldValue);
                    else if (pi.PropertyType == typeof(string))
                        this.WriteStringBSTR(m_FileStream, null);
                    else
                        this.SerializeNull(data);
                }
            }
        }

        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <returns>Object</returns>
        private object Deserialize(Type type)
        {
            object ret;
            // One scratch buffer serves every fixed-size case; each converter reads only the bytes
            // just filled, so leftovers from earlier reads do not matter.
            byte[] buffer = new byte[8];
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String:
                    ret = this.ReadStringBSTR(this.m_FileStream);
                    break;
                case TypeCode.Byte:
                    m_FileStream.Read(buffer, 0, 1);
                    ret = buffer[0];
                    break;
                case TypeCode.Boolean:
                    m_FileStream.Read(buffer, 0, 1);
                    // Any nonzero byte reads as true.
                    ret = BitConverter.ToBoolean(buffer, 0);
                    break;
                case TypeCode.SByte:
                    m_FileStream.Read(buffer, 0, 1);
                    // The byte is reinterpreted, so 0xFF becomes -1.
                    ret = (sbyte)buffer[0];
                    break;
                case TypeCode.Int16:
                    m_FileStream.Read(buffer, 0, 2);
                    ret = BitConverter.ToInt16(buffer, 0);
                    break;
                case TypeCode.UInt16:
                    m_FileStream.Read(buffer, 0, 2);
                    ret = BitConverter.ToUInt16(buffer, 0);
                    break;
                case TypeCode.Int32:
                    m_FileStream.Read(buffer, 0, 4);
                    ret = BitConverter.ToInt32(buffer, 0);
                    break;
                case TypeCode.UInt32:
                    m_FileStream.Read(buffer, 0, 4);
                    ret = BitConverter.ToUInt32(buffer, 0);
                    break;
                case TypeCode.Int64:
                    m_FileStream.Read(buffer, 0, 8);
                    ret = BitConverter.ToInt64(buffer, 0);
                    break;
                case TypeCode.UInt64:
                    m_FileStream.Read(buffer, 0, 8);
                    ret = BitConverter.ToUInt64(buffer, 0);
                    break;
                case TypeCode.Single:
                    m_FileStream.Read(buffer, 0, 4);
                    ret = BitConverter.ToSingle(buffer, 0);
                    break;
                case TypeCode.Double:
                    m_FileStream.Read(buffer, 0, 8);
                    ret = BitConverter.ToDouble(buffer, 0);
                    break;
                case TypeCode.DateTime:
                    ret = this.ReadDateTime(m_FileStream);
                    break;
                case TypeCode.Object:
                    //controllo se nullo...
                    byte[] nodata;
                    ulong nodatavalue;
                    try
                    {
                        // Peeking needs a seekable stream with a known Length; with fewer than 8
                        // bytes left the check is skipped and the value is read normally.
                        if (m_FileStream.Position + 8 <= m_FileStream.Length)
                        {
                            //mi metto avanti di 8 e se trovo NULLDATA siamo di fronte ad un null
                            nodata = new byte[8];
                            m_FileStream.Read(nodata, 0, 8);
                            nodatavalue = BitConverter.ToUInt64(nodata, 0);
                            if (nodatavalue == NULLDATA)
                            {
                                //è nullo quindi faccio return immediatamente non devo istanziare l'oggetto
                               return null;
                            }
                            else
                                this.m_FileStream.Position -= 8;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    // The same full-name list as Serialize(object); each branch must read exactly
                    // what its writing branch wrote.
                    if (type.FullName == "System.Collections.ArrayList")
                        ret = this.ReadArrayList(this.m_FileStream);
                    else if (type.FullName == "System.Byte[]")
                        ret = this.ReadByteArray(this.m_FileStream);
                    else if (type.FullName == "System.Single[]")
                        ret = this.ReadSingleArray(this.m_FileStream);
                    else if (type.FullName == "System.Double[]")
                        ret = this.ReadDoubleArray(this.m_FileStream);
                    else if (type.FullName == "System.String[]")
                        ret = this.ReadStringArray(this.m_FileStream);
                    else if (type.FullName == "System.Drawing.Point[]")
                        ret= this.ReadPointsArray(this.m_FileStream);
                    else if (type.FullName == "System.Drawing.Point")
                    {
                        m_FileStream.Read(buffer, 0, 4);
                        int x = BitConverter.ToInt32(buffer, 0);
                        m_FileStream.Read(buffer, 0, 4);
                        int y = BitConverter.ToInt32(buffer, 0);
                        ret = new Point(x, y);
                    }
                    else if (type.FullName == "System.Drawing.Size")
                    {
                        m_FileStream.Read(buffer, 0, 4);
                        int w = BitConverter.ToInt32(buffer, 0);
                        m_FileStream.Read(buffer, 0, 4);
                        int h = BitConverter.ToInt32(buffer, 0);
                        ret = new Size(w, h);
                    }
                    else if (type.FullName == "System.Drawing.Color")
                    {
                        byte R = (byte)m_FileStream.ReadByte();
                        byte G = (byte)m_FileStream.ReadByte();
                        byte B = (byte)m_FileStream.ReadByte();
                        byte A = (byte)m_FileStream.ReadByte();
                        // FromArgb takes alpha first, though the bytes are stored R, G, B, A.
                        ret = Color.FromArgb(A, R, G, B);
                    }
                    else
                    {
                        // Limits creation to value types, types with FileVersion, or types with at
                        // least one marked public field or property.
                        if (!IsBinSerializableType(type))
                            throw(new SerializeException("Errore nella deserializzazione dei dati il tipo " + type.FullName + " non può essere creato."));
                        // A class needs a public parameterless constructor, while a struct is
                        // created zeroed; the members are then filled in Order.
                        ret = Activator.CreateInstance(type);
                        this.DeserializeMembers(ret);
                    }
                    break;
                default:
                    // Also reached when type is null, since GetTypeCode gives Empty for it, and
                    // for Char, Decimal and DBNull.
                    throw(new SerializeException("Non prevista la deserializzazione di questo tipo di oggetto (" + Type.GetTypeCode(type).ToString() + ")"));
            }
            return ret;
        }


        /// <summary>
        /// IsBinSerializableType
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <returns>bool</returns>
        private static bool IsBinSerializableType(Type type)
        {
            // Any struct is accepted, including one with no marked members, which comes back with
            // default values.
            if (type.IsValueType) return true;
            if (type.GetCustomAttributes(typeof(FileVersion), true).Length > 0) return true;
            foreach (MemberInfo mi in type.GetMembers())
            {
                if ((mi.MemberType == MemberTypes.Property || mi.MemberType == MemberTypes.Field)
                    && mi.GetCustomAttributes(typeof(BinSerializable), true).Length > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DeserializeMembers
        /// </summary>
        /// <param name="data">data</param>
        private void DeserializeMembers(object data)
        {
            PropertyInfo pi;
            FieldInfo fi;
            BinSerializable binatt;
            // Builds the same Order-sorted member list as SerializeMembers; the two must stay
            // identical, or every later value is read from the wrong offset.
            Hashtable membermap = new Hashtable();
            //mi costruisco la hashtable con gli attributi facendo l'ordinamento (aggiunta per mantenere compatibilità con vecchi tipi...)
            foreach (MemberInfo mi in data.GetType().GetMembers())
            {
                if (mi.MemberType == MemberTypes.Property|| mi.MemberType == MemberTypes.Field)
                    if (mi.GetCustomAttributes(typeof(BinSerializable), true).Length > 0)
                    {
                        binatt = (BinSerializable)mi.GetCustomAttributes(typeof(BinSerializable), true)[0];
                        membermap.Add(binatt.Order, mi);
                    }
            }
            MemberInfo[] members = new MemberInfo[membermap.Count];
            int[] orderarray = new int[membermap.Count];
            membermap.Values.CopyTo(members, 0);
            membermap.Keys.CopyTo(orderarray, 0);
            Array.Sort(orderarray, members);

            foreach (MemberInfo mi in members)
            {
                if (mi.MemberType == MemberTypes.Field)
                {
                    fi = (FieldInfo)mi;
                    // An enum's type code is its underlying integer type, so Deserialize returns a
                    // plain integer, and Enum.ToObject wraps it in the enum type before SetValue.
                    if (fi.FieldType.IsEnum)
                        fi.SetValue(data, Enum.ToObject(fi.FieldType, this.Deserialize(fi.FieldType)));
                    else
                        fi.SetValue(data, this.Deserialize(fi.FieldType));
                }
                else if (mi.MemberType == MemberTypes.Property)
                {
                    pi = (PropertyInfo)mi;
                    // Properties are set through a public setter, with the value read according to
                    // the declared property type.
                    if (pi.PropertyType.IsEnum)
                        pi.SetValue(data, Enum.ToObject(pi.PropertyType, this.Deserialize(pi.PropertyType)), null);
                    else
                        pi.SetValue(data, this.Deserialize(pi.PropertyType), null);
                }
            
            }
        }

        /// <summary>
        /// WriteStringBSTR
        /// </summary>
        /// <param name="fs">File di output</param>
        /// <param name="data">data</param>
        private void WriteStringBSTR(Stream fs, string data)
        {
            // UnicodeEncoding here is little-endian UTF-16, and GetBytes adds no byte-order mark.
            UnicodeEncoding enc = new UnicodeEncoding();
            if (data != null && data != "")
            {
                // The prefix is the char count plus one for the terminator, held in a ushort.
                // Example: "AB" writes 03 00, then 41 00 42 00, then 00 00, 8 bytes in all.
                fs.Write(BitConverter.GetBytes((ushort)(data.Length + 1)), 0, 2);
                byte[] buff = enc.GetBytes(data);
                fs.Write(buff, 0, buff.Length);
                fs.WriteByte(0);
                fs.WriteByte(0);
            }
            else
            {
                // Null and empty share the single zero prefix and can't be told apart on reading.
                fs.WriteByte(0);
                fs.WriteByte(0);
            }
        }

        /// <summary>
        /// ReadStringBSTR
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>string</returns>
        private string ReadStringBSTR(Stream fs)
        {
            UnicodeEncoding enc = new UnicodeEncoding();
            byte[] buff;
            byte[] lenbuff = new byte[2];

            buff = lenbuff;
            fs.Read(buff, 0, 2);
            ushort len = BitConverter.ToUInt16(buff, 0);
            if (len > 0)
            {
                // len includes the terminator, so 2*len bytes are consumed but only 2*(len-1)
                // decoded; for len 3, 6 bytes are read and 4 decoded, dropping the trailing 00 00.
                buff = new byte[len << 1];
                fs.Read(buff, 0, len << 1);
                return enc.GetString(buff, 0, ((len - 1) << 1));
            }
            else
                return "";
        }

        /// <summary>
        /// WriteArrayList
        /// </summary>
        /// <param name="fs">Filie di output</param>
        /// <param name="data">data</param>
        private void WriteArrayList(Stream fs, ArrayList data)
        {
            // Layout: an int32 count, then for each element a two-byte marker, the type name only
            // when it differs from the previous element's, then the element body. Example [1, 2,
            // "x"]: 3, FFFF "System.Int32" 1, 7FFF 2, FFFF "System.String" "x".
            byte[] count = BitConverter.GetBytes(data.Count);
            fs.Write(count, 0, 4);
            // Starts empty, so the first element always gets a CHANGETYPE marker and its type
            // name.
            string oldType = "";
            string currType;
            foreach (object o in data)
            {
                currType = o.GetType().FullName;
                if (currType != oldType)
                {
                    fs.Write(BitConverter.GetBytes(ARRAY_DELIMITER_CHANGETYPE), 0, 2);
                    WriteStringBSTR(fs, currType);
                    oldType = currType;
                }
                else
                {
                    fs.Write(BitConverter.GetBytes(ARRAY_DELIMITER_SAMETYPE), 0, 2);
                }
                
                // Elements go through the general dispatch, so they may be any supported type,
                // including nested ArrayLists or marked objects.
                this.Serialize(o);
            }
        }

        /// <summary>
        /// WriteByteArray
        /// </summary>
        /// <param name="fs">File di output</param>
        /// <param name="data">data</param>
        private void WriteByteArray(Stream fs, byte[] data)
        {
            // An int32 length, then the raw bytes; an empty array is just the four length bytes.
            byte[] count = BitConverter.GetBytes(data.Length);
            fs.Write(count, 0, 4);
            if (data.Length > 0) fs.Write(data, 0, data.Length);
        }

        /// <summary>
        /// WriteDateTime
        /// </summary>
        /// <param name="fs">File di output</param>
        /// <param name="data">data</param>
        private void WriteDateTime(Stream fs, DateTime data)
        {
            // Only Ticks are stored; Kind is dropped.
            byte[] count = BitConverter.GetBytes(data.Ticks);
            fs.Write(count, 0, 8);
        }

        /// <summary>
        /// WritePointsArray
        /// </summary>
        /// <param name="fs">File di output</param>
        /// <param name="data">data</param>
        private void WritePointsArray(Stream fs, Point[] data)
        {
            // An int32 count, followed by 8 bytes per point.
            byte[] count = BitConverter.GetBytes(data.Length);
            fs.Write(count, 0, 4);
            for (int i = 0; i < data.Length; i++)
            {
                fs.Write(BitConverter.GetBytes(data[i].X), 0, 4);
                fs.Write(BitConverter.GetBytes(data[i].Y), 0, 4);
            }
        }

        /// <summary>
        /// WriteSingleArray
        /// </summary>
        /// <param name="fs">File di output</param>
        /// <param name="data">data</param>
        private void WriteSingleArray(Stream fs, float[] data)
        {
            // An int32 count, followed by 4 bytes per float.
            byte[] count = BitConverter.GetBytes(data.Length);
            fs.Write(count, 0, 4);
            for (int i = 0; i < data.Length; i++)
            {
                fs.Write(BitConverter.GetBytes(data[i]), 0, 4);
            }
        }

        /// <summary>
        /// WriteDoubleArray
        /// </summary>
        /// <param name="fs">File di output</param>
        /// <param name="data">data</param>
        private void WriteDoubleArray(Stream fs, double[] data)
        {
            // An int32 count, followed by 8 bytes per double.
            byte[] count = BitConverter.GetBytes(data.Length);
            fs.Write(count, 0, 4);
            for (int i = 0; i < data.Length; i++)
            {
                fs.Write(BitConverter.GetBytes(data[i]), 0, 8);
            }
        }

        /// <summary>
        /// WriteStringArray
        /// </summary>
        /// <param name="fs">File di output</param>
        /// <param name="data">data</param>
        private void WriteStringArray(Stream fs, string[] data)
        {
            // Each element uses the BSTR layout, so a null element is stored like an empty one and
            // reads back as empty.
            byte[] count = BitConverter.GetBytes(data.Length);
            fs.Write(count, 0, 4);
            for (int i = 0; i < data.Length; i++)
            {
                WriteStringBSTR(fs, data[i]);
            }
        }

        /// <summary>
        /// ReadStringArray
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>Array di stringhe</returns>
        private string[] ReadStringArray(Stream fs)
        {
            byte[] lenbuff = new byte[4];
            string[] datalist;
            fs.Read(lenbuff, 0, 4);

            // A count of zero gives an empty array, not null.
            int len = BitConverter.ToInt32(lenbuff, 0);
            datalist = new string[len];
            for (int i = 0; i < len; i++)
            {
                datalist[i]=(this.ReadStringBSTR(fs));
            }
            return datalist;
        }

        /// <summary>
        /// ReadByteArray
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>Array di byte</returns>
        private byte[] ReadByteArray(Stream fs)
        {
            byte[] lenbuff = new byte[4];
            fs.Read(lenbuff, 0, 4);

            int len = BitConverter.ToInt32(lenbuff, 0);
            byte[] datalist = new byte[len];
            if(len>0) fs.Read(datalist, 0, len);
            return datalist;
        }

        /// <summary>
        /// ReadSingleArray
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>Array di singole</returns>
        private float[] ReadSingleArray(Stream fs)
        {
            byte[] lenbuff = new byte[4];
            byte[] databuff = new byte[4];
            fs.Read(lenbuff, 0, 4);

            int len = BitConverter.ToInt32(lenbuff, 0);
            float[] datalist = new float[len];
            for (int i = 0; i < len; i++)
            {
                fs.Read(databuff, 0, 4);
                datalist[i] = BitConverter.ToSingle(databuff, 0);
            }
            return datalist;
        }

        /// <summary>
        /// ReadDoubleArray
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>Array di doppie</returns>
        private double[] ReadDoubleArray(Stream fs)
        {
            byte[] lenbuff = new byte[4];
            byte[] databuff = new byte[8];
            fs.Read(lenbuff, 0, 4);

            int len = BitConverter.ToInt32(lenbuff, 0);
            double[] datalist = new double[len];
            for (int i = 0; i < len; i++)
            {
                fs.Read(databuff, 0, 8);
                datalist[i] = BitConverter.ToDouble(databuff, 0);
            }
            return datalist;
        }

        /// <summary>
        /// ReadPointsArray
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>Array di punti</returns>
        private Point[] ReadPointsArray(Stream fs)
        {
            byte[] lenbuff = new byte[4];
            byte[] databuff = new byte[4];
            Point[] datalist;
            fs.Read(lenbuff, 0, 4);

            int len = BitConverter.ToInt32(lenbuff, 0);
            datalist = new Point[len];
            for (int i = 0; i < len; i++)
            {
                fs.Read(databuff, 0, 4);
                // Assigning X and Y in place works because an array element of struct type is a
                // variable, not a copy.
                datalist[i].X= (BitConverter.ToInt32(databuff, 0));
                fs.Read(databuff, 0, 4);
                datalist[i].Y = (BitConverter.ToInt32(databuff, 0));
            }
            return datalist;
        }

        /// <summary>
        /// ReadDateTime
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>Data</returns>
        private DateTime ReadDateTime(Stream fs)
        {
            byte[] datebuff = new byte[8];
            fs.Read(datebuff, 0, 8);
            // new DateTime(long) gives a value of kind Unspecified, whatever kind was written.
            return new DateTime(BitConverter.ToInt64(datebuff, 0));
        }

        /// <summary>
        /// ReadArrayList
        /// </summary>
        /// <param name="fs">File di input</param>
        /// <returns>ArrayList</returns>
        private ArrayList ReadArrayList(Stream fs)
        {
            // Set by the public Deserialize; this method relies on that call having run first on
            // the same instance.
            Assembly assembly=this.m_assembly;
            ArrayList arr = new ArrayList();
            byte[] lenbuff = new byte[4];
            byte[] delimiter = new byte[2];

            fs.Read(lenbuff, 0, 4);

            int len = BitConverter.ToInt32(lenbuff, 0);
            ushort delimiterdata = 0;

            Type currType = null;
            for (int i = 0; i < len; i++)
            {
                fs.Read(delimiter,0,2);
                delimiterdata=BitConverter.ToUInt16(delimiter, 0);
                // Any value other than CHANGETYPE, SAMETYPE included, keeps the previous element's
                // type.
                if ((delimiterdata == ARRAY_DELIMITER_CHANGETYPE))
                {
                    string typename = this.ReadStringBSTR(fs);
                    // Lookup order for each name: the root type's assembly, Type.GetType, the
                    // entry assembly, then RalroVio; a name none of them knows throws
                    // SerializeException.
                    currType = assembly.GetType(typename);
                    if (currType == null) currType = Type.GetType(typename);
                    if (currType == null) currType = Assembly.GetEntryAssembly().GetType(typename);
                    if (currType == null) currType = Assembly.LoadWithPartialName("RalroVio")?.GetType(typename);
                    if (currType == null)
                        throw(new SerializeException("Errore nella deserializzazione dei dati il tipo " + typename +" non può essere creato."));
                }
                
                // Object-kind elements are peeked for NULLDATA just like members, so a stored
                // marker becomes a null entry.
                object datalist = this.Deserialize(currType);
                
                arr.Add(datalist);
            }
            return arr;
        }
    }
}
