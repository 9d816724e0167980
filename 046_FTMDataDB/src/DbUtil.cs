/*
 * Holds shared helpers for the record types. These are a prototype of each type, a fixed array
 * whose positions serve as table IDs, conversion between XML attribute nodes and value arrays,
 * packing of date-times into integers, escaping of characters above 255, and lookup of stored
 * strings. The prototypes are built with no database and used for their Table, Link and
 * NewInstance members. GetTableName and GetTableID translate between table names and positions in
 * DataObjects. String lookups cache their results per index: GetB loads a helper assembly by
 * reflection, and GetP decrypts embedded Base64 text with TripleDES.
 */
using System;
using System.Xml;
using System.Text;
using System.Data;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Security.Cryptography;
using FTM.Data.DF;

namespace FTM.Data.DB
{
  /// <summary>
  /// Contains static functions concerning encoding and decoding data.
  /// </summary>
  public static class DbUtil
  {
    #region CSV and XML database representations
    /// <summary>
    /// Prototypes created with a null database; they supply table and link definitions and act as
    /// factories through NewInstance. Static fields initialize in textual order, so while one of
    /// these is being built, the fields below it are still null.
    /// </summary>
    public static readonly DbChildRelationship ChildRelationship = new DbChildRelationship(null, 0);
    public static readonly DbFact Fact = new DbFact(null, 0);
    public static readonly DbFactType FactType = new DbFactType(null, 0);
    public static readonly DbNote Note = new DbNote(null, 0, 0, 0, DateTime.Now, DateTime.Now);
    public static readonly DbPerson Person = new DbPerson(null, 0);
    public static readonly DbPlace Place = new DbPlace(null, 0);
    public static readonly DbRelationship Relationship = new DbRelationship(null, 0);
    public static readonly DbSetting Setting = new DbSetting(null, 0, "");
    public static readonly DbTask Task = new DbTask(null, 0, 0, 0);
    public static readonly DbMasterSource MasterSource = new DbMasterSource(null, 0);
    public static readonly DbRepository Repository = new DbRepository(null, 0);
    public static readonly DbMediaFile MediaFile = new DbMediaFile(null, 0);
    public static readonly DbMediaLink MediaLink = new DbMediaLink(null, 0);
    public static readonly DbSource Source = new DbSource(null, 0);
    public static readonly DbSourceLink SourceLink = new DbSourceLink(null, 0);
    public static readonly DbHistoryList HistoryList = new DbHistoryList(null, 0);
    public static readonly DbPublication Publication = new DbPublication(null, 0, DateTime.Now, DateTime.Now);
    internal static readonly DbDeleted Deleted = new DbDeleted(null, 0);
    internal static readonly DbWebLink WebLink = new DbWebLink(null, 0);
    public static readonly DbTag Tag = new DbTag(null, 0);
    public static readonly DbTagLink TagLink = new DbTagLink(null, 0, 0, 0, 0);
    public static readonly DbPersonExternal PersonExternal = new DbPersonExternal(null, 0, 0, 0, string.Empty);

    //
    // IMPORTANT
    //
    // The order of the items in the ObjectData array determines
    // the value returned by the GetTableID() method.
    //
    // By maintaining this order it is guaranteed that the Row
    // Interval values used in the storage of Version metadata
    // will point to the correct items.
    //
    public static readonly IDbDataObject[] DataObjects = {
      null, // Null
      ChildRelationship,
      Fact,
      FactType,
      Note,
      Person,
      Place,
      Relationship,
      Setting,
      Task,
      MasterSource,
      null, // Address
      Repository,
      MediaFile,
      MediaLink,
      null, // DbTitle
      Source,
      SourceLink,
      null, // XML Tag
      null, // Version
      null, // VersionTableMetaData
      Publication, // Publication
      HistoryList, // FamilyTreeMakerUserData
      Deleted,
      null, // PlaceLink
      WebLink,
      Tag,
      TagLink,
      null, // UserDisplaySettings
      null, // PublishInProgress
      null, // DummyItem
      PersonExternal
    };
    #endregion

