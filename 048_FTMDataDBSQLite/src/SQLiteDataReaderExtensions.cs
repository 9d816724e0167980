/*
 * Extension methods that read typed values from a SQLiteDataReader column, turning database NULL
 * into null or 0. GetObject dispatches on a ColumnType to the matching getter, and GetBlobBitmap
 * streams a blob in chunks into a Bitmap.
 */
using System;
using System.Data;
using System.Data.SQLite;
using IDataReader = System.Data.IDataReader;
using System.Drawing;
using System.IO;

namespace FTM.Data.DB.SQLite
{
public static partial class SQLiteDataReaderExtensions
{
  public static string GetBlobString(this SQLiteDataReader reader, int columnIndex)
  {
    if (!reader.IsDBNull(columnIndex))
    {
        return reader.GetString(columnIndex);
    }
    return null;
  }

  public static object GetObject(this SQLiteDataReader reader, ColumnType columnType, int columnIndex)
  {
    // NULL is checked before the switch, so a NULL column returns null even for a column type the
    // switch doesn't know.
    if (!reader.IsDBNull(columnIndex))
    {
        switch (columnType)
        {
            case ColumnType.BlobString:
                {
                   return  reader.GetBlobString(columnIndex);
                }

            case ColumnType.Boolean:
                {
                    return reader.GetBoolean(columnIndex);
                }

            case ColumnType.DateTime:
                {
                  return   reader.GetDateTime(columnIndex);
                }

            case ColumnType.Guid:
                {
                    return reader.GetGuid(columnIndex);
                }

            case ColumnType.Integer:
                {
                   return reader.GetInteger(columnIndex);
                }

            case ColumnType.String:
                {
                    return reader.GetString(columnIndex);
                }

            case ColumnType.BlobBinary:
                {
                  return  reader.GetBlobBinary(columnIndex);
                }

            case ColumnType.BlobBitmap:
                {
                  return  reader.GetBlobBitmap(columnIndex);
                }

            default:
                {
                    throw new ArgumentException("Unknown Column Type");
                }
        }
     }
    return null;
  }

  public static int GetInteger(this SQLiteDataReader reader, int columnIndex)
  {
        // NULL reads as 0, so callers can't tell it apart from a stored zero.
        if (!reader.IsDBNull(columnIndex))
        {
            return reader.GetInt32(columnIndex);
        }
        return 0;
    }

  /// <summary>
  /// The whole blob as bytes; NULL reads as null.
  /// </summary>
  public static byte[] GetBlobBinary(this SQLiteDataReader reader, int columnIndex)
  {
        if (reader.IsDBNull(columnIndex))
        {
            return null;
        }
        // The cast expects the column's value to be a byte array; any other stored type throws
        // InvalidCastException.
        return (byte[])reader.GetValue(columnIndex);
    }

  public static string GetStringEx(this SQLiteDataReader reader, int columnIndex)
  {
        if (!reader.IsDBNull(columnIndex))
        {
            return reader.GetString(columnIndex);
        }
        return null;
    }

  public static Bitmap GetBlobBitmap(this SQLiteDataReader reader, int columnIndex)
  {
        byte[] buffer = new byte[1024];

        MemoryStream stream = new MemoryStream();

        long bufferIndex = 0;

        long bytesRead = 0;

        // Copies the blob 1024 bytes at a time and stops at the first short read. Example: 2500
        // bytes are read as 1024, 1024 and 452, leaving bufferIndex at 2500; a blob of exactly
        // 2048 bytes needs a third, empty read to stop.
        do
        {
            bytesRead = reader.GetBytes(columnIndex, bufferIndex, buffer, 0, 1024);

            stream.Write(buffer, 0, (int)bytesRead);

            bufferIndex += bytesRead;
        }
        while (bytesRead == 1024);

        // The stream is rewound so Bitmap decodes from the start; an empty blob yields null
        // instead of an image.
        stream.Seek(0, SeekOrigin.Begin);
        if (bufferIndex <= 0)
        {
            return null;
        }
        
        return new Bitmap(stream);
    }
}
}
