/*
 * One entry in the conflict group list: a group kind, its description and whether the user has
 * reviewed it. Equality and hashing use only Group and Description, so IsReviewed can change while
 * the item is a dictionary key.
 */
using System;
using FTM.Shared;
using FTM.Shared.ViewModels;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    public class ConflictGroupItem : ViewModelBase
    {
        public ConflictGroup Group
        {
            get => Get<ConflictGroup>();
            set => Set(value);
        }

        public string Description
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool IsReviewed
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Description must be set before comparing or hashing, because both call methods on it.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as ConflictGroupItem;
            if (item == null)
            {
                return false;
            }

            return Group.Equals(item.Group) && Description.Equals(item.Description);
        }

        public override int GetHashCode()
        {
            var groupHashCode = Group.GetHashCode();
            var descriptionHashCode = Description.GetHashCode();
            return (groupHashCode << 5 + groupHashCode) ^ descriptionHashCode;
        }
    }
}
