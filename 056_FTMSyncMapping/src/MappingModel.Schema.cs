using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;

// The entity types of this assembly belong to the "Sync.Data.Mappings" model (MappingModel.csdl);
// each association names the foreign-key property of its dependent end.
[assembly: EdmSchemaAttribute()]
[assembly: EdmRelationshipAttribute("Sync.Data.Mappings", "FK_Fact_Person", "Person", RelationshipMultiplicity.One, typeof(FTM.Sync.Mapping.Person), "Fact", RelationshipMultiplicity.Many, typeof(FTM.Sync.Mapping.Fact), true)]
[assembly: EdmRelationshipAttribute("Sync.Data.Mappings", "FK_Relationship_Person", "Person", RelationshipMultiplicity.One, typeof(FTM.Sync.Mapping.Person), "Relationship", RelationshipMultiplicity.Many, typeof(FTM.Sync.Mapping.Relationship), true)]
[assembly: EdmRelationshipAttribute("Sync.Data.Mappings", "FK_Citation_0", "Person", RelationshipMultiplicity.One, typeof(FTM.Sync.Mapping.Person), "Citation", RelationshipMultiplicity.Many, typeof(FTM.Sync.Mapping.Citation), true)]
[assembly: EdmRelationshipAttribute("Sync.Data.Mappings", "FK_Weblink_Person", "Person", RelationshipMultiplicity.One, typeof(FTM.Sync.Mapping.Person), "Weblink", RelationshipMultiplicity.Many, typeof(FTM.Sync.Mapping.Weblink), true)]
