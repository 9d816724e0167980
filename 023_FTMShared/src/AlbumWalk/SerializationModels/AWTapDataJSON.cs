/*
 * Defines the top-level tap data document: a version string, the tap itself, and the persons and
 * objects it refers to. Deserialization goes through the [JsonConstructor], which turns missing
 * person and object arrays into empty collections. As a result, Persons and Objects are non-null
 * after reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapDataJSON : IAWTapDataJSON
  {
    [JsonProperty(PropertyName = "version")]
    public string Version { get; set; }

    [JsonProperty(PropertyName = "tapFile")]
    public IAWTap TapFile { get; set; }

    [JsonProperty(PropertyName = "persons", DefaultValueHandling = DefaultValueHandling.Populate)]
    public IList<IAWTapPerson> Persons { get; set; } = new List<IAWTapPerson>();

    [JsonProperty(PropertyName = "objects", DefaultValueHandling = DefaultValueHandling.Populate)]
    public IEnumerable<IAWTapObject> Objects { get; set; } = new List<IAWTapObject>();

    /// <summary>
    /// The property initializers run first and are then overwritten here, so this body decides what
    /// Persons and Objects hold.
    /// </summary>
    [JsonConstructor]
    internal AWTapDataJSON(
      AWTap tapFile,
      IEnumerable<AWTapPerson> persons,
      IEnumerable<AWTapObject> objects)
    {
      // properties needed by the model but not in the manifest
      // set them here because they are required in the constructor

      TapFile = tapFile;
      // Copies the people into a new list, so later additions to Persons do not touch the sequence
      // the deserializer built. Null gives an empty list.
      Persons = persons != null ? persons.Cast<IAWTapPerson>().ToList() : new List<IAWTapPerson>();
      var objectsList = objects;
      // Null objects become an empty sequence, not a List like the initializer's.
      Objects = objectsList ?? Enumerable.Empty<IAWTapObject>();
    }

    public AWTapDataJSON() {}
  }
}
