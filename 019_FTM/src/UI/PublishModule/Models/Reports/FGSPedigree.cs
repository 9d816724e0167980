using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports {

  /// <summary>
  /// Aggregate class showing different facts that make up the FormattedFactsLine
  /// </summary>
  public class FormattedFact {
    /// <summary>
    /// PersonId starts as PersonID.None, so a fact built without a person id reads as belonging to
    /// no one rather than to person 0.
    /// </summary>
    public FormattedFact (string type, string factText) {
      Type = type;
      FactText = factText;
      PersonId = (int)PersonID.None;
    }

    /// <summary>
    /// Chains to the two-argument constructor first, then overwrites the None default with the
    /// given id.
    /// </summary>
    public FormattedFact (string type, string factText, int personId) : this (type, factText) {
      PersonId = personId;
    }

    public string Type {
      get;
      set;
    }

    public string FactText {
      get;
      set;
    }

    public int PersonId {
      get;
      set;
    }
  }

  /// <summary>
  /// Helper class to make up a person in an FGS Pedigree
  /// </summary>
  public class FGSPerson {
    protected List<FormattedFact> formattedFacts;
    protected IPerson person;

    /// <summary>
    /// Protected, so only subclasses such as FGSChild can create an FGSPerson; the fact list always
    /// exists and starts empty.
    /// </summary>
    protected FGSPerson () {
      formattedFacts = new List<FormattedFact>();
    }

    /// <summary>
    /// Person object. This is what the other stuff
    /// in this class is all based on.
    /// </summary>
    public IPerson Person {
      get {
        return person;
      }

      set {
        person = value;
      }
    }

    /// <summary>
    /// Ordered list of FFacts to appear in the FFacts box
    /// </summary>
    public List<FormattedFact> FormattedFacts {
      // Returns the live list with no setter, so callers add facts in display order directly to
      // it.
      get {
        return formattedFacts; 
      }
    }

    /// <summary>
    /// Person's ID number
    /// </summary>
    public int PersonId {
      get {
        // Falls back to PersonID.None while Person is unset, so reading the id never dereferences
        // a null person.
        return (person == null) ? (int)PersonID.None : (int)person.ID;
      }
    }

    /// <summary>
    /// concatenated list of other spouse names for subject
    /// </summary>
    public string OtherSpouses { get; set; }

    /// <summary>
    /// concatenated list of other spouse ids
    /// </summary>
    public string OtherSpousesIds { get; set; }
  }

  /// <summary>
  /// Helper class to make up a child in an FGS Pedigree
  /// </summary>
  public sealed class FGSChild : FGSPerson {
    private string _prefSpouseLabel = string.Empty;
    public int Order {
      get;
      set;
    }
    public string Gender {
      get;
      set;
    }
    public string PreferredSpouseLabel {
      get {
        return _prefSpouseLabel;
      }

      set {
        _prefSpouseLabel = value;
      }
    }

    private string prefSpouse = string.Empty;
    public string PreferredSpouse {
      get {
        return prefSpouse;
      }

      set {
        prefSpouse = value;
      }
    }

    /// <summary>
    /// Defaults to PersonID.None, so a child with no preferred spouse carries no spouse id.
    /// </summary>
    private int prefSpouseId = (int)PersonID.None;
    public int PreferredSpouseId {
      get {
        return prefSpouseId;
      }

      set {
        prefSpouseId = value;
      }
    }

    /// <summary>
    /// who is the owner of this child for blending family layout
    /// </summary>
    private BlendedFamilyChildOwner blendedChildOwnerType = BlendedFamilyChildOwner.Ours;

    /// <summary>
    /// who is the owner of this child for blending family layout
    /// </summary>
    public BlendedFamilyChildOwner BlendedChildOwnerType {
      get {
        return blendedChildOwnerType;
      }
      set {
        blendedChildOwnerType = value;
      }
    }
  }
}
