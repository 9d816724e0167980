/*
 * Registers SQLite scalar functions that take one underscore-separated text value and return one
 * of its parts as an integer. Each function checks for a single non-blank string argument and
 * passes a fixed position to the shared parser GetItemFromComposite. The base class's own Invoke
 * only throws, so it works only through the derived functions.
 */
using System;
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite;

public class SQLiteFunctionCompositeBase : SQLiteFunction
{
    public override object Invoke(object[] args)
    {
        throw new NotImplementedException("Base class. Should be implemented in childs");
    }

    /// <summary>
    /// Splits on '_' and parses the part at itemIndex. Blank text, too few parts, or a part that is
    /// not a whole number in long range gives null. Example: "5_12_7" with index 1 gives 12, and
    /// with index 3 gives null because only three parts exist.
    /// </summary>
    protected long? GetItemFromComposite(string compositeText, int itemIndex)
    {
        long? result = null;

        if (String.IsNullOrWhiteSpace(compositeText)) return null;

        string[] items = compositeText.Split('_');
        if (items.Length > itemIndex && long.TryParse(items[itemIndex], out long temp))
        {
            result = temp;
        }

        return result ?? null;
    }
}

[SQLiteFunction(Name = "SYNC_CITATION_OWNERID_FROM_FTMID", Arguments = 1, FuncType = FunctionType.Scalar)]
public class SyncCitationOwnderIdFromFtmId : SQLiteFunctionCompositeBase
{
    public override object Invoke(object[] args)
    {
        // Non-string arguments, such as integers or SQL NULL, give NULL without any parsing.
        if (args == null || args.Length != 1 || !(args[0] is string text)) return null;
        if (String.IsNullOrWhiteSpace(text)) return null;

        const int ownerId = 1;
        // A missing or non-numeric part at position 1 gives 0 rather than NULL.
        return GetItemFromComposite(text, ownerId) ?? 0;
    }
}

[SQLiteFunction(Name = "SYNC_FACT_OWNERID_FROM_FTMID", Arguments = 1, FuncType = FunctionType.Scalar)]
public class SyncFactOwnerIdFromFtmId : SQLiteFunctionCompositeBase
{
    public override object Invoke(object[] args)
    {
        if (args == null || args.Length != 1 || !(args[0] is string text)) return null;
        if (String.IsNullOrWhiteSpace(text)) return null;

        const int ownerId = 2;
        return GetItemFromComposite(text, ownerId) ?? 0;
    }
}

[SQLiteFunction(Name = "SYNC_RELATIONSHIP_OWNERID_FROM_FTMID", Arguments = 1, FuncType = FunctionType.Scalar)]
public class SyncRelationshipOwnerIdFromFtmId : SQLiteFunctionCompositeBase
{
    public override object Invoke(object[] args)
    {
        if (args == null || args.Length != 1 || !(args[0] is string text)) return null;
        if (String.IsNullOrWhiteSpace(text)) return null;

        const int ownerId = 3;
        // Unlike the other functions, a missing part here gives SQL NULL instead of 0.
        return GetItemFromComposite(text, ownerId) ?? (long?)null;
    }
}

[SQLiteFunction(Name = "SYNC_RELATIONSHIP_PERSONID_FROM_FTMID", Arguments = 1, FuncType = FunctionType.Scalar)]
public class SyncRelationshipPersonIdFromFtmId : SQLiteFunctionCompositeBase
{
    public override object Invoke(object[] args)
    {
        if (args == null || args.Length != 1 || !(args[0] is string text)) return null;
        if (String.IsNullOrWhiteSpace(text)) return null;

        const int ownerId = 0;
        return GetItemFromComposite(text, ownerId) ?? 0;
    }
}