    #region Global (CultureInfo, AppendAttribute, GetTableName, GetTableID, GetObjectArray, GetNodeFromObjectArray)

    /// <summary>
    /// Gets the current applicable CultureInfo object.
    /// </summary>
    public static CultureInfo CultureInfo{get{return Thread.CurrentThread.CurrentCulture;}}

    /// <summary>
    /// Appends an XML attribute to the parent node.
    /// </summary>
    /// <param name="doc">The document to append the attribute node to.</param>
    /// <param name="node">The node to append the attribute to.</param>
    /// <param name="name">The name of the XML attribute.</param>
    /// <param name="value">The value of the XML attribute.</param>
    public static void AppendAttribute(XmlDocument doc, XmlNode node, string name, string value)
    {
      // A null argument raises NullReferenceException naming that argument, before any attribute
      // is created.
      if (doc == null)
        throw new System.NullReferenceException("doc");
      if (node == null)
        throw new System.NullReferenceException("node");
      if (name == null)
        throw new System.NullReferenceException("name");
      if (value == null)
        throw new System.NullReferenceException("value");

      XmlAttribute attr = doc.CreateAttribute(name);
      attr.Value = value;
      node.Attributes.Append(attr);
    }

    public static string GetTableName(int id)
    {
      // id indexes DataObjects directly: a null slot gives null, an id outside the array throws,
      // and 9 gives the Task table's name.
      if (DataObjects[id] != null)
        return DataObjects[id].Table.TableName;
      else
        return null;
    }

    public static int GetTableID(string tableName)
    {
      int index = -1;
      // Linear, case-sensitive search that returns the first slot whose table name matches, or -1;
      // for "Task" this is 9.
      for (int i = 0; i < DataObjects.Length; i++)
      {
        if (DataObjects[i] != null && DataObjects[i].Table.TableName.Equals(tableName))
        {
          index = i;
          break;
        }
      }
      return index;
    }

    /// <summary>
    /// Converts a DbTable node into an array of values
    /// </summary>
    public static object[] GetObjectArray(DbTable table, XmlNode node)
    {
      if (table == null)
        throw new System.NullReferenceException();
      if (node == null)
        throw new System.NullReferenceException();

      // Holds one value per column in table order. Each value is read from an attribute named
      // after the column, lower-cased with the current culture, so the node needs such an
      // attribute for every column.
      object[] objArray = new object[table.Columns.Length];
      for (int i = 0; i < table.Columns.Length; i++)
      {
        string attrName = table.Columns[i].Name.ToLower(CultureInfo);
        string value = node.Attributes[attrName].Value;
        switch (table.Columns[i].Type)
        {
          case ColumnType.BlobString:
            objArray[i] = value;
            break;
          case ColumnType.Boolean:
            // Only the exact text True gives true; GetNodeFromObjectArray writes bool values with
            // ToString, which produces True or False.
            objArray[i] = (value.Equals("True") ? 1 : 0) != 0;
            break;
          case ColumnType.DateTime:
            // Date and integer text is parsed with the current culture, the same culture ToString
            // uses when GetNodeFromObjectArray writes the value.
            objArray[i] = Convert.ToDateTime(value);
            break;
          case ColumnType.Guid:
            objArray[i] = value;
            if (objArray[i] == null)
              objArray[i] = "";
            break;
          case ColumnType.Integer:
            objArray[i] = Convert.ToInt32(value);
            break;
          case ColumnType.String:
            objArray[i] = value;
            if (objArray[i] == null)
              objArray[i] = "";
            break;
          case ColumnType.BlobBitmap:
            // Bitmap values are not rebuilt from the attribute text; they always come back null.
            objArray[i] = null;
            break;
          default:
            throw new System.NotImplementedException("Unknown Column Type Parameter");
        }//switch-case (table.Columns[i].Type)
      }//for (int i = 0; i < table.Columns.Length; i++)

      return objArray;
    }//GetObjectArray()

