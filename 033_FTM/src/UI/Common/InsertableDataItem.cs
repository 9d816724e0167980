/*
 * Turns an item to be inserted into a story or a note into a pipe-separated string and parses it
 * back. ToString writes seven fields: object id, numeric object type, format string,
 * assembly-qualified provider type, comma-separated citation ids, a 1/0 weather flag, and a
 * hash:location:length key. InitFromString reads the first five fields and passes the next two to
 * the historical weather parser. That parser also accepts shorter layouts in which only a flag or
 * only a composite key follows. Any exception during parsing is swallowed, and fields assigned
 * before it stay set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Shared;

namespace FTM.UI.Common
{
  /// <summary>
  /// Provides object that is used for inserting Fact / Notes
  /// Citations into the Note Taker and Story editor.
  /// </summary>
  public class InsertableDataItem
  {
    public string ObjectId;
    public SmartStoryObjectType ObjectType;
    public string FormatString;
    public IFormatProvider FormatProvider;
    public string[] citationIDs;
    private string _factHash;

    //hack for the StorySidebar weather thing
    public bool UseMacintoshHash { get; private set; } = true;

    
    public InsertableDataItem()
    {
      ObjectType = SmartStoryObjectType.Invalid;
    }

    public bool UseHistoricalWeather { get; set; }

    /// <summary>
    /// Every assignment, null included, sets UseMacintoshHash back to true, so code that wants
    /// another value must set it after FactHash.
    /// </summary>
    public string FactHash
    {
      get { return _factHash; }
      set 
      { 
        _factHash = value; 
        UseMacintoshHash = true;
      }
    }

    public int Location { get; set; }

    public int Length { get; set; }
    
    public void InitFromString(string formattedString)
    {
      try
      {
        // Example: "42|1|{0}||a,b|1|h:10:5" gives id 42, type 1, no provider, citations a and b,
        // and weather fields "1" and "h:10:5".
        string[] arData = formattedString.Split('|');
        if (arData.Length > 2)
        {
          this.ObjectId = arData[0];
          this.ObjectType = this.GetObjectType(arData[1]);
          this.FormatString = arData[2];
          if (!string.IsNullOrEmpty(arData[3]))
          {
            string[] formatProvider = arData[3].Split(',');
            // Only the first two comma parts of the provider field, type name and assembly name,
            // are used; throwOnError makes an unknown type raise.
            Type providerType = Type.GetType(formatProvider[0].Trim() + ", " + formatProvider[1].Trim(), true);
            // Types that are not format providers are rejected before an instance is made; the
            // provider needs a public parameterless constructor.
            if (!typeof(IFormatProvider).IsAssignableFrom(providerType))
              throw new InvalidCastException();
            this.FormatProvider = (IFormatProvider)Activator.CreateInstance(providerType);
          }
          if (!string.IsNullOrEmpty(arData[4]))
            citationIDs = arData[4].Split(',');

          // Handles historical weather here
          InitHistoricalWeatherInfo(arData.Skip(5).Take(2).ToArray());
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Items holds at most two strings, the include flag and the composite key, and
    /// ElementAtOrDefault gives null for either one that is absent.
    /// </summary>
    private void InitHistoricalWeatherInfo(IList<string> items)
    {
      string include = items.ElementAtOrDefault(0);
      string key = items.ElementAtOrDefault(1);

      // Not included
      if (string.IsNullOrEmpty(include) && string.IsNullOrEmpty(key))
      {
        SetHistoricalWeatherNotIncluded();
        UseHistoricalWeather = false;
        return;
      }

      // 0 or 1 was found
      if (string.IsNullOrEmpty(key))
      {
        switch (include)
        {
          // Indefinitely
          case "1":
            FactHash = null;
            UseHistoricalWeather = true;
            break;

          // Never
          case "0":
            FactHash = null;
            UseHistoricalWeather = false;
            break;

          // Macintosh
          default:
            // A single value that is not a flag is treated as the composite key itself; for
            // example "h:10:5" sets Length to 5, so weather is used, and UseMacintoshHash becomes
            // false because FactHash is "h".
            InitFromHistoricalWeatherCompositeKey(include);
            UseHistoricalWeather = Length > 0;
            UseMacintoshHash = string.IsNullOrEmpty(FactHash);
            break;
        }

        return;
      }

      // Composite key was found
      InitFromHistoricalWeatherCompositeKey(key);
      // With both fields present, only "1" turns weather on; the key is stored either way.
      UseHistoricalWeather = include == "1";
    }

    private void SetHistoricalWeatherNotIncluded()
    {
      FactHash = null;
      Location = 0;
      Length = 0;
    }

    private void InitFromHistoricalWeatherCompositeKey(string key)
    {
      if (string.IsNullOrEmpty(key))
      {
        SetHistoricalWeatherNotIncluded();
        return;
      }

      var values = key.Split(':');
      // A key with fewer than three parts gives an empty hash and leaves Location and Length as
      // they were.
      if (values.Length < 3)
      {
        FactHash = string.Empty;
        return;
      }

      FactHash = values[0];
      Int32 location;
      // Numbers that do not parse fall back to 0; for example "h:x:5" gives Location 0 and Length
      // 5.
      Location = Int32.TryParse(values[1], out location) ? location : 0;

      Int32 length;
      Length = Int32.TryParse(values[2], out length) ? length : 0;
    }

    private SmartStoryObjectType GetObjectType(string typeString)
    {
      Int32 typeNum;
      // Numeric strings, as ToString writes them, are cast with no range check; other strings are
      // matched by interface name.
      if (Int32.TryParse(typeString, out typeNum))
      {
        return (SmartStoryObjectType)typeNum;
      }
      try
      {
        // Tested in order, so the first interface name found decides the type.
        if (typeString.Contains("IFact"))
          return SmartStoryObjectType.Fact;
        else if (typeString.Contains("INote"))
          return SmartStoryObjectType.Note;
        else if (typeString.Contains("ICitation"))
          return SmartStoryObjectType.Citation;
        else if (typeString.Contains("IPerson"))
          return SmartStoryObjectType.PersonID;
        else if (typeString.Contains("IRelationship"))
          return SmartStoryObjectType.RelationshipID;
      }
      catch { return SmartStoryObjectType.Invalid; }
      return SmartStoryObjectType.Invalid;
    }

    public override string ToString()
    {
      // A negative Location or Length is written as 0 and a null hash as empty, so the last field
      // always has three parts and parses back through the composite key path.
      return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}",
                           ObjectId,
                           ((int)ObjectType).ToString(),
                           FormatString,
                           FormatProvider == null ? "" : FormatProvider.GetType().AssemblyQualifiedName,
                           citationIDs == null ? "" : string.Join(",", citationIDs),
                           UseHistoricalWeather ? "1" : "0",
                           string.Format("{0}:{1}:{2}", FactHash ?? "", Location < 0 ? 0 : Location, Length < 0 ? 0 : Length)
             );
    }
  }
}
