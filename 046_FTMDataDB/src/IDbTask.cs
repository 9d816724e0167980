/*
 * A prioritized to-do item linked to a record, with due date, completion and system flags.
 */
using System;

namespace FTM.Data.DB
{
    public interface IDbTask : System.IComparable, IDbDataObject, IDbDataObjectMetaData, IDbLinkObject
    {


        int Priority { get; set; }
        /// <summary>
        /// The new modifier redeclares CreateDate with the same type, hiding the base member.
        /// </summary>
        new DateTime CreateDate { get; set; }
        DateTime DueDate { get; set; }
        bool HasDueDate { get; set; }
        bool Complete { get; set; }
        bool SystemTask { get; set; }
        string Text { get; set; }

        void Attach(IDbDataObject dataObject);
    }
}