    /// <summary>
    /// Converts an array of values into a DbTable node
    /// </summary>
    public static XmlNode GetNodeFromObjectArray(XmlDocument doc, DbTable table, object[] data)
    {
      if (table == null)
        throw new System.NullReferenceException("table");
      if (doc == null)
        throw new System.NullReferenceException("doc");
      if (data == null)
        throw new System.NullReferenceException("data");

      // The element is named after the lower-cased table name (task for Task), and each column
      // becomes a lower-cased attribute; null values are written as empty strings.
      XmlNode node = doc.CreateElement(table.TableName.ToLower(CultureInfo));

      for (int i = 0; i < table.Columns.Length; i++)
      {
        string value = "";
        if (data[i] != null)
          value = data[i].ToString();
        DbUtil.AppendAttribute(doc, node, table.Columns[i].Name.ToLower(CultureInfo), value);
      }

      return node;
    }
    #endregion

    #region Encoding/Decoding DateTime Values
    /// var used in DecodeDateTime(...) and EncodeDateTime(...)
    static DateTime start = new DateTime(2000, 01, 01);

    /// <summary>
    /// Returns the encoded value of the current date time.
    /// </summary>
    public static int Now { get { return EncodeDateTime(System.DateTime.Now); } }

    /// <summary>
    /// Converts a DateTime value into an int
    /// </summary>
    public static int EncodeDateTime(DateTime dateTime)
    {
      // Whole days since 2000-01-01 go in the high bits, shifted left by 12, and minutes since
      // midnight (at most 1439) go in the low 12 bits; seconds are dropped. For 2000-01-02 01:30,
      // days 1 and minutes 90 give 4096 + 90 = 4186.
      TimeSpan span = new TimeSpan(dateTime.Ticks - DbUtil.start.Ticks);
      int days = span.Days;
      int hourMinToMinutes = dateTime.Hour * 60 + dateTime.Minute;
      return (days << (16 - 4)) + (hourMinToMinutes);
    }

    /// <summary>
    /// Converts int into a DateTime value. The integer input's Most Significant 20 bits
    /// are the number of days since DateTime(2000,1,1) and the least significant 12 bits
    /// are the number of minutes since midnight.
    /// </summary>
    public static DateTime DecodeDateTime(int encodedDateTime)
    {
      unchecked
      {
        // Reverses EncodeDateTime. Masking 4186 and shifting right by 12 gives 1 day, and 4186 &
        // 0xFFF gives 90 minutes, so the result is 2000-01-02 01:30 with Unspecified kind.
        int uintToDays = (int)((encodedDateTime & (UInt32)0xFFFFF000) >> 4 * 3);
        int uintToMinutes = (encodedDateTime & 0x00000FFF);
        TimeSpan dayMinTimeSpan = new TimeSpan(uintToDays, uintToMinutes / 60, uintToMinutes - ((uintToMinutes / 60) * 60), 0);
        return DbUtil.start + dayMinTimeSpan;
      }//unchecked
    }
    #endregion

    #region Escaping/Unescaping
    private static bool NeedsEscape(string str)
    {
      // Characters up to 255 pass through unchanged; only a string containing a higher one is
      // rebuilt by Escape.
      char delimiter = Convert.ToChar(255);

      foreach (char c in str)
        if (c > delimiter)
          return true;
      return false;
    }

    public static string Escape(string str)
    {
      if (!NeedsEscape(str))
        return str;

      int len = str.Length;
      StringBuilder sb = new StringBuilder(len);
      for (int i = 0; i < len; i++)
      {
        int number = (int)Convert.ToInt32(str[i]);
        if (number > 255)
        {
          sb.Append("\\u");
          // The hex text is padded with leading zeros to four digits, so U+0100 gives 0100; a char
          // never exceeds FFFF, so four digits always suffice.
          string hex = number.ToString("x0000");
          for (; hex.Length < 4;)
            hex = "0" + hex;

          sb.Append(hex);
        }
        else
        {
          sb.Append(str[i]);
        }
      }//for..

      return sb.ToString();
    }

