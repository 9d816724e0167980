namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal partial class SQLiteFactProvider
    {
        /// <summary>
        /// Table and column names the fact queries are built from.
        /// </summary>
        private static class Fact
        {
            public const string DefaultTableName = "Fact";
            public const string IDColumnName = "ID";
            public const string LinkIDColumnName = "LinkID";
            public const string LinkTableIDColumnName = "LinkTableID";
            public const string PreferredColumnName = "Preferred";
            public const string FactTypeIDColumnName = "FactTypeID";
        }

        private static class Person
        {
            public const string DefaultTableName = "Person";
        }

        private static class FactType
        {
            public const string DefaultTableName = "FactType";
        }

        private static class Relationship
        {
            public const string DefaultTableName = "Relationship";
            public const string IDColumnName = "ID";
            public const string Person1IDColumnName = "Person1ID";
            public const string Person2IDColumnName = "Person2ID";
        }

        private static class SourceLink
        {
            public const string DefaultTableName = "SourceLink";
            public const string LinkIDColumnName = "LinkID";
            public const string LinkTableIDColumnName = "LinkTableID";
        }
    }
}
