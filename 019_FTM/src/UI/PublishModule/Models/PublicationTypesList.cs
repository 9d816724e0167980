/*
 * Builds a grouped list of publication category names from two resource classes and raises an
 * event-broker notification when a category is picked. ResourceUtil reads each resource type's
 * static non-public string properties by reflection: the one named Title becomes the group key and
 * the rest become that group's members.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using FTM.Charting.Shared.Containers;
using FTM.Shared;

using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Models
{
    // The list of categories user can use
    // to select a book
    public class PublicationTypesList
    {
        /// <summary>
        /// Published through the event broker under the Publish_Category_Selected topic; Select
        /// passes the chosen text as the event data.
        /// </summary>
        [EventPublication("Publish_Category_Selected")]
        public event EventHandler<EventArgs<string>> Publish_Category_Selected;

        protected GroupedList<string, string> pubsTypeList =
            new GroupedList<string, string>("");

        public PublicationTypesList()
        {
            ResourceUtil.GetStringPropertiesFromResource(new ChartTypeResources(), pubsTypeList);
            ResourceUtil.GetStringPropertiesFromResource(new SavedPublicationsResources(), pubsTypeList);
        }

        public void Select(string text)
        {
            if (Publish_Category_Selected != null)
            {
                Publish_Category_Selected(this, new EventArgs<string>(text));
            }
        }

        internal List<string> GetPublicationTypes()
        {
            return pubsTypeList.GetGroupsList();
        }

        internal List<string> GetPublicationTypeItems(string tag)
        {
            return pubsTypeList.GetGroupMembers(tag);
        }
    }

    /// <summary>
    /// Utility to demux information out of the resource.
    /// </summary>
    /// <remarks>This utility class could be reused in other areas within the system.</remarks>
    internal class ResourceUtil
    {
        /// <summary>
        /// Reads the static non-public string properties of a strongly typed resource class; the
        /// instance is used only to get its type.
        /// </summary>
        public static void GetStringPropertiesFromResource(object targetResource,
            GroupedList<string, string> list)
        {
            string groupKey = "";

            List<string> values = new List<string>();

            Type type = targetResource.GetType();
            BindingFlags attributes = BindingFlags.Static | BindingFlags.NonPublic;

            foreach (PropertyInfo info in type.GetProperties(attributes))
            {
                if (info.PropertyType == typeof(string))
                {
                    string value = (string)info.GetValue(targetResource, null);
                    // Title is matched case-insensitively; without one, the members go under the
                    // empty-string group key.
                    if (info.Name.ToUpper() == "TITLE")
                        groupKey = value;
                    else
                        values.Add(value);
                }
            }

            // Members are added only after the loop, so they all land under the title wherever it
            // falls in GetProperties' order.
            foreach (string item in values)
            {
                list.Add(item, groupKey);
            }
        }
    }
}