    public static string Unescape(string str)
    {
      if (!string.IsNullOrEmpty(str))
        if (str.IndexOf("\\u") != -1)
          return Regex.Replace(str, @"\\u([0-9a-fA-F]{4})", new MatchEvaluator(DbUtil.UnicodeRestore));
      return str;
    }

    private static string UnicodeRestore(Match m)
    {
      try
      {
        // Parses the four captured digits as hex; if parsing fails, the matched text is kept
        // unchanged.
        return ((char)int.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber)).ToString();
      }
      catch
      {
        return m.Value;
      }
    }
    #endregion

    #region Key
    public static string GetB(int nkey)
    {
      // Results are cached per index in sKey, which has seven slots, so nkey is 0 to 6. An empty
      // or missing entry triggers GetF, which loads the assembly again on each call.
      if (string.IsNullOrEmpty(sKey[nkey]))
        sKey[nkey] = GetF(nkey);
      return sKey[nkey];
    }

    private static string[] sKey = new string[7];

    /// <summary>
    /// The base folder is the entry assembly's directory, plus an x64 or x86 subfolder chosen by
    /// process bitness. Without an entry assembly, GetDirectoryName strips the added Out segment,
    /// so the current directory itself becomes the base.
    /// </summary>
    private static readonly string sGetfAssemblyPath = Path.Combine(
      Path.GetDirectoryName(Assembly.GetEntryAssembly() == null ? Path.Combine(Environment.CurrentDirectory, "Out")
        : Assembly.GetEntryAssembly().Location), Environment.Is64BitProcess ? "x64" : "x86", "FTM.Data.DB.Util.dll");

    public static string GetF(int nkey)
    {
      // Loads the helper assembly from that path, creates the named type with its parameterless
      // constructor and invokes the named method with nkey. The result is returned as a string, or
      // null if it is not one.
      var assembly = Assembly.LoadFrom(sGetfAssemblyPath);
      Type type = assembly.GetType("FTM.Data.DB.Util.Fantom");
      object fantomUtil = Activator.CreateInstance(type);
      return type.GetMethod("GetFantomByID").Invoke(fantomUtil, new object[1] { nkey }) as string;
    }
    #endregion

    #region Path
    public static string GetP(int nkey)
    {
      // Decrypts on the first request for an index and caches the text in p. Index 0 has no entry
      // in enc and caches an empty string; nkey must be 0 to 5.
      return p[nkey] ?? (p[nkey] = GetP2(enc[nkey]));
    }

    /// <summary>
    /// Six entries, one for each cache slot in p; each non-null entry is Base64 text that GetP2
    /// decrypts.
    /// </summary>
    private static string[] enc = { null, "YNzTrk3qw6Y=", "h1aCBEpcOjtO7DO/KknVMw==",
      "+NVf3lgv3VywLEeRRpGEXFc0Wpx7dc/j", "oYaWZkuWF1oi7qT+IIIuIxgqW0lkH8ugr9WFAyq2aJpKxlVIBZeJoQ==",
      "stDyU+iHl+sGCJfpeKSEP+odji2dIfwbNVb1RBbEFKct/087YRWnqg==" };

    private static string[] p = new string[6];

    internal static string GetP2(string enc)
    {
      if (enc == null)
        return string.Empty;

      // Decrypts with TripleDES using the class's key and iv fields, in the provider's default CBC
      // mode with PKCS7 padding, and reads the bytes as UTF-8. Data that does not match the key
      // makes TransformFinalBlock throw.
      TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider();

      DES.Key = key;
      DES.IV = iv;

      ICryptoTransform decryptor = DES.CreateDecryptor();

      byte[] seta = Convert.FromBase64String(enc);

      byte[] result = decryptor.TransformFinalBlock(seta, 0, seta.Length);
      string value = Encoding.UTF8.GetString(result);

      // Clear releases the provider's key material once the value has been read.
      DES.Clear();

      return value;
    }

    // placeholder: 24-byte key
    private static readonly byte[] key = new byte[24];

    // placeholder: 8-byte IV
    private static readonly byte[] iv = new byte[8];
    #endregion
  }
}
