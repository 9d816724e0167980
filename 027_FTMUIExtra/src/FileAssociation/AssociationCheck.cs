/*
 * Holds three settable values for one file extension: the extension string and two flags, Exist
 * and Associated.
 */
using System;

namespace FTM.UI.Extra.FileAssociation
{
    public class AssociationCheck
    {
        public String Extension { get; set; }
        public Boolean Exist { get; set; }
        public Boolean Associated { get; set; }
    }
}
